/*
 * Displays one maid as a 3D preview inside a dialog. Init asks the maid object manager for a demo
 * maid, hands its player entity to the base demo object and hides it, then replaces any effect
 * under EffectRoot with the UI effect at EFFECT_PATH. Each Tick advances the maid by elapsed
 * milliseconds and, once its entity and skin resources are ready, plays the default action before
 * the base tick runs. OnInit sets the shared 3D camera's field of view, and OnClose resets that
 * camera.
 */
using UnityEngine;

public class DlgMaidDemoPlayer : DlgDemoObject
{
    public int cameraFieldOfView = 11;
    public UEMaid maid;
    /// <summary>
    /// Replayed on every tick once the maid is loaded; it holds the enum's default value until
    /// SetDefaultAction is called.
    /// </summary>
    protected UEPlayerDef.PLAYER_ACTION mDefaultAction;

    public GameObject EffectRoot = null;
    public string EFFECT_PATH = "Effect&UI&Prefabs&UI_RenWuJiaoXiao";

    public override void OnInit()
    {
        base.OnInit();
        DlgRoot.Instance.Camera3DViewport.fieldOfView = cameraFieldOfView;//3D相机的视野角度
    }

    public void Init(MaidInfo info)
    {
        UEMaidObjMan maid_obj_man = UEGlobal.GetMaidObjMan();
        if (maid_obj_man != null)
        {
            maid = maid_obj_man.CreateDemoMaid(info);
            if (maid != null && maid.PlayerEntity != null)
            {
                this.Init(maid.PlayerEntity            //玩家实体
                    , true       //隐藏已经装载的挂点物件
                    );
                maid.PlayerEntity.Visible = false;//隐藏角色
            }
        }
        // Old children are cleared first so that repeated Init calls do not stack effects.
        UEMonoTools.DestroyAllChildren(EffectRoot, false);
        if (EffectRoot != null)
        {
            UEGlobal.AddUIEffect(EFFECT_PATH, EffectRoot.transform, null, null);
        }
    }

    protected override bool IsObjectLoaded()
    {
        if (maid == null)
        {
            return false;
        }
        // Counts as loaded only when both the entity and the skin resources are ready.
        return (maid.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY) && maid.IsResReady(BelraVex.UEMODEL_TYPE.SKIN));
    }

    public override void Release()
    {
        maid.Release();
    }

    protected override GameObject GetGameObject()
    {
        return maid.ObjTransform.gameObject;
    }

    public void SetDefaultAction(UEPlayerDef.PLAYER_ACTION action)
    {
        mDefaultAction = action;
    }

    protected override void PlayDefaultAction()
    {
        base.PlayDefaultAction();
        if (maid != null)
        {
            maid.PlayAction(mDefaultAction, false);
        }
    }

    protected override void Tick()
    {
        if (maid != null)
        {
            maid.Tick((uint)(UnityEngine.Time.deltaTime * 1000.0f));

            // The default action is replayed on every loaded tick, not only the first one.
            if (IsObjectLoaded())
            {
                this.PlayDefaultAction();
            }
        }
        base.Tick();
    }

    public override void OnClose()
    {
        base.OnClose();
        DlgRoot.Instance.Reset3DViewCam();
    }
}
