/*
 * Shows the camp map reveal panel. OnInit asks for the camp scene's map texture, which loads
 * asynchronously, and hooks the help button to open the battle info dialog. Close releases the
 * asset with the same path and callback used for loading.
 */
using GNET;
using System;
using UnityEngine;

public class DlgCampReveal : DlgPanel {

	public UITexture MapTexture;
	public DlgButton HelpBtn;
	private string MapPath;

	private UECampBattleMan campBattleMan;

	public override void OnInit ()
	{
		base.OnInit ();
		SetMapTexture();
		campBattleMan = UEGlobal.GetCampBattleMan ();
		if (HelpBtn != null) {
			HelpBtn.SetOnClickCallback (OnHelpBtnClick);
		}
	}

	private void SetMapTexture()
	{
		UEInstance instanceConf = UEGlobal.GetInsanceConf ();
		if (instanceConf == null) {
			return;
		}
		UEClientSpecialConf specialConf = UEGlobal.GetClientSpecialConf ();
		if (specialConf == null) {
			return;
		}
		InstanceInfo info = instanceConf.GetInstanceInfo (specialConf.CampSceneId);
		if (info != null) {
			if (MapTexture != null) {
				// The path is a fixed prefix plus the instance's map path, joined with '&', and it
				// is kept so that Close can release the same asset.
				MapPath = "Interface&Atlas&Textures&Texture_Map&"+info.mapPath;
				UEGlobal.GetUIAsset (MapPath, TextureLoaded);
			}
		}
	}

	private void TextureLoaded(string str, System.Object obj)
	{
		// A null result leaves the current texture unchanged.
		if (obj == null) {
			return;
		}
		MapTexture.mainTexture = obj as Texture;
	}

	public override void Close ()
	{
		base.Close ();

		UEUITools.ReleaseAsset (MapPath, TextureLoaded);
	}

	private void OnHelpBtnClick()
	{
		UEGlobal.GetUIMan ().OpenDialog<DlgCampBattleInfo> (false);
	}
}
