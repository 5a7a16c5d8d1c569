/*
 * Shows the duel pre-start panel. OnInit fills in the host's and the opponent's names and head
 * icons and schedules Close three seconds later. Tick updates the countdown label for as long as
 * the host's duel is in the prepare state.
 */
using UnityEngine;

public class DlgDuelPrepare : DlgPanel
{
    #region Private Members

    private float DUEL_PREPARE_SECOND = 3.0f;

    #endregion

    #region Public Members

    public UILabel HostName;

    public UILabel EnemyName;

    public UISprite HostProfIcon;

    public UISprite EnemyProfIcon;

    public UILabel LabLeftTime;

    #endregion

    #region Mono

    public override void OnInit()
    {
        base.OnInit();
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            if (HostName != null)
            {
                HostName.text = hostPlayer.Name;
            }

            if (HostProfIcon != null)
            {
                UEUITools.SetSpriteName(HostProfIcon, UEPlayerUtil.GetHeadIcon(hostPlayer.Profession, hostPlayer.Gender), UEUITools.SpriteSetType.None);
            }

            // The opponent is looked up by the duel target ID. If no player is found, the enemy
            // name and icon keep their current content.
            UEPlayer enemyPlayer = UEGlobal.GetPlayer(hostPlayer.DuelInfo.DuelTarget, 0, false);
            if ( enemyPlayer != null )
            {
                if ( EnemyName != null )
                {
                    EnemyName.text = enemyPlayer.Name;
                }

                if ( EnemyProfIcon != null )
                {
                    UEUITools.SetSpriteName(EnemyProfIcon, UEPlayerUtil.GetHeadIcon(enemyPlayer.Profession, enemyPlayer.Gender), UEUITools.SpriteSetType.None);
                }
            }
        }

        // Invoke calls Close by name after DUEL_PREPARE_SECOND, whatever the duel state is at that
        // point.
        Invoke("Close", DUEL_PREPARE_SECOND);
    }

    protected override void Tick()
    {
        base.Tick();
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.DuelInfo.DuelState == UEPlayer.DUEL_INFO.DUEL_STATE.STATE_PREPARE )
        {
            if (LabLeftTime != null)
            {
                // DuelTimeCnt is scaled by 0.001 and truncated, so 2750 shows as 2.
                int second = (int)(hostPlayer.DuelInfo.DuelTimeCnt * 0.001f);
                LabLeftTime.text = second.ToString();
            }
        }
    }

    #endregion
}
