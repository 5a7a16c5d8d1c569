/*
 * Tab cell for a profession branch; Init labels it with the localized string keyed by the
 * profession code and branch name joined with an underscore.
 */
using UnityEngine;

public class DlgSkillTabCell : DlgTabCell
{
    public int _branch;
    public GameObject _nameAndBg;

    public void Init(int branch)
    {
        _branch = branch;
        string profName = UEPlayerUtil.GetProfChar(UEGlobal.GetHostPlayer().Profession) + "_" + UEPlayerUtil.GetRealBranchName(UEGlobal.GetHostPlayer().Profession, branch);
        _name.text = UEGlobal.GetString(profName);
    }
}
