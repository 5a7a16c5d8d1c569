using System.Collections.Generic;

using UnityEngine;
using UEngine;

//A cell that display in the vision 3v3 buff dialog
public class DlgVisionBuffCell : DlgGridCell
{
    //The label that display buff name
    public UILabel BuffNameLabel;
    //The label that display buff description
    public UILabel BuffDesLabel;
    //The label that display the price of buff
    public UILabel BuffCostLabel;
    //The node of the buff level
    public GameObject BuffLevel_Node;
    //The label that display the buff level
    public UILabel BuffLevelLabel;
    //The sprite that display coin icon
    public UISprite BuffCoinIcon;
    //The sprite that display diamond icon
    public UISprite BuffDiamondIcon;
    //Some graphic display when the buff is cumulative
    public GameObject BuffBGAlways;
    public UISprite BuffIcon;
    //The background graphic
    public GameObject BG;
    //The button that buy the buff
    public DlgButton BuffBuyBtn;

    //The index of this cell
    private int cellindex;
    //Click callback
    private DlgGridViewBase.DelegateCellEvent btncallback;
    //Is this buff cumulative
    public bool isCumulative;
    //The level of this buff
    public int bufflevel;
    //Is host have this buff
    public bool ishavebuff;

    public override void OnInit()
    {
        base.OnInit();
        if (BuffCoinIcon != null)
        {
            BuffCoinIcon.gameObject.SetActive(true);
        }
        if (BuffDiamondIcon != null)
        {
            BuffDiamondIcon.gameObject.SetActive(false);
        }
        if (BG != null)
        {
            BG.SetActive(true);
        }
    }
    /// <summary>
    /// Set the data of each cell
    /// </summary>
    /// <param name="buffcost">The buff and its cost</param>
    /// <param name="index">The index of this cell</param>
    /// <param name="callback">Called when the buy button is clicked</param>
    public void SetData(DlgVision3V3Buff.BuffCostInfo buffcost, int index, DlgGridViewBase.DelegateCellEvent callback)
    {
        btncallback = callback;
        cellindex = index;
        if (BuffBuyBtn != null)
        {
            BuffBuyBtn.SetOnClickCallback(this.BtnOnClickCallBack);
        }
        // An unknown buff id returns before any label is set, so the cell keeps whatever it showed
        // before.
        SkillExpTypes.SKILL_BUFF buff = UEGlobal.GetSkillMan().GetBuff((uint)buffcost.buffid);
        if (buff != null)
        {
            // Set before SetBuff, because SetBuff reads it to toggle BuffBGAlways.
            isCumulative = buffcost.isCumulative;
            SetBuff(buff);
            SetBuffCost(buffcost.buffcost);
        }
        else
        {
            return;
        }
    }
    //On button click callback
    private void BtnOnClickCallBack()
    {
        if (btncallback != null)
        {
            btncallback(this, cellindex);
        }
    }
    //Set buff information
    private void SetBuff(SkillExpTypes.SKILL_BUFF buff)
    {
        string buffdes = null;
        string bufftext = null;
        if (buff != null)
        {
            buffdes = UEGlobal.GetDataMan().GetSkillTextByID((uint)buff.buffdes);
            bufftext = UEGlobal.GetDataMan().GetSkillTextByID((uint)buff.takeEffectDes);
        }
        else
        {
            return;
        }
        if (BuffIcon != null)
        {
            string iconname = UIUtility.GetIconName((uint)UEBloodArenaMan.GetBuffSpecailIconId((int)buff.id));
            UEUITools.SetSpriteName(BuffIcon, iconname, UEUITools.SpriteSetType.None);
        }
        // Level comes from the host's current buffs by matching id; the first match wins.
        List<BuffInfo> lstInfo = UEGlobal.GetHostPlayer().LstBuffInfo;
        bufflevel = 0;
        ishavebuff = false;
        if (lstInfo != null)
        {
            for (int i = 0; i < lstInfo.Count; i++)
            {
                if (lstInfo[i] != null && lstInfo[i].id == (long)buff.id)
                {
                    ishavebuff = true;
                    bufflevel = lstInfo[i].level;
                    break;
                }
            }
        }
        if (!ishavebuff)
        {
            if (BuffLevel_Node != null)
            {
                BuffLevel_Node.gameObject.SetActive(false);
            }
        }
        else
        {
            // A host buff with level 0 hides the level node, the same as not having the buff.
            if (bufflevel == 0)
            {
                if (BuffLevel_Node != null)
                {
                    BuffLevel_Node.gameObject.SetActive(false);
                }
            }
            else
            {
                if (BuffLevel_Node != null)
                {
                    BuffLevel_Node.gameObject.SetActive(true);
                }
                if (BuffLevelLabel != null)
                {
                    BuffLevelLabel.text = bufflevel.ToString();
                }
            }
        }
        if (BuffNameLabel != null)
        {
            BuffNameLabel.text = bufftext;
        }

        if (BuffDesLabel != null)
        {
            BuffDesLabel.text = buffdes;
        }

        if (!isCumulative)
        {
            if (BuffBGAlways != null)
            {
                BuffBGAlways.SetActive(false);
            }
        }
        else
        {
            if (BuffBGAlways != null)
            {
                BuffBGAlways.SetActive(true);
            }
        }
    }
    //Set buff cost
    private void SetBuffCost(int amount)
    {
        if (BuffCostLabel != null)
        {
            // Negative costs are shown as "0".
            if (amount >= 0)
            {
                BuffCostLabel.text = amount.ToString();
            }
            else
            {
                BuffCostLabel.text = "0";
            }
        }
    }
    /// <summary>
    /// Set Buy button active
    /// </summary>
    /// <param name="isActive">Is active</param>
    public void SetBuyButtonActive(bool isActive)
    {
        if (BuffBuyBtn != null)
        {
            BuffBuyBtn.gameObject.SetActive(isActive);
        }
    }
}
