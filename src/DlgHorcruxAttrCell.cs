/*
 * Shows one horcrux attribute row. InitAttr binds an open attribute item, while InitLockAttr shows
 * a greyed row with the stage at which the attribute opens. SetAttrStar then fills the value label
 * and slider from the bound item and a star count, and PlayEffect places two effects at the end of
 * the slider fill.
 */
using UnityEngine;

public class DlgHorcruxAttrCell : DlgGridCell
{
    public UILabel AttrBaseLabel;

    public UILabel AttrNameLabel;

    public UILabel AttrNumLabel;

    public UISlider AttrSlider;

    public GameObject  EffectNode;
    public bool IsOpen;

    private HORCRUX_STAGE_CONFIG.HORCRUX_ATTR_ITEM mAttrItem;

    public string EffectPath1 = "Effect&UI&Prefabs&UI_JinDuTiao_Kuang";

    public string EffectPath2 = "Effect&UI&Prefabs&UI_JinDuTiao_Kuang_Tou";

    public DlgHorcruxAttrCell()
        : base()
    {
    }

    public void InitAttr(HORCRUX_STAGE_CONFIG.HORCRUX_ATTR_ITEM attr)
    {
        // IsOpen is set and the item stored before the null check. A null item therefore still
        // marks the row open, while SetAttrStar does nothing and GetTypeIndex returns 0.
        IsOpen = true;

        mAttrItem = attr;
        if (attr == null)
        {
            return;
        }

        if (null != AttrNameLabel)
        {
            // Name keys are one-based: attrType 0 reads "MOUNT_ATTR1".
            AttrNameLabel.text = UEGlobal.GetString("MOUNT_ATTR" + (mAttrItem.attrType + 1).ToString());

            UEUITools.SetGameObjectGray(AttrNameLabel.gameObject, false);
        }
        // A base value of 0 or less leaves the base label blank.
        if (attr.attr_base > 0)
        {
            if (null != AttrBaseLabel)
            {
                AttrBaseLabel.text = attr.attr_base.ToString();
            }
        }
        else
        {
            if (null != AttrBaseLabel)
            {
                AttrBaseLabel.text = string.Empty;
            }
        }

        if (null != AttrNumLabel)
        {
            UEUITools.SetGameObjectGray(AttrNumLabel.gameObject, false);
        }
    }

    public void InitLockAttr(UEHostHorcrux.ATTR_OPEN_INFO attrOpenInfo)
    {
        // Only the labels and slider change here; the stored attribute item is kept.
        IsOpen = false;

        if (null != AttrNameLabel)
        {
            AttrNameLabel.text = UEGlobal.GetString("MOUNT_ATTR" + (attrOpenInfo.AttrType + 1).ToString());

            UEUITools.SetGameObjectGray(AttrNameLabel.gameObject, true);
        }
        if (null != AttrNumLabel)
        {
            AttrNumLabel.text = string.Format(UEGlobal.GetString("HORCRUX_ATTR_OPEN"), attrOpenInfo.OpenStage);

            UEUITools.SetGameObjectGray(AttrNumLabel.gameObject, true);
        }

        if (null != AttrBaseLabel)
        {
            AttrBaseLabel.text = string.Empty;
        }

        if (null != AttrSlider)
        {
            AttrSlider.value = 0;
        }
    }

    public void SetAttrStar(int star)
    {
        if (mAttrItem == null)
        {
            return;
        }

        //当前属性值
        int curAttrValue = mAttrItem.attr_each_up * star;

        if (null != AttrNumLabel)
        {
            AttrNumLabel.text = "+" + curAttrValue;
        }

        if (null != AttrSlider)
        {
            // Example: attr_each_up 5 and star 4 give "+20", and with attr_max 100 the slider
            // reads 0.2. This is float division, so an attr_max of 0 gives infinity or NaN instead
            // of throwing.
            float pro = (float)curAttrValue / (float)mAttrItem.attr_max;

            AttrSlider.value = pro;
        }
    }

    public void PlayEffect()
    {
        if (null != AttrSlider && null != EffectNode && null != AttrSlider.foregroundWidget)
        {
            Vector3 pos = AttrSlider.foregroundWidget.transform.localPosition;
            // The effect node sits at the end of the fill: foreground x -100, width 200 and value
            // 0.25 give x -50.
            EffectNode.transform.localPosition = new Vector3(pos.x + AttrSlider.foregroundWidget.width * AttrSlider.value, pos.y, pos.z);

            UEGlobal.GetUIMan().AddEffect(EffectPath1, EffectNode.transform, null, null);
            UEGlobal.GetUIMan().AddEffect(EffectPath2, EffectNode.transform, null, null);
        }
    }

    public int GetTypeIndex()
    {
        if (mAttrItem != null)
        {
            return mAttrItem.attrType;
        }

        return 0;
    }
}
