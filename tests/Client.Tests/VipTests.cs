using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// A game command round trip: BuyVipGift (82) answered by VIPINFO (223), as the VIP dialog
// sends it, against the game server stand-in on this machine.
public class VipTests : ClientTest
{
    [Fact]
    public void BuyVipGiftTakesTheGiftOfALevelReachedAndRefusesAHigherOne()
    {
        EnterWorld("tester", "Hero");

        UEHostVip vip = UEGlobal.GetVipInfo();
        Assert.Equal(0, vip.VipLevel);
        Assert.Equal(0u, vip.VipGiftReceived);

        ServerRole("tester").VipLevel = 3;
        // above the role's level: refused; the answers come in order, so once the second gift
        // shows, the first answer has been handled too
        UEC2SCmd.BuyVipGift(5);
        UEC2SCmd.BuyVipGift(2);
        DateTime end = DateTime.Now.AddSeconds(10);
        while (vip.VipGiftReceived == 0 && DateTime.Now < end)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
        }

        Assert.Equal(3, vip.VipLevel);
        Assert.Equal(1u << 2, vip.VipGiftReceived);
    }
}
