using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Plays the game from its start, as the play program does, in a fresh copy of the game's and
    /// the stand-ins' assemblies, so that no state is left from another test. Lines starting with
    /// '!' are the test's own calls to the stand-ins; the rest go to the console device.
    /// </summary>
    public class Session
    {
        public readonly string Dir = Directory.CreateTempSubdirectory("game-test").FullName;
        public string Output { get; private set; } = "";

        public string Save(string file) => File.ReadAllText(Path.Combine(Dir, file));

        /// <summary>Edits a save file as a tester would: each pair is a field and its new JSON value.</summary>
        public void Edit(string file, params (string field, string json)[] changes)
        {
            string path = Path.Combine(Dir, file);
            string text = File.ReadAllText(path);
            foreach (var (field, json) in changes)
                text = System.Text.RegularExpressions.Regex.Replace(text, "\"" + field + "\"\\s*:\\s*(\"[^\"]*\"|[^,\\n}]+)", "\"" + field + "\" : " + json);
            File.WriteAllText(path, text);
        }

        public string Play(string commands, string lang = "en_US.UTF-8")
        {
            var alc = new Isolation();
            try
            {
                var driver = alc.LoadFromAssemblyPath(typeof(Session).Assembly.Location).GetType(typeof(Driver).FullName);
                Output = (string)driver.GetMethod(nameof(Driver.Run)).Invoke(null, new object[] { Dir, lang, commands });
                return Output;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            finally
            {
                alc.Unload();
            }
        }

        class Isolation : AssemblyLoadContext
        {
            public Isolation() : base(isCollectible: true) { }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                bool ours = name.Name == "Game" || name.Name == "Stubs" || name.Name == "LitJson" || name.Name == "Game.Tests";
                return ours && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }

    /// <summary>Runs inside the isolated copy.</summary>
    public static class Driver
    {
        public static string Run(string dir, string lang, string commands)
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
            Environment.SetEnvironmentVariable("LANG", lang);
            var output = new StringWriter();
            UnityEngine.ConsoleDevice.Start("S0_InitScene", typeof(S0_InitScene).Assembly, output);
            foreach (string line in commands.Split('\n'))
            {
                switch (line.Trim())
                {
                    case "!pay": Store.StoreService.PayNextPurchase(); break;
                    case "!nofill": AdNetwork.Ads.NoFill = true; break;
                    case "!fill": AdNetwork.Ads.NoFill = false; break;
                    case "!cancel-ad": AdNetwork.Ads.CancelNext = true; break;
                    default:
                        if (!UnityEngine.ConsoleDevice.Play(line)) goto end;
                        break;
                }
            }
        end:
            UnityEngine.ConsoleDevice.Quit();
            if (UnityEngine.Engine.ExceptionCount > 0) output.WriteLine("[exceptions] " + UnityEngine.Engine.ExceptionCount);
            return output.ToString();
        }
    }
}
