/*
 * Draws one wing entry for the quenching list, showing the unlocked layout only for WING_STATE_OK
 * and the locked layout for WING_STATE_LOCKED, each filled with the wing name and the stage string
 * of the matching entry in the wing list. Unlike DlgWingCell, it runs no periodic red-point check,
 * and isTimeActive plays no part in choosing the layout.
 */
using Games.LogicObj;
using UnityEngine;

public class DlgWingQuenchingCell : DlgGridCell
{
  public GameObject UnlockObj;
  public UILabel UnlockItem;
  public UILabel UnlockLevelLabel;
  public GameObject LockObj;
  public UILabel LockItem;
  public UILabel LockLevelLabel;
  public GameObject Active;
  public WingCell mData;

  private UEHostWing mInfo;
  public void Init(int index, WingCell data)
  {
    mData = data;
    Index = index;
    if (data.isActive)
    {
      Active.gameObject.SetActive(true);
    }
    else
    {
      Active.gameObject.SetActive(false);
    }
    // Any other state leaves both layout nodes as they were.
    if (data.state == WING_STATE.WING_STATE_OK)
    {

      if (UnlockObj != null)
      {
        UnlockObj.gameObject.SetActive(true);
      }
      if (LockObj != null)
      {
        LockObj.gameObject.SetActive(false);
      }
      if (UnlockItem != null && UnlockLevelLabel != null)
      {
        UnlockItem.text = data.name;
        var wings = UIDataUtil.GetLstWing();
        // The first entry with a matching tid supplies the level; with no match, the label keeps
        // its old text.
        for (int i = 0; i < wings.Count; i++)
        {
          if (wings[i].tid == data.wingID)
          {
            UnlockLevelLabel.text = UEHostWing.GetWingStageString(wings[i].level);
            break;
          }
        }
      }
    }
    else if (data.state == WING_STATE.WING_STATE_LOCKED)
    {
      if (UnlockObj != null)
      {
        UnlockObj.gameObject.SetActive(false);
      }
      if (LockObj != null)
      {
        LockObj.gameObject.SetActive(true);
      }
      if (LockItem != null)
      {
        LockItem.text = data.name;
      }
      if (LockLevelLabel != null)
      {
        var wings = UIDataUtil.GetLstWing();
        for (int i = 0; i < wings.Count; i++)
        {
          if (wings[i].tid == data.wingID)
          {
            LockLevelLabel.text = UEHostWing.GetWingStageString(wings[i].level);
            break;
          }
        }
      }
      // Clears the marker set from isActive above, unless the locked wing is time-activated.
      if (Active != null && !data.isTimeActive)
      {
        Active.SetActive(false);
      }
    }


    mInfo = UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().HostWing : null;
  }
}
