// Runs the example start (Example.dll) as a process in a temporary directory and keeps what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class Play
    {
        /// <summary> Prefs of a player past the tutorial, sound on. </summary>
        public const string Passed = "IsTutorialPassed=1 IsNotFirstEnter=1 IsSoundOn=1";

        /// <summary> Out of bounds, then the wait before the game-over menus. </summary>
        public const string Out = "event OutOfBounds; wait 1.3";

        static readonly string dll = Find();
        static readonly string root = Directory.CreateTempSubdirectory("golf").FullName;

        static Play()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(root, true);
        }

        public string Dir { get; } = Directory.CreateDirectory(Path.Combine(root, Guid.NewGuid().ToString("N"))).FullName;
        public string Output { get; private set; }

        /// <summary> A new game: prefs "Key=Value ..." saved first, commands split by ';', output kept. </summary>
        public static Play Run(string prefs, string commands, string args = "")
        {
            Play play = new Play();
            if (prefs != "")
            {
                var values = prefs.Split(' ').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
                File.WriteAllText(Path.Combine(play.Dir, "PlayerPrefs.json"), JsonSerializer.Serialize(values));
            }
            return play.Again(commands, args);
        }

        /// <summary> Starts the program again in the same directory, so the saved prefs are read back; no error may be printed. </summary>
        public Play Again(string commands, string args = "")
        {
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                WorkingDirectory = Dir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.ArgumentList.Add(dll);
            foreach (string arg in args.Split(' ', StringSplitOptions.RemoveEmptyEntries)) start.ArgumentList.Add(arg);
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(string.Join("\n", commands.Split(';').Select(c => c.Trim())) + "\nquit\n");
                process.StandardInput.Close();
                Output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000), "the example did not end");
                Assert.Equal("", error.Result);
                Assert.Equal(0, process.ExitCode);
            }
            Assert.DoesNotContain("EXCEPTION", Output);
            Assert.DoesNotContain("ERROR", Output);
            Assert.DoesNotContain("unknown command", Output);
            return this;
        }

        /// <summary> What each `screen` printed, in order. </summary>
        public string[] Screens
        {
            get { return ("\n" + Output).Split("\n> ").Where(s => s.StartsWith("screen\n")).Select(s => s + "\n").ToArray(); }
        }

        /// <summary> A number as the example prints it. </summary>
        public static float Num(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary> The theme rows of a screen: "normal ACTIVE, desert SELECT, winter 40, ...". </summary>
        public static string Rows(string screen)
        {
            return string.Join(", ", Regex.Matches(screen, @"(\w+)\n *ThemeName: \1\n *Btn\w+\n *Text: (\S+)")
                                          .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
        }

        /// <summary> A saved value, or null when it was never saved. </summary>
        public string Pref(string key)
        {
            string path = Path.Combine(Dir, "PlayerPrefs.json");
            var prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                                          : new Dictionary<string, string>();
            string value;
            return prefs.TryGetValue(key, out value) ? value : null;
        }

        /// <summary> The example's build: the copy next to the tests, else example/bin/CONFIG/net10.0. </summary>
        static string Find()
        {
            string here = AppContext.BaseDirectory;
            string config = new DirectoryInfo(here).Parent.Name;
            foreach (string dir in new[] { here, Path.Combine(here, "..", "..", "..", "..", "example", "bin", config, "net10.0") })
            {
                string path = Path.GetFullPath(Path.Combine(dir, "Example.dll"));
                if (File.Exists(path) && File.Exists(Path.Combine(dir, "Example.runtimeconfig.json"))
                    && Directory.Exists(Path.Combine(dir, "Resources")))
                    return path;
            }
            throw new FileNotFoundException("Example.dll not found from " + here);
        }
    }
}
