using System;
using UnityEngine;

namespace UEPlatform
{
    /// <summary>
    /// What the platform the client runs on decides: the SDK, the game id of the channel, the
    /// default line and the settings level of the device.
    /// </summary>
    public class Platform
    {
        // the line a role enters when it picks none
        public const int DefaultLine = 1;

        // the channel of the build; 100 and up are channels with their own SDK
        public static int GameID = 0;

        // debug switches
        public static bool ShowLoadDebugLog = false;
        public static bool UseDebugSet = false;

        public static bool IsMobile
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        // a desktop not started as a channel's build (no game id) has no channel SDK: the login
        // takes an account and a password
        public static bool ForceNoSDK
        {
            get { return !IsMobile && GameID == 0; }
        }

        public static bool EnableUIAdapterOnPC
        {
            get { return !IsMobile; }
        }

        /// <summary>
        /// The general settings level the device can carry: 0 for the most memory, 3 for the least.
        /// </summary>
        public static int CalcGeneralSettingLevel()
        {
            int memory = SystemInfo.systemMemorySize;
            if (memory >= 4000)
            {
                return 0;
            }
            if (memory >= 3000)
            {
                return 1;
            }
            if (memory >= 2000)
            {
                return 2;
            }
            return 3;
        }
    }
}
