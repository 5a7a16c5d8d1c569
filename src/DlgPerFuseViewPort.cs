/*
 * 3D viewport that holds at most one UI effect under EffectNode. It remembers the effect's path so
 * the effect can be shown again after a hide.
 */
using UnityEngine;

public class DlgPerFuseViewPort : Dlg3DViewPort
{
	public GameObject Parent;
	public GameObject RotateCollider;
    public GameObject EffectNode;
	private string effect_path = null;

    public DlgPerFuseViewPort()
    {
    }
	
	public override void OnInit()
	{
		base.OnInit();
		if(EffectNode != null)
            UEMonoTools.SetChildIdentity(Parent.gameObject, EffectNode.gameObject);
	}
	
	public void AddEffect(string effect)
	{
		// A null path or the current path is ignored, so repeated calls do not rebuild the effect.
		if(effect == null || effect.Equals(effect_path))
			return;
		effect_path = effect;
		
		// The old effect objects are destroyed before the new one is added.
		UEMonoTools.DestroyAllChildren(EffectNode);
		UEGlobal.AddUIEffect(effect_path, EffectNode.transform);
	}
	
	public void DelectEffect()
	{
        UEMonoTools.DestroyAllChildren(EffectNode);
	}

    public void SetPosition(Vector3 localPostion)
    {
        if (EffectNode != null)
        {
            EffectNode.transform.localPosition = localPostion;
        }
    }

    public override void OnShow()
    {
        base.OnShow();
		InitViewPort();
		// Replays the stored effect after a hide; the stored path is cleared first so the
		// same path is added again.
		string path = effect_path;
		effect_path = null;
		AddEffect(path);
    }
	
	public override void OnHide()
	{
		base.OnHide();
		// Hiding destroys the effect objects but keeps effect_path. Close and OnDestroy also clear
		// the path, so nothing is replayed after them.
		DelectEffect();
	}
	
	public override void Close()
	{
        base.Close();
		DelectEffect();
		effect_path = null;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		DelectEffect();
		effect_path = null;
	}
}
