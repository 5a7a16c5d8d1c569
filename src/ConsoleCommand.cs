/*
 * Holds one debug console command: a name and description, plus either a handler delegate or a
 * numeric id with an argument count.
 */
using UnityEngine;

public class ConsoleCommand
{
        public string cmdName;
        public string description;
        public int idCmd;
        public int argNum;
        public UEDebugCmd.ConsoleCmdHandler handler;

        /// <summary>
        /// Handler form: idCmd and argNum keep their default value of 0.
        /// </summary>
        public ConsoleCommand( string cmd, string desc, UEDebugCmd.ConsoleCmdHandler hand ){
                cmdName = cmd;
                description = desc;
                handler = hand;
        }

        /// <summary>
        /// Id form: handler is left null.
        /// </summary>
        public ConsoleCommand( string cmd, string desc, int id, int argnum ){
                cmdName = cmd;
                description = desc;
                idCmd = id;
                argNum = argnum;
        }
}
