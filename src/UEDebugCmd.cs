/*
 * Keeps a table of debug console commands keyed by name and runs a typed line against it. Execute
 * splits the line on blanks, looks up the first word, and hands the remaining words to the
 * command's handler. The table is filled in the constructor, and the shared object is created on
 * the first read of instance. The trans command moves the host player within the current instance,
 * standing it on the ground height at the given x and z.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debug console's commands: a name, a description and what it does with its arguments.
/// </summary>
public class UEDebugCmd
{
    public delegate void ConsoleCmdHandler(string[] args);

    private static UEDebugCmd s_Instance = null;

    private Dictionary<string, ConsoleCommand> mCommands = new Dictionary<string, ConsoleCommand>();

    public static UEDebugCmd instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new UEDebugCmd();
            }
            return s_Instance;
        }
    }

    public UEDebugCmd()
    {
        AddCommand(new ConsoleCommand("help", "lists the commands", OnCmdHelp));
        AddCommand(new ConsoleCommand("trans", "trans instance x z: puts the host there in the current instance", OnCmdTrans));
    }

    private void AddCommand(ConsoleCommand cmd)
    {
        // Indexing by name means a second command with the same name replaces the first.
        mCommands[cmd.cmdName] = cmd;
    }

    public ConsoleCommand GetConsoleCmdInfo(string name)
    {
        ConsoleCommand cmd = null;
        // Leaves cmd null when the name is unknown, so callers check for null. Lookups are
        // case-sensitive, since the dictionary uses the default string comparer.
        mCommands.TryGetValue(name, out cmd);
        return cmd;
    }

    // runs a typed line: the command's name, then its arguments, split by blanks
    public bool Execute(string line)
    {
        // For example, " trans  3 10 20 " gives ["trans", "3", "10", "20"], because
        // RemoveEmptyEntries drops the runs of blanks.
        string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return false;
        }
        ConsoleCommand cmd = GetConsoleCmdInfo(parts[0]);
        if (cmd == null || cmd.handler == null)
        {
            BelraVex.UELogMan.LogWarning("unknown command: " + parts[0], BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }
        // A line holding only the name gives an empty args array, never null.
        string[] args = new string[parts.Length - 1];
        Array.Copy(parts, 1, args, 0, args.Length);
        cmd.handler(args);
        return true;
    }

    private void OnCmdHelp(string[] args)
    {
        // Lists the commands in the dictionary's enumeration order.
        foreach (ConsoleCommand cmd in mCommands.Values)
        {
            BelraVex.UELogMan.LogMsg(cmd.cmdName + ": " + cmd.description, BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    private void OnCmdTrans(string[] args)
    {
        int inst, x, z;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEWorld world = UEGlobal.GetCurWorld();
        // All three numbers must parse and the first must equal the current world's InstanceID;
        // otherwise the command does nothing and prints nothing.
        if (args.Length < 3 || !int.TryParse(args[0], out inst) || !int.TryParse(args[1], out x) || !int.TryParse(args[2], out z)
            || host == null || world == null || world.InstanceID != inst)
        {
            return;
        }
        Vector3 pos = new Vector3(x, 0f, z);
        // The typed coordinates carry no height, so y is taken from the ground under x and z.
        pos.y = world.GetGroundHeight(pos);
        host.SetPos(pos);
    }
}
