/*
 * Shows one mount attribute row with its value, its bonus and a bar of ten star sprites. Init
 * stores the MountStarCell data, builds the Stars array from the ten serialized sprites, and then
 * takes one of two paths. An active row shows the attribute name, both values and data.star lit
 * stars. An inactive row hides the stars and values and shows the stage that unlocks it, reusing
 * data.star as that stage number. mStarNum keeps the star count, so FireStarEffect can attach a UI
 * effect to the last lit star and remember that star for FreeEffect, which destroys its children.
 */
using UnityEngine;
using System;
using UEngine;

public class DlgMountStarCell : DlgGridCell
{
    public UILabel AttrNum;
    public UILabel AttrAddNum;
    public UILabel UnlockLevel;
    public UILabel AttrNameLocked;
    public UILabel AttrNameUnLocked;
    public UISprite Star1;
    public UISprite Star2;
    public UISprite Star3;
    public UISprite Star4;
    public UISprite Star5;
    public UISprite Star6;
    public UISprite Star7;
    public UISprite Star8;
    public UISprite Star9;
    public UISprite Star10;
    /// <summary>
    /// Init fills this from Star1 to Star10 in order. SetStarLevel and FireStarEffect index into
    /// it, so neither works before Init.
    /// </summary>
    UISprite[] Stars;
    MountStarCell mdata;
    public MountStarCell Data = new MountStarCell();
    const string mEffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";

    private int mStarNum;
    public GameObject EffectObj;

    public void Init(int index, MountStarCell data)
    {
        Data = data;

        if(AttrNum!=null)
        {
            AttrNum.gameObject.SetActive(true);
        }
        if(AttrAddNum!=null)
        {
            AttrAddNum.gameObject.SetActive(true);
        }
        Index = index;
        mdata = data;
        if (AttrNum != null)
        {
            AttrNum.text =data.value.ToString();           
        }
        if(AttrAddNum!=null)
        {
            AttrAddNum.text = string.Format("+{0}",data.addvalue);
        }

        Stars = new UISprite[10];
        Stars[0] = Star1;
        Stars[1] = Star2;
        Stars[2] = Star3;
        Stars[3] = Star4;
        Stars[4] = Star5;
        Stars[5] = Star6;
        Stars[6] = Star7;
        Stars[7] = Star8;
        Stars[8] = Star9;
        Stars[9] = Star10;

        // Every star is switched on first. SetStarLevel or the inactive branch then hides the ones
        // not needed.
        for (int i = 0; i < Stars.Length;i++ )
        {
            Stars[i].gameObject.SetActive(true);       
        }

        if (data.isActive) SetStarLevel(data.star);
        mStarNum = data.star;
        if (data.isActive)
        {   
            if(AttrNameLocked!=null)
            {
                AttrNameLocked.gameObject.SetActive(false);
            }
            if(AttrNameUnLocked!=null)
            {
                AttrNameUnLocked.gameObject.SetActive(true);
                // Attribute names are keyed by position starting at 1, so data.index 0 reads
                // MOUNT_ATTR1.
                AttrNameUnLocked.text = UEGlobal.GetString("MOUNT_ATTR"+(data.index+1));
            }
            if(UnlockLevel!=null)
            {
                UnlockLevel.gameObject.SetActive(false);
            }         
        }
        else
        {
            if (AttrNameLocked != null)
            {
                AttrNameLocked.gameObject.SetActive(true);
                AttrNameLocked.text = UEGlobal.GetString("MOUNT_ATTR" + (data.index+1));
            }
            if (AttrNameUnLocked != null)
            {
                AttrNameUnLocked.gameObject.SetActive(false);
            }
            for(int i=0;i<Stars.Length;i++)
            {
                if(Stars[i]!=null)
                {
                    Stars[i].gameObject.SetActive(false);
                }
            }
            if(AttrNum!=null)
            {
                AttrNum.gameObject.SetActive(false);
            }
            if(AttrAddNum!=null)
            {
                AttrAddNum.gameObject.SetActive(false);
            }
            if(UnlockLevel!=null)
            {
                UnlockLevel.gameObject.SetActive(true);
                // For a locked row data.star holds the unlock stage, which fills the
                // MOUNT_OPENSTAGE format.
                UnlockLevel.text = string.Format(UEGlobal.GetString("MOUNT_OPENSTAGE"),data.star);
            }
        }
    }

    public void SetStarLevel(int level)
    {
        // Stars below level are shown and the rest hidden, so level 4 lights Stars[0] to Stars[3]
        // and hides Stars[4] to Stars[9]. Level must be from 0 to 10 to keep both loops inside the
        // array.
        for(int i=0;i<level;i++)
        {
            if(Stars[i]!=null)
            {
                Stars[i].gameObject.SetActive(true);
            }
        }
        for (int i =level; i < 10; i++)
        {
            if(Stars[i]!=null)
            {
                Stars[i].gameObject.SetActive(false);
            }
        }
    }
    public void FireStarEffect()
    { 

        // The effect goes on the last lit star, so with 3 stars it lands on Stars[2]. mStarNum
        // must be at least 1.
        UEGlobal.AddUIEffect(mEffectPath, Stars[mStarNum - 1].transform, null);

        EffectObj = Stars[mStarNum - 1].gameObject;

    }

    public void FreeEffect()
    {
        UEMonoTools.DestroyAllChildren(EffectObj, false);
	}

}
