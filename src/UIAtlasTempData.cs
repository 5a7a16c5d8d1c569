/*
 * Keeps new per-sprite copies of an atlas's sprite data, and can later write their borders back
 * onto atlas sprites that share each name.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAtlasTempData : MonoBehaviour
{
	public List<UISpriteData> spriteList;

	public void CopyFromAtlas(UIAtlas uiAtlas)
	{
		spriteList=new List<UISpriteData>();
		for(int i=0;i<uiAtlas.spriteList.Count;i++)
		{
			UISpriteData item=new UISpriteData();
			item.CopyFrom(uiAtlas.spriteList[i]);
			spriteList.Add(item);
		}
	}

	public void CopyBorderToAtlas(UIAtlas uiAtlas)
	{
		for(int i=0;i<spriteList.Count;i++)
		{
			UISpriteData item=uiAtlas.GetSprite(spriteList[i].name);
			// Copied sprites with no same-named atlas sprite are skipped.
			if(item!=null)
			{
				item.CopyBorderFrom(spriteList[i]);
			}
		}
	}
}
