/*
 * Appends timestamped lines to game.log, opening the writer on first use and keeping it open until
 * Exit closes it; a later write then reopens it.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the game's log (Global.HandleLog) in a file under the persistent data path.
/// </summary>
public class Debuger
{
    private static StreamWriter writer;

    public static void WriteLog(LogType type, string log)
    {
        try
        {
            if (writer == null)
            {
                writer = new StreamWriter(Path.Combine(Application.persistentDataPath, "game.log"), true);
                // With AutoFlush, each line goes straight to the file instead of waiting in a
                // buffer.
                writer.AutoFlush = true;
            }
            writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + type + "] " + log);
        }
        catch (Exception)
        {
            // Any I/O failure drops the writer, so the next call tries to open the file again.
            writer = null;
        }
    }

    public static void Exit()
    {
        if (writer != null)
        {
            writer.Close();
            writer = null;
        }
    }
}
