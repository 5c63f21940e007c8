using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part (the build list, the scenes), loads scene 0, then runs the
/// commands typed on standard input until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output != null)
            {
                Console.WriteLine(output);
            }
        }
        Debug.Flush();
    }
}
