/*
 * Shows one house type entry as unlocked or locked. isOpen activates one node and hides the other,
 * and the type text goes only into the label under the active node. A null type leaves that
 * label's earlier text in place, which matters when cells are reused.
 */
using UnityEngine;

public class DlgHomeAuctionTypeCell : DlgScrollCell {
    public GameObject unLockWorld_Node;
    public UILabel unLockHomeTypeLabel;


    public GameObject lockWorld_Node;
    public UILabel lockHomeTypeLabel;

    public void SetHomeType(string type, bool isOpen)
    {
        if (isOpen)
        {
            if (null != unLockWorld_Node)
                unLockWorld_Node.gameObject.SetActive(true);

            if (null != lockWorld_Node)
                lockWorld_Node.gameObject.SetActive(false);

            if (null != unLockHomeTypeLabel)
            {
                if (type != null)
                    unLockHomeTypeLabel.text = type;
            }
        }
        else
        {
            if (null != unLockWorld_Node)
                unLockWorld_Node.gameObject.SetActive(false);

            if (null != lockWorld_Node)
                lockWorld_Node.gameObject.SetActive(true);

            if (null != lockHomeTypeLabel)
            {
                if (type != null)
                    lockHomeTypeLabel.text = type;
            }
        }
    }
}
