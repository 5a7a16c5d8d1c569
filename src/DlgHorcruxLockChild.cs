/*
 * Shows the locked view of a selected horcrux on two tabs: its unlock conditions, and its
 * attributes at the maximum stage with their total power. It also shows a description.
 * ResetHorcruxInfo loads the condition and attribute lists into fields before initialising each
 * grid, because the grid cell callbacks index into those fields. The unlock button is shown only
 * when every condition can be met, and the click handler checks again before sending the unlock
 * command.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgHorcruxLockChild : DlgChild
{
    public DlgSimpleTabView TabView;
    public GameObject ConditionNode;
    public DlgGridView ConditionView;

    public GameObject AttrNode;
    public DlgGridView AttrView;

    public GameObject PowerNode;
    public UILabel PowerLabel;
    public DlgButton UnlockBtn;
    public UILabel DescLabel;

    private UEHostHorcrux mHorMan;

    private uint mCurSelectHorId;

    /// <summary>
    /// Read by UnlockConditonCellCreate and UnlockClickHandler, so it must be assigned before
    /// ConditionView.Init.
    /// </summary>
    private List<UnLockCondition> UnlockConditionLst = null;
    /// <summary>
    /// Attribute rows at the maximum stage, which AttrCellCreate reads by index.
    /// </summary>
    private List<HORCRUX_STAGE_CONFIG.HORCRUX_ATTR_ITEM> AttrLst = null;

    public override void Init()
    {
        base.Init();

        mHorMan = UEGlobal.GetHostHorcruxMan();

        if (UnlockBtn != null)
        {
            UnlockBtn.SetOnClickCallback(UnlockClickHandler);
        }
    }


    public void ResetHorcruxInfo(UIDataHorcrux uiData)
    {
        if (uiData == null)
        {
            return;
        }

        mCurSelectHorId = uiData.tid;

        //更新解锁条件
        if (mHorMan != null)
        {
            UnlockConditionLst = mHorMan.GetUnlockCondition(mCurSelectHorId);
            if (UnlockConditionLst != null)
            {
                if(ConditionView!=null)
                { 
                    ConditionView.Init(UnlockConditionLst.Count, UnlockConditonCellCreate);
                    ConditionView.UpdateView();
                }

                bool enableUnlock = true;
                // Every condition must pass; an empty list leaves the button shown.
                for (int i = 0; i < UnlockConditionLst.Count; i++)
                {
                    if (UnlockConditionLst[i].CanActive() == false)
                    {
                        enableUnlock = false;
                        break;
                    }
                }

                if (UnlockBtn != null)
                {
                    UnlockBtn.Show(enableUnlock);
                }

            }

            HORCRUX_CONFIG hor_config = UEHostHorcrux.GetHorcruxConfig(mCurSelectHorId);
            if (hor_config == null)
            {
                // Without a config the method stops here, so the tabs and the description are not
                // updated either.
                return;
            }

            // Attributes are fetched for config.maxStage, so the tab shows full-stage values.
            AttrLst = mHorMan.GetHorcruxAttrInfo(mCurSelectHorId, hor_config.maxStage);
            if (AttrLst != null && AttrView != null)
            {
                AttrView.Init(AttrLst.Count, AttrCellCreate);
                AttrView.UpdateView();
            }

            int attr_power = 0;
            for (int i = 0; i < AttrLst.Count; i++)
            {
                // Each row adds its base power plus per-step power times the limit; for example,
                // base 100, 5 per step and limit 10 give 150.
                attr_power += AttrLst[i].fight_power_base + AttrLst[i].power_each_up * AttrLst[i].upper_limit;
            }

            // A total of 0 or below hides the power node.
            if (attr_power> 0)
            {
                if (PowerNode != null)
                {
                    PowerNode.SetActive(true);
                }

                if (PowerLabel != null)
                {
                    PowerLabel.text = ("+" + attr_power);
                }
            }
            else
            {
                if (PowerNode != null)
                {
                    PowerNode.SetActive(false);
                }
            }
        }

        if(TabView != null)
        {
            TabView.Init(TabCellSelect);
            // Tab 0 is selected first, which TabCellSelect maps to the conditions node; tab 1
            // shows the attributes node.
            TabView.UpdateView(0);
        }

        if (DescLabel != null)
        {
            DescLabel.text = uiData.desc;
        }
    }

    private void TabCellSelect( DlgGridCell cell,int index)
    {
        if(ConditionNode != null)
        {
            ConditionNode.SetActive(index == 0);
        }

        if(AttrNode!=null)
        {
            AttrNode.SetActive(index == 1);
        }
    }

    private void UnlockConditonCellCreate(DlgGridCell cell, int index)
    {
        DlgHorcruxCondtionCell condition_cell = cell as DlgHorcruxCondtionCell;
        if (condition_cell != null)
        {
            condition_cell.SetInfo(UnlockConditionLst[index]);
        }
    }

    private void AttrCellCreate(DlgGridCell cell, int index)
    {
        UILabel lb_name = cell.GetCellComponent<UILabel>(0);
        UILabel lb_value = cell.GetCellComponent<UILabel>(1);

        if(lb_name!=null)
        {
            // The text key is the 0-based attrType plus one; for example, type 0 reads
            // MOUNT_ATTR1.
            lb_name.text = UEGlobal.GetString("MOUNT_ATTR" + (AttrLst[index].attrType + 1));
        }
        if(lb_value != null)
        {
            // The value shown is attr_max plus attr_base.
            lb_value.text = "+" + (AttrLst[index].attr_max+ AttrLst[index].attr_base);
        }
    }

    private void UnlockClickHandler()
    {
        // Conditions are checked again at click time, since they may have changed after the view
        // was built. With a null list, the request is sent anyway.
        bool enableUnlock = true;
        if (UnlockConditionLst != null)
        {
            for (int i = 0; i < UnlockConditionLst.Count; i++)
            {
                if (UnlockConditionLst[i].CanActive() == false)
                {
                    enableUnlock = false;
                    break;
                }
            }
        }

        if (enableUnlock)
        {
            UEC2SCmd.HorcruxUnlock(mCurSelectHorId);
        }
    }
}
