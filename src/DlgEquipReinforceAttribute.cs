using UnityEngine;

/// <summary>
/// One attribute row of the reinforce page: the base value, what the current reinforce level adds
/// and what the next adds. After a success the added value counts up to its new amount.
/// </summary>
public class DlgEquipReinforceAttribute
{
    // Share of the gap the counting number closes each tick
    private const float COUNT_STEP = 0.2f;

    public GameObject _attributeCon;
    public UILabel _attriBaseLabel;
    public UILabel _attriAddCurrLabel;
    public UILabel _attriNextLabel;
    public Vector3 nextLabelPos;
    public bool _needTick;

    private IVTR_BASE_PROP mProp;
    private float mShownAdd;
    private int mTargetAdd;

    private static int GetBaseValue(UEIvtrEquip equip, IVTR_BASE_PROP prop)
    {
        EQUIPMENT_ESSENCE ess = equip != null ? equip.Essence : null;
        if (ess == null)
        {
            return 0;
        }
        switch (prop)
        {
            case IVTR_BASE_PROP.DMAGE: return ess.max_dmg;
            case IVTR_BASE_PROP.DEFENCE: return ess.defence;
            case IVTR_BASE_PROP.HP: return ess.hp;
            case IVTR_BASE_PROP.HIT: return ess.hit;
            case IVTR_BASE_PROP.DODGE: return ess.dodge;
        }
        return 0;
    }

    public void SetInfo(UEIvtrEquip equip, IVTR_BASE_PROP prop, float ratio, float nextRatio)
    {
        mProp = prop;
        int baseValue = GetBaseValue(equip, prop);
        mTargetAdd = (int)(baseValue * ratio);
        mShownAdd = mTargetAdd;
        _needTick = false;
        if (_attributeCon != null)
        {
            _attributeCon.SetActive(true);
        }
        if (_attriBaseLabel != null)
        {
            _attriBaseLabel.text = UEGlobal.GetString("EQUIP_ATTR_" + (int)prop) + " " + baseValue;
        }
        if (_attriAddCurrLabel != null)
        {
            _attriAddCurrLabel.text = "+" + mTargetAdd;
        }
        SetNextAttribute(equip, nextRatio);
    }

    // The add the next level gives
    public void SetNextAttribute(UEIvtrEquip equip, float nextRatio)
    {
        if (_attriNextLabel != null)
        {
            _attriNextLabel.text = "+" + (int)(GetBaseValue(equip, mProp) * nextRatio);
        }
    }

    // Counts the shown add up to the new level's add
    public void AddReinforceNum(UEIvtrEquip equip, float ratio)
    {
        mTargetAdd = (int)(GetBaseValue(equip, mProp) * ratio);
    }

    public void ResetAttriNextLabel()
    {
        if (_attriNextLabel != null)
        {
            _attriNextLabel.transform.localPosition = nextLabelPos;
        }
    }

    public void Tick()
    {
        if (!_needTick)
        {
            return;
        }
        mShownAdd += (mTargetAdd - mShownAdd) * COUNT_STEP;
        if (Mathf.Abs(mTargetAdd - mShownAdd) < 1.0f)
        {
            mShownAdd = mTargetAdd;
            _needTick = false;
        }
        if (_attriAddCurrLabel != null)
        {
            _attriAddCurrLabel.text = "+" + (int)mShownAdd;
        }
    }
}
