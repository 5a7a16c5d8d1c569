/*
 * Shows one skill or rune slot in the perfusion list, along with its selection highlight. Init
 * stores the data and draws the icon, looking up the child sprite named Icon the first time it is
 * needed. AddSelectedEffect and DeleteSelectedEffect rebuild or clear the effects under the two
 * effect nodes and drive this cell's tween 7.
 */
using UnityEngine;

public class DlgSkillPerfusionCell : DlgTabCell
{
    public UISprite _skillIcon;
    public UESkillRune SkillData;
    public int skillType;
    public GameObject SelectedEffect_Node;
    public GameObject SelectedEffect_Node2;

    #region virtual function

    public DlgSkillPerfusionCell() { }

    #endregion

    #region soulmate function
    /// <summary>
    /// SkillData and skillType are stored before the null checks, so IsDataInited reports the
    /// passed data even when the icon is hidden because data or the rune manager is missing.
    /// </summary>
    public void Init(UESkillRune data,int Type)
    {
        SkillData = data;
        skillType=Type;


        UESkillRuneMan man = UEGlobal.GetSkillRuneMan();
        if (data == null || man == null)
        {
            if (_skillIcon != null)
            {
                _skillIcon.gameObject.SetActive(false);
            }
            return;
        }




        SkillData = data;
        // A non-rune entry shows its skill icon, grayed while locked; a rune entry gets an empty,
        // grayed sprite.
        if (!SkillData.IsRune ())
        {

            if (_skillIcon == null)
            {
                _skillIcon = UEMonoTools.GetComponentInChildrenByName<UISprite>(gameObject, "Icon", false);
            }

            if (_skillIcon != null)
            {
                UEUITools.SetSpriteName(_skillIcon, UESkill.GetIconName((uint)SkillData.GetSkillID()), UEUITools.SpriteSetType.None);
                _skillIcon.SetGray(SkillData.IsLocked());
            }
        }
        else
        {
            if (_skillIcon == null)
            {
                _skillIcon = UEMonoTools.GetComponentInChildrenByName<UISprite>(gameObject, "Icon", false);
            }

            if (_skillIcon != null)
            {
                _skillIcon.spriteName = null;
                _skillIcon.SetGray(true);
            }
        }


    }

    public bool IsDataInited()
    {
        return SkillData != null;
    }

    /// <summary>
    /// Old effects under both nodes are destroyed first, so repeated calls do not stack effects; a
    /// null path leaves that node empty. With isAnim the tween is reset and played forward;
    /// otherwise it is reset and stopped.
    /// </summary>
    public void AddSelectedEffect(string path, string path1, bool isAnim)
    {
        if (SelectedEffect_Node != null)
        {
            UEMonoTools.DestroyAllChildren(SelectedEffect_Node);
            UEMonoTools.DestroyAllChildren(SelectedEffect_Node2);
            if (path != null)
                UEGlobal.AddUIEffect(path, SelectedEffect_Node.transform);
            if (path1 != null)
                UEGlobal.AddUIEffect(path1, SelectedEffect_Node2.transform);
            
            if (isAnim)
            {
                UEUITools.ResetTween(this, 7, true);
                UEUITools.PlayTween(this, 7, true, null, false);
            }
            else
            {
                UEUITools.ResetTween(this, 7, false);
                UEUITools.StopTween(gameObject, 7);
            }
        }
    }

    /// <summary>
    /// Does the same teardown as AddSelectedEffect, with no paths and no animation.
    /// </summary>
    public void DeleteSelectedEffect()
    {
        if (SelectedEffect_Node != null)
        {
            UEMonoTools.DestroyAllChildren(SelectedEffect_Node);
            UEMonoTools.DestroyAllChildren(SelectedEffect_Node2);
            UEUITools.ResetTween(this, 7, false);
            UEUITools.StopTween(gameObject, 7);
        }
    }


    #endregion
}
