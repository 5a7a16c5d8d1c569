/*
 * Static wrappers around Unity's Debug log calls that prefix each message with its LoggerFile name
 * in brackets, so an error reads "[LF_DEFAULT] message".
 */
using System;
using UnityEngine;

namespace BelraVex
{
    // Log destinations
    public enum LoggerFile
    {
        /// <summary>
        /// The only destination, and the default for every method.
        /// </summary>
        LF_DEFAULT = 0,
    }

    // Client log: every message goes to the engine's log with its destination
    public class UELogMan
    {
        public static void LogMsg(string msg, LoggerFile file = LoggerFile.LF_DEFAULT)
        {
            Debug.Log("[" + file + "] " + msg);
        }

        public static void LogWarning(string msg, LoggerFile file = LoggerFile.LF_DEFAULT)
        {
            Debug.LogWarning("[" + file + "] " + msg);
        }

        public static void LogError(string msg, LoggerFile file = LoggerFile.LF_DEFAULT)
        {
            Debug.LogError("[" + file + "] " + msg);
        }

        public static void LogException(Exception e, LoggerFile file = LoggerFile.LF_DEFAULT)
        {
            // Concatenation uses the exception's ToString, which carries its type, message and
            // stack trace.
            Debug.LogError("[" + file + "] " + e);
        }
    }
}
