// The program's start: see README.md.
using System;
using System.Globalization;
using RALNOFEN.Users;
using Serialization;
using Stimuli;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDirectory = null;
            string batteryName = null;
            string sceneName = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) dataDirectory = args[++i];
                else if (args[i] == "--battery" && i + 1 < args.Length) batteryName = args[++i];
                else if (args[i] == "--scene" && i + 1 < args.Length) sceneName = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Start [--data DIR] [--battery NAME] [--scene NAME]");
                    return 2;
                }
            }

            StartScene scene = StartScene.Build(dataDirectory ?? StartScene.FindDataDirectory());
            scene.Settle();

            if (sceneName != null)
            {
                if (!UnityEngine.SceneManagement.SceneManager.Builders.ContainsKey(sceneName))
                {
                    Console.Error.WriteLine($"No scene named {sceneName}");
                    return 1;
                }
                UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
                scene.Settle();
            }

            if (batteryName != null)
            {
                BatteryInfo battery = BatterySerialization.GetBattery(batteryName);
                if (battery == null)
                {
                    Console.Error.WriteLine($"No battery named {batteryName} in {scene.DataDirectory}");
                    return 1;
                }

                // As the menu's dry run: a user is logged in for the logs (the menu's own Admin
                // user, which the list leaves out), then the battery runs.
                PlayerData.LogIn("Admin");
                scene.RunBattery(batteryName);
                scene.Settle();
            }

            Console.WriteLine(scene.Screen());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string argument = space < 0 ? "" : line.Substring(space + 1).Trim();

                switch (command)
                {
                    case "quit":
                        return 0;
                    case "show":
                        break;
                    case "click":
                        if (!scene.Click(argument)) Console.WriteLine($"! nothing active named {argument}");
                        scene.Settle();
                        break;
                    case "key":
                        if (Enum.TryParse(argument, true, out KeyCode key))
                        {
                            scene.Key(key);
                            scene.Settle();
                        }
                        else Console.WriteLine($"! unknown key {argument}");
                        break;
                    case "type":
                        if (!scene.Type(argument)) Console.WriteLine("! no input field on screen");
                        scene.Settle();
                        break;
                    case "wait":
                        if (double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                        {
                            Engine.RunFor(seconds);
                        }
                        else Console.WriteLine($"! not a number of seconds: {argument}");
                        break;
                    default:
                        Console.WriteLine($"! unknown command {command} (click PATH, key KEYCODE, type TEXT, wait SECONDS, show, quit)");
                        continue;
                }
                Console.WriteLine("---");
                Console.WriteLine(scene.Screen());
            }
            return 0;
        }
    }
}
