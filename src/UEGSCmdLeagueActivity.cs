/// <summary>
/// Handlers for league activity commands: the boss activity state, the free-war result and the
/// league killer ranking.
/// </summary>
public class UEGSCmdLeagueActivity
{
    //联盟boss活动信息
    public static int On_GSCmd_LEAGUE_BOSS_ACTIVITY_INFO(UEGSCmd gsCmd)
    {
        // The boss state is handled by the league activity manager, tagged as the Boss activity
        // type; without the manager the command is ignored.
        UELeagueActivityMan activityMan = UEGlobal.GetLeagueActivityMan();
        if (activityMan != null)
        {
            activityMan.On_GSCmd_LEAGUE_ACTIVITY_INFO(UELeagueActivityMan.LeagueActivityType.Boss, gsCmd);
        }
        return 0;
    }

    //联盟自由战结果
    public static int On_GSCmd_LEAGUE_FREE_WAR_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CLeagueFreeWarResult cmd = gsCmd as UEGSS2CLeagueFreeWarResult;
        // The result dialog is opened to show the result, unlike the ranking, which only refreshes
        // a dialog that already exists.
        DlgLeagueWarResult dlg = UEGlobal.GetUIMan().OpenDialog<DlgLeagueWarResult>(false);
        if (dlg != null)
        {
            dlg.SetResult(cmd);
        }
        return 0;
    }

    //联盟杀手排行
    public static int On_GSCmd_LEAGUE_KILLER_TOPLIST(UEGSCmd gsCmd)
    {
        UEGSS2CLeagueKillerTopList cmd = gsCmd as UEGSS2CLeagueKillerTopList;
        // If the ranking dialog has not been created, the ranking is dropped.
        DlgLeagueRank dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueRank>();
        if (dlg != null)
        {
            dlg.RefreshInfo(cmd);
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdLeagueActivity(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        // All three handlers are bound by UEGSCmdOpcode members; a null handler registers nothing.
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_LEAGUE_BOSS_ACTIVITY_INFO, On_GSCmd_LEAGUE_BOSS_ACTIVITY_INFO);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_LEAGUE_FREE_WAR_RESULT, On_GSCmd_LEAGUE_FREE_WAR_RESULT);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_LEAGUE_KILLER_TOPLIST, On_GSCmd_LEAGUE_KILLER_TOPLIST);
    }
}
