/*
 * One grid cell of the league skill panel. Init stores a skill and sets the cell's icon, gray
 * tint, lock, unlock and activation marks, alpha and red point from that skill's state. A click
 * passes to the base tab cell only when the skill ID is positive.
 */
using UnityEngine;

public class DlgLeagueSkillCell : DlgTabCell
{
    public UESkillLeague SkillData = null;

    public UISprite _skillIcon = null;

    public UIWidget[] AlphaChangeWidgets;
    public float LockAlpha = 0.2f;

    private Transform mUnLockMark;
    private Transform mLockMark;
    private Transform mActiveMark;

    public void Init(UESkillLeague data)
    {
        // Assigned even when null, so IsDataInited reports false after a null Init.
        SkillData = data;

        if (SkillData == null)
        {
            BelraVex.UELogMan.LogError("DlgLeagueSkillCell Init error : SkillData == null");
            return;
        }

        UEPassiveSkillMan passiveSkillMan = UEGlobal.GetPassiveSkillMan();
        // Without the passive skill manager, the red point and the icon are hidden and no marks
        // are updated.
        if (passiveSkillMan == null)
        {
            DisableAll();

            if (_skillIcon != null)
            {
                _skillIcon.gameObject.SetActive(false);
            }

            return;
        }

        // The icon is looked up by the child name "Icon" only when it was not set in the
        // inspector, and it is then kept.
        if (_skillIcon == null)
        {
            _skillIcon = UEMonoTools.GetComponentInChildrenByName<UISprite>(gameObject, "Icon", false);
        }

        if (_skillIcon != null)
        {
            UEUITools.SetSpriteName(_skillIcon, UESkill.GetIconName((uint)SkillData.GetSkillID()));
            _skillIcon.SetGray(SkillData.IsLocked());
        }

        mUnLockMark = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "UnLock", false);
        if (mUnLockMark != null)
        {
            // The unlock mark shows only for unlocked skills that are not active. The activation
            // mark below shows only for active rune skills.
            mUnLockMark.gameObject.SetActive(!SkillData.IsLocked() && !SkillData.IsActive());
        }

        mLockMark = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "Lock", false);
        if (mLockMark != null)
        {
            mLockMark.gameObject.SetActive(SkillData.IsLocked());
        }

        mActiveMark = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "Activation", false);
        if (mActiveMark != null)
        {
            if (SkillData.IsRune())
            {
                mActiveMark.gameObject.SetActive(SkillData.IsActive());
            }
            else
            {
                mActiveMark.gameObject.SetActive(false);
            }
        }

        UpdateAlpha();

        ShowRedPoint(SkillData.CanUnlockOrUpgrade(), DlgButton.RedPointType.Red);
    }

    void UpdateAlpha()
    {
        if (AlphaChangeWidgets != null)
        {
            for (int i = 0; i < AlphaChangeWidgets.Length; ++i)
            {
                if (AlphaChangeWidgets[i] != null)
                {
                    // Locked skills fade to LockAlpha, 0.2 by default; unlocked skills are fully
                    // opaque.
                    AlphaChangeWidgets[i].alpha = SkillData.IsLocked() ? LockAlpha : 1.0f;
                }
            }
        }
    }

    void DisableAll()
    {
        ShowRedPoint(false, DlgButton.RedPointType.Red);
    }

    public override void OnClickCell()
    {
        if (SkillData != null)
        {
            // An ID of 0 or less shows a "no rune" notice instead of selecting the cell. A null
            // SkillData does nothing.
            if (SkillData.GetSkillID() > 0)
            {
                base.OnClickCell();
            }
            else
            {
                UEGlobal.ShowNotify("no rune");
            }
        }
    }

    public bool IsDataInited()
    {
        return SkillData != null;
    }
}
