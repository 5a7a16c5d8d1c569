/*
 * Pages through server progress stages, with one ServerStageNode per stage and previous and next
 * buttons. OnInit reads the player's stage and works out the last stage that can be browsed from
 * ServerProgressConfig. UpdateStageInfo then shows only the selected node and enables or grays the
 * buttons at the ends of the range.
 */
using System;
using UnityEngine;

public class DlgServerLevel : DlgPanel 
{
    [Serializable]
    public class ServerStageNode
    {
        public GameObject Root;
        public GameObject CurStageRoot;
        public GameObject NoCurStageRoot;

        public void Show(bool isCurStage)
        {
            if(Root != null)
                Root.SetActive(true);
            if(NoCurStageRoot != null)
                NoCurStageRoot.SetActive(!isCurStage);
            if(CurStageRoot != null)
            {
                CurStageRoot.SetActive(isCurStage);
                if (isCurStage)
                    UEUITools.PlayTween(CurStageRoot, 10, true, false);
            }
        }

        public void Hide()
        {
            if (Root != null)
                Root.SetActive(false);
        }
    }

    public ServerStageNode[] ServerStages;
    public DlgButton PreBtn;
    public DlgButton NextBtn;

    private int mCurStage = 0;
    private int mMaxStage = 0;
    private int mCurSelectStage = 0;

    public override void OnInit()
    {
        base.OnInit();
        if (PreBtn != null)
            PreBtn.SetOnClickCallback(OnPreBtnClick);
        if (NextBtn != null)
            NextBtn.SetOnClickCallback(OnNextBtnClick);

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if(hostPlayer != null && ServerStages != null)
        {
            // The player's stage is read only when ServerStages is also assigned; otherwise it
            // stays 0.
            mCurStage = hostPlayer.ServerStage;
        }
        ServerProgressConfig serverProgressConfig = UEDataUtil.GetServerProgressConfig();
        if(serverProgressConfig != null)
        {
            // mMaxStage is the index before the first entry whose top_n is 0, so top_n values
            // [5,3,0] give 1. If no entry is 0, it stays 0 and only stage 0 can be reached.
            for (int i=0;i<serverProgressConfig.progress.Length;++i )
            {
                if(serverProgressConfig.progress[i].top_n == 0)
                {
                    mMaxStage = i - 1;
                    break;
                }
            }
        }
        // Browsing starts on the player's own stage.
        mCurSelectStage = mCurStage;
        UpdateStageInfo();
    }

    private void UpdateStageInfo()
    {
        if (PreBtn != null)
        {
            // Previous is disabled and grayed at stage 0; Next is disabled and grayed at or past
            // mMaxStage.
            PreBtn.SetEnable(mCurSelectStage != 0, true);
            PreBtn.SetGray(mCurSelectStage == 0);
        }
        if (NextBtn != null)
        {
            NextBtn.SetEnable(mCurSelectStage < mMaxStage, true);
            NextBtn.SetGray(mCurSelectStage >= mMaxStage);
        }
        if (ServerStages != null)
        {
            for (int i = 0; i < ServerStages.Length; ++i)
            {
                if (ServerStages[i] != null)
                {
                    // Only the selected node is shown, and it gets the current-stage look only
                    // when it is the player's stage.
                    if (i != mCurSelectStage)
                        ServerStages[i].Hide();
                    else
                        ServerStages[i].Show(mCurSelectStage == mCurStage);
                }
            }
        }
    }

    private void OnPreBtnClick()
    {
        if(mCurSelectStage > 0)
        {
            mCurSelectStage -= 1;
            UpdateStageInfo();
        }
    }

    private void OnNextBtnClick()
    {
        if (mCurSelectStage < mMaxStage)
        {
            mCurSelectStage += 1;
            UpdateStageInfo();
        }
    }
}
