using System;
using System.IO;
using UnityEngine;

namespace Example
{
    // The start: loads the prefs, runs the game from scene 0 on typed lines, saves the prefs.
    public static class Program
    {
        public static void Main(string[] args)
        {
            Run(args.Length > 0 ? args[0] : "playerprefs.txt", Console.In, Console.Out);
        }

        public static void Run(string prefsPath, TextReader input, TextWriter output)
        {
            Host.Reset();
            if (File.Exists(prefsPath))
            {
                PlayerPrefs.Load(prefsPath);
            }
            Shell shell = new Shell();
            string line;
            while (!shell.ended && (line = input.ReadLine()) != null)
            {
                output.Write(shell.Run(line));
            }
            PlayerPrefs.Save(prefsPath);
        }
    }
}
