/*
 * Carries an entity load result as a value-type message and delivers it to a registered callback.
 * UEEntityCallBackData pairs the callback with that message, and because the message is a struct,
 * the callback receives a copy.
 */
using System;

namespace BelraVex
{
    public struct UEEntityMessageParam
    {
        public UEMODEL_TYPE LoadType;
        public string Path;
        public bool IsAllLoaded;
        public string HangerName;
        public bool LoadSuccess;
        public UEEntityMessageParam(UEMODEL_TYPE type = BelraVex.UEMODEL_TYPE.NONE)
        {
            LoadType = type;
            Path = null;
            IsAllLoaded = false;
            HangerName = string.Empty;
            LoadSuccess = false;
        }
    }
    public class UEEntityCallBackData
    {
        public Action<UEEntityMessageParam> CallBack;
        public UEEntityMessageParam Param;

        public UEEntityCallBackData()
        {

        }
        /// <summary>
        /// Invokes the callback and then clears it, so further calls do nothing until a new
        /// callback is set.
        /// </summary>
        public void BoardCast()
        {
            if (CallBack != null)
            {
                CallBack(Param);
                CallBack = null;
            }
        }
    }
}
