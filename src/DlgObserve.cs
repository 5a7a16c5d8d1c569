/*
 * Builds a demo player model with the observed player's gender and profession and places it under
 * ModelRoot while the panel is visible. OnShow creates the model from UEObserveMan's DemoInfo.
 * OnHide passes it back to the demo player manager through SetChild.
 */
using UnityEngine;

/// <summary>
/// The observed player's look: a demo player of their gender and profession (UEObserveMan's
/// appearance data).
/// </summary>
public class DlgObserve : DlgPanel
{
    public Transform ModelRoot;

    private UEDemoPlayer mPlayer = null;

    public override void OnShow()
    {
        base.OnShow();
        UEObserveMan man = UEObserveMan.Get();
        UEDemoPlayerMan demoMan = UEGlobal.GetDemoPlayerMan();
        // With no appearance data or no demo player manager, no model is created.
        if (man.DemoInfo == null || demoMan == null)
        {
            return;
        }
        DemoPlayerInfo info = new DemoPlayerInfo();
        // The model uses the fixed HOST_ONLOOKER demo id; the other fields come from the observed
        // player's data.
        info.pid = (long)UEDemoPlayerDef.DEMOPLAYER_ID.HOST_ONLOOKER;
        info.gender = man.DemoInfo.gender;
        info.profession = man.DemoInfo.prof;
        mPlayer = demoMan.CreateDemoPlayer(info);
        if (mPlayer != null && mPlayer.ObjTransform != null && ModelRoot != null)
        {
            // Parenting under ModelRoot puts the model inside the panel's view.
            mPlayer.ObjTransform.parent = ModelRoot;
        }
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
