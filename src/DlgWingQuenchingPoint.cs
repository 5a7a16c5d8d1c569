/*
 * A button for one quenching point of the refinement dialog. Init records the owning
 * DlgWingRefinement and the point's index, so that a click is forwarded as
 * OnQuenchingPointClick(index). SetPointLock swaps the lock and unlock nodes and resets the icon
 * colour. SetPointEffect unlocks the point, tints its icons with the parent's branch colour and
 * spawns the effect listed at the attribute's integer value. Without Init, clicks and
 * SetPointEffect do nothing because parent is null.
 */
using UnityEngine;

public class DlgWingQuenchingPoint : DlgButton
{
  
  DlgWingRefinement parent;
  int index;

  public GameObject Lock_Node;
  public GameObject UnLock_Node;
  public UISprite[] Point_Icons;
  public string [] Effects;
  public GameObject Effect_Node;
  public GameObject TweenNode;

  public void Init(DlgWingRefinement dlgwingrefine,int pointindex)
  {
    index = pointindex;
    parent = dlgwingrefine;
    SetOnClickCallback(OnBtnClick);
    if (TweenNode != null)
    {
      TweenNode.SetActive(false);
    }
  }

  void OnBtnClick()
  {
    if (parent != null)
    {
      parent.OnQuenchingPointClick(index);
    }
  }

  public void SetPointLock(bool isLock)
  {
    // Clears any effect spawned earlier, whichever state is set.
    UEMonoTools.DestroyAllChildren(Effect_Node, false);
    if (Lock_Node != null)
    {
      Lock_Node.SetActive(isLock);
    }
    if (UnLock_Node != null)
    {
      UnLock_Node.SetActive(!isLock);
    }
    if (!isLock && Point_Icons != null)
    {
      for (int i = 0; i < Point_Icons.Length; i++)
      {
        if (Point_Icons[i] != null)
        {
          // White removes a tint left by an earlier SetPointEffect.
          Point_Icons[i].color = Color.white;
        }
      }
    }
  }

  public void SetPointEffect(QuenchingPointAttr attr)
  {
    if (attr != QuenchingPointAttr.None && parent!=null)
    {
      int nattr =(int) attr;
      SetPointLock(false);
      Color branchcolor = parent.GetBranchEffect(attr);
      if (Point_Icons != null)
      {
        for (int i = 0; i < Point_Icons.Length; i++)
        {
          if (Point_Icons[i] != null)
          {
            Point_Icons[i].color = branchcolor;
          }
        }
      }
      // Effects is indexed by the enum's integer value; for example, an attribute of value 2 needs
      // at least three entries. Otherwise, no effect is shown, because SetPointLock has already
      // cleared the old one.
      if (Effects.Length > nattr)
     {
       UEMonoTools.DestroyAllChildren(Effect_Node, false);
       UEGlobal.AddUIEffect(Effects[nattr], Effect_Node.transform, null, null);
     }
  
    }
  }

  public void RemoveEffect()
  {
    UEMonoTools.DestroyAllChildren(Effect_Node, false);
  }

  public void PlayTween()
  {
    if (TweenNode != null)
    {
      TweenNode.SetActive(true);
    }
        // Resetting before playing makes the tween start over rather than continue from where it
        // stopped.
        UEUITools.ResetTween(TweenNode, 10, true, false);
    UEUITools.PlayTween(TweenNode, 10, true, false);
  }

  public void StopTween()
  {
    if (TweenNode != null)
    {
      TweenNode.SetActive(false);
    }
        // Hides the node and returns the tween to its start, so the next PlayTween begins cleanly.
        UEUITools.ResetTween(TweenNode, 10, true, false);
    UEUITools.StopTween(TweenNode, 10);
  }
}
