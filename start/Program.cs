// The program's start: see README.md.
using System;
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
            // Each option takes the following argument as its value, and ++i skips that value. An
            // option given last with no value, or any other argument, ends with the usage message
            // and exit code 2.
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

            // Without --data, the data folder is found by walking up from the program's base
            // directory. Settle runs frames until the first screen holds still.
            StartScene scene = StartScene.Build(dataDirectory ?? StartScene.FindDataDirectory());
            scene.Settle();

            if (sceneName != null)
            {
                // Only scenes registered in StartScene.Build can load; an unknown name exits with
                // 1.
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
                // GetBattery gives null for an unknown name, checked before anyone logs in.
                if (battery == null)
                {
                    Console.Error.WriteLine($"No battery named {batteryName} in {scene.DataDirectory}");
                    return 1;
                }

                // As the menu's dry run: a user is logged in for the logs (the menu's own Admin
                // user, which the list leaves out), then the battery runs.
                PlayerData.LogIn("Admin");
                // The returned task is not awaited; Settle pumps the frames the run needs.
                scene.RunBattery(batteryName);
                scene.Settle();
            }

            // Reads commands from standard input until quit or end of input, then exits with 0.
            scene.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
