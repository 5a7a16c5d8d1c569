using BelraVex;


/// <summary>
/// ////////////////////////////////////////////
/// //ol 08-27   //close before today    can show hide
/// //新 08-26   //close before 8-20      can show hide
/// 
/// //no 08-26   today first hide         always show
/// 
/// no 08-27     not today first hide     always show
/// </summary>

public class UEPageNoticeUtil
{


    /// <summary>
    /// indicate that the notice page must show when open,or can be hide once time
    /// </summary>
    public static bool IsAlwaysPopPageNotice()
    {
        // With no game object there is no server time to compare against, so the page is not
        // forced.
        if (UEGlobal.GetGame() == null)
            return false;

        int lastHideTime;
        // The stored time is the server stamp written by the last SetCanShowPageNotice call. It is
        // 0 when no config exists.
        bool canShow = GetCanShowPageNotice(out lastHideTime);
        int currTime = UEGlobal.GetGame().GetCurServStampTime();
        // Days are compared on server time, not device time, so changing the phone clock does not
        // reset the daily state.
        bool isSameDay = UETimeUtil.InSameDay(lastHideTime, currTime, true);


        UELogMan.LogMsg("IsAlwaysPopPageNotice: lasthide time: " + lastHideTime + " currtime: " + currTime, LoggerFile.LF_DEFAULT);

        //clear the can show state
        if (!isSameDay)
            SetCanShowPageNotice(true);
        
        //first hide in  someday,next open can show hide
        //not first hide ,next open can show hide
        return isSameDay ? canShow : true;
    }

    /// <summary>
    /// Stores the flag together with the current server stamp and saves at once, so the next launch
    /// reads the same day boundary. It does nothing if either the game or the config is missing.
    /// </summary>
    public static void SetCanShowPageNotice(bool isAlways)
    {
        UEGame game = UEGlobal.GetGame();
        UEConfig config = UEGlobal.GetConfig();
        if (game == null || config == null)
            return;
        config.GameSet.CanShowPageNotice = isAlways;
        config.GameSet.LastShowPageNoticeTime = game.GetCurServStampTime();
        config.SaveGameConfigs(true);
    }

    /// <summary>
    /// servStamp is 0 with no config, and the flag is false in that case.
    /// </summary>
    public static bool GetCanShowPageNotice(out int servStamp)
    {
        UEConfig config = UEGlobal.GetConfig();

        if (config == null)
        {
            servStamp = 0;
            return false;
        }
        servStamp = config.GameSet.LastShowPageNoticeTime;
        return config.GameSet.CanShowPageNotice;
    }

}
