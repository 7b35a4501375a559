// The start: does the Unity player's part. It loads the scene named by the first argument and the
// saved preferences, then runs frames while reading typed commands, the touch screen's stand-in.
using System;
using UnityEngine;

public static class Program
{
    public const string PrefsFile = "prefs.txt";

    public static int Main(string[] args)
    {
        PlayerPrefs.Load(PrefsFile);
        var host = new Host(Console.Out);
        host.Start(args.Length > 0 ? args[0] : "Main Menu");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            host.Run(line);
        }
        PlayerPrefs.Save(PrefsFile);
        return 0;
    }
}
