/*
 * Declares a help panel with no behaviour beyond DlgPanel's own.
 */
using UnityEngine;

public class DlgHomeAuctionFilterhelp : DlgPanel {

    public DlgHomeAuctionFilterhelp()
    {
    }
}
