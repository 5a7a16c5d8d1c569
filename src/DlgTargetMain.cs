/*
 * Chooses which of two target panels, normal or boss, shows the host's selection, and forwards
 * each update to it. TargetUpdate hides the other panel and records the active one in mCurTarget
 * for GetCurTarget. It also turns DlgMain's change-view button off for boss targets and on
 * otherwise. With no selection, any visible panel runs its own update, which hides it, and the
 * other-player buff display is cleared.
 */
using UnityEngine;

public class DlgTargetMain : DlgPanel
{
    public DlgTarget NormalTarget;
    public DlgTarget BossTarget;
    public DlgElsePlayerBuff ElseBuff;

    private DlgTarget mCurTarget;

    /// <summary>
    /// Both panels start hidden; a panel shows itself once its own TargetUpdate finds a target.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        if (NormalTarget != null)
        {
            NormalTarget.Hide();
        }

        if (BossTarget != null)
        {
            BossTarget.Hide();
        }
    }



    public DlgTarget GetCurTarget()
    {
        return mCurTarget;
    }

    // 设置主角的目标信息
    public void TargetUpdate()
    {
        if (UEGlobal.GetHostPlayer() == null)
        {
            return;
        }

        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();

        bool isBossTarget = false;

        long iTargetID =UEGlobal.GetHostPlayer().GetSelTarget();
        if (iTargetID == 0)
        {
            // Each visible panel's own TargetUpdate sees the zero id and hides itself and the
            // operate menu.
            if (BossTarget != null && BossTarget.IsShow())
            {
                BossTarget.TargetUpdate();
            }            
            if (NormalTarget != null && NormalTarget.IsShow())
            {
                NormalTarget.TargetUpdate();
            }
            mCurTarget = null;
            if (ElseBuff != null)
            {
                ElseBuff.SetBuffInfo(null);
            }
            if (main != null)
            {
                main.ShowChangeViewBtn(true);
            }
            return;
        }

        if (UENetDef.IsNPCID(iTargetID))
        {          
            UENPC npc = UEGlobal.GetNPC(iTargetID);
            // A boss is an NPC whose monster config has name_panel equal to 5. Players, and NPCs
            // without that config, use the normal panel.
            if (npc != null && npc.MonDataConf != null && npc.MonDataConf.name_panel == 5u)
            {
                isBossTarget = true;
            }            
        }

        if (isBossTarget)
        {
            if (NormalTarget != null && NormalTarget.IsShow())
            {
                NormalTarget.Hide();
            }
            mCurTarget = BossTarget;
            BossTarget.TargetUpdate();
            if (main != null)
            {
                main.ShowChangeViewBtn(false);
            }
            
        }
        else
        {
            if (BossTarget != null && BossTarget.IsShow())
            {
                BossTarget.Hide();
            }
            mCurTarget = NormalTarget;
            NormalTarget.TargetUpdate();
            if (main != null)
            {
                main.ShowChangeViewBtn(true);
            }
        }
    }
}
