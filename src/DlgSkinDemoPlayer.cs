/*
 * Init sets the name label from the skin list first, then asks the demo-player manager for a
 * host-view demo player with the host's gender, profession and the given skin, and hangs its
 * transform under ModelRoot. OnHide passes that player back to the manager through SetChild. The
 * name is written before the host and manager checks, so it still shows when no model can be
 * built.
 */
using UnityEngine;

/// <summary>
/// The preview of the host wearing a skin: a demo player of the host's gender and profession
/// with the skin, and the skin's name.
/// </summary>
public class DlgSkinDemoPlayer : DlgChild
{
    public UILabel SkinNameLabel;
    public Transform ModelRoot;

    private UEDemoPlayer mPlayer = null;

    public void Init(int skinTid)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEDemoPlayerMan man = UEGlobal.GetDemoPlayerMan();
        if (SkinNameLabel != null)
        {
            UIDataSkin data = FindSkin(skinTid);
            SkinNameLabel.text = data != null ? data.name : string.Empty;
        }
        if (host == null || man == null)
        {
            return;
        }
        DemoPlayerInfo info = new DemoPlayerInfo();
        info.pid = (long)UEDemoPlayerDef.DEMOPLAYER_ID.HOST_VIEW;
        info.gender = host.Gender;
        info.profession = host.Profession;
        info.skinId = (uint)skinTid;
        mPlayer = man.CreateDemoPlayer(info);
        if (mPlayer != null && mPlayer.ObjTransform != null && ModelRoot != null)
        {
            mPlayer.ObjTransform.parent = ModelRoot;
        }
    }

    /// <summary>
    /// Linear search of the skin list by tid; a missing list or no match returns null, which leaves
    /// the label empty.
    /// </summary>
    static UIDataSkin FindSkin(int tid)
    {
        System.Collections.Generic.List<UIDataSkin> lst = UIDataUtil.GetLstSkin();
        for (int i = 0; lst != null && i < lst.Count; i++)
        {
            if (lst[i].tid == tid)
            {
                return lst[i];
            }
        }
        return null;
    }

    public override void OnHide()
    {
        base.OnHide();
        if (mPlayer != null && UEGlobal.GetDemoPlayerMan() != null)
        {
            UEGlobal.GetDemoPlayerMan().SetChild(mPlayer);
        }
    }
}
