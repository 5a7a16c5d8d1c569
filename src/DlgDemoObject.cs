using UnityEngine;
using BelraVex;

/// <summary>
/// A 3D view port showing one model (an entity): once it has loaded, the model is put under the
/// view port on its layer and its default action plays. Closing releases it.
/// </summary>
public class DlgDemoObject : Dlg3DViewPort
{
    protected UEActorEntity mEntity = null;
    protected bool mHideHangObjects = false;
    private bool mPlaced = false;

    // hideHangObjects: the objects hung on the model (weapons, wings) are not shown.
    public void Init(UEActorEntity entity, bool hideHangObjects)
    {
        mEntity = entity;
        mHideHangObjects = hideHangObjects;
        mPlaced = false;
    }

    protected virtual bool IsObjectLoaded()
    {
        return mEntity != null && mEntity.IsLoaded();
    }

    protected virtual GameObject GetGameObject()
    {
        return mEntity != null ? mEntity.GameObject : null;
    }

    // Shows the model; a demo of a kind plays its action on top.
    protected virtual void PlayDefaultAction()
    {
        if (mEntity != null)
        {
            mEntity.Visible = true;
        }
    }

    public virtual void Release()
    {
        if (mEntity != null)
        {
            mEntity.Destroy();
            mEntity = null;
        }
        mPlaced = false;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mPlaced || !IsObjectLoaded())
        {
            return;
        }
        GameObject model = GetGameObject();
        if (model == null)
        {
            return;
        }
        Vector3 scale = model.transform.localScale;
        UEMonoTools.SetChildIdentity(gameObject, model, true);
        model.transform.localScale = scale;
        if (mHideHangObjects)
        {
            // Only the model's own renderers stay: whatever hangs under its bones is hidden.
            Renderer[] renderers = model.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].transform.parent != null && renderers[i].transform.parent != model.transform)
                {
                    renderers[i].enabled = false;
                }
            }
        }
        mPlaced = true;
        PlayDefaultAction();
    }

    public override void OnClose()
    {
        base.OnClose();
        Release();
    }
}
