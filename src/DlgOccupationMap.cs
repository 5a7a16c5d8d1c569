/*
 * Shows which league holds each configured map, refreshing all entries roughly every 800 ms.
 * OnInit creates the counter, and Tick adds each frame's time in milliseconds to it. Once the
 * counter passes the threshold, Tick calls Refresh, which looks up each map id and switches its
 * occupied and unoccupied objects.
 */
using UnityEngine;
using System;


internal class DlgOccupationMap : DlgChild
{
    public const uint FRESH_DELTA_TIME = 1000;
    public OccupationInfoObject[] Occupations;
    UECounter mCntFreshInfo = null;

    [Serializable]
    public class OccupationInfoObject
    {
        public GameObject haveOccupation;
        public GameObject notOccupation;
		public UILabel leagueNameLabel;
        public int mapid;
    }
    
    public override void  OnInit()
    {
        base.OnInit();

        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = DlgOccupationMap.FRESH_DELTA_TIME;
        mCntFreshInfo.Reset(true);
    }

    protected override void Tick()
    {
        base.Tick();

        if (mCntFreshInfo != null)
        {
            int delta_ms = (int)(Time.deltaTime * 1000);
            mCntFreshInfo.IncCounter((uint)delta_ms);
            // The threshold is 1000 - 200 = 800 ms. At 60 frames per second each frame adds 16 ms
            // after truncation, so a refresh comes about every 51 frames.
            if (mCntFreshInfo.counter > DlgOccupationMap.FRESH_DELTA_TIME - 200)
            {
                Refresh();
                mCntFreshInfo.Reset(false);
            }
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < Occupations.Length; i++)
        {
            // Entries without a league name label are skipped entirely, including their occupied
            // and unoccupied objects.
            if (Occupations[i] != null && Occupations[i].leagueNameLabel != null)
            {
                string leagueName = UEGlobal.GetOccupationLeagueName(Occupations[i].mapid);
                // An empty or null league name means no league holds the map, so notOccupation is
                // shown and haveOccupation hidden.
                bool isOccupation = !string.IsNullOrEmpty(leagueName);

                Occupations[i].leagueNameLabel.text = UEGlobal.GetOccupationLeagueName(Occupations[i].mapid);
                if (Occupations[i].haveOccupation != null)
                {
                   Occupations[i].haveOccupation.SetActive(isOccupation);
                }
                if (Occupations[i].notOccupation)
                {
                    Occupations[i].notOccupation.SetActive(!isOccupation);
                }
            }
        }
    }
}
