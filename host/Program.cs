// The editor's start: builds the editor's scene, runs the player loop and reads the user's typed input (see Commands.Help).
using System;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        EditorScene.Build();
        Player.Frames(Commands.SettleFrames);
        Console.WriteLine(Commands.Help);
        Console.Write(Commands.Run("show"));
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            try { Console.Write(Commands.Run(line)); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
            catch (InvalidOperationException e) { Console.WriteLine(e.Message); }
            catch (Exception e) { Debug.LogException(e); }
        }
        return 0;
    }
}
