/*
 * Routes each command received from the game server to a delegate keyed by its integer command id.
 * The constructor has each feature module add its handlers through RegisterCmdHandler. ProcessCmd
 * later looks up the command's id, runs the matching delegate and passes back its return value. An
 * id keeps its first non-null handler, so the order of the registration calls decides which module
 * wins when two modules claim the same id.
 */
using System.Collections.Generic;
using UnityEngine;

public class UEGSCmdHandler
{
    /// <summary>
    /// Maps each command id to its handler; RegisterCmdHandler writes it and ProcessCmd reads it.
    /// </summary>
    private readonly Dictionary<int, GSCmdHandler> _cmdHandlerMap = new Dictionary<int, GSCmdHandler>();
    public delegate int GSCmdHandler(UEGSCmd gsCmd);

    public UEGSCmdHandler()
    {
        UEGSCmdHost.RegistGSCmdHost(this);
        UEGSCmdInfo.RegistGSCmdInfo(this);
        UEGSCmdItem.RegistGSCmdItem(this);
        UEGSCmdIvtr.RegistGSCmdIvtr(this);
        UEGSCmdMatter.RegistGSCmdMatter(this);
        UEGSCmdSubObj.RegistGSCmdMatter(this);
        UEGSCmdMisc.RegistGSCmdMisc(this);
        UEGSCmdNPC.RegistGSCmdNPC(this);
        UEGSCmdObject.RegistGSCmdObject(this);
        UEGSCmdPlayer.RegistGSCmdPlayer(this);
        UEGSCmdSkill.RegistGSCmdSkill(this);
        UEGSCmdTask.RegistGSCmdTask(this);
        UEGSCmdTeam.RegistGSCmdTeam(this);
        UEGSCmdVIP.RegistGSCmdVIP(this);
        UEGSCmdTrade.RegistGSCmdTrade(this);
        UEGSCmdDungeon.RegistGSCmdDungeon(this);
        UEGSCmdSkillRune.RegistGSCmdSkillRune(this);
        UEGSCmdServant.RegistGSCmdServant(this);
        UEGSCmdLuckyDraw.RegisterPrtclLuckyDraw(this);
        UEGSCmdActivityAward.RegistGSCmdActivityAward(this);
        UEGSCmdLeagueActivity.RegistGSCmdLeagueActivity(this);
        UEGSCmdDuel.RegistGSCmdDuel(this);
        UEGSCmdHomeLand.RegistGSCmdHomeLand(this);
        UEGSCmdHorcrux.RegistGSCmdHost(this);
    }

    public void RegisterCmdHandler(int idCmd, GSCmdHandler cmdHandler)
    {
        GSCmdHandler handler = null;
        _cmdHandlerMap.TryGetValue(idCmd, out handler);
        // An existing non-null handler is kept and the new one is silently ignored; an entry that
        // holds null can still be overwritten.
        if (handler != null)
        {
            return;
        }

        _cmdHandlerMap[idCmd] = cmdHandler;
    }
    /// <summary>
    /// Process Game Server Command.
    /// </summary>
    /// <param name="gsCmd"> game server command</param>
    public int ProcessCmd(UEGSCmd gsCmd)
    {
        GSCmdHandler cmdHandler = null;
        _cmdHandlerMap.TryGetValue((int)gsCmd.idCmd, out cmdHandler);
        if (cmdHandler != null)
        {
            return cmdHandler(gsCmd);
        }

        // An unknown id is logged and answered with 1, which differs from the 0 that the home and
        // horcrux handlers return.
        BelraVex.UELogMan.LogError("No handler for cmd: " + gsCmd.idCmd, BelraVex.LoggerFile.LF_DEFAULT);
        return 1;
    }
}
