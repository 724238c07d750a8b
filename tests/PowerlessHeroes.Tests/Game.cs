// A game started the way the example starts it, on a fresh copy of the data files; tests send it the
// example's own input commands. The engine stand-in is static, so tests run one at a time.
using System;
using System.IO;
using PowerlessHeroes.Example;
using PowerlessHeroes.Telemetry;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PowerlessHeroes.Tests
{
    public sealed class Game : IDisposable
    {
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "powerless-heroes-" + Guid.NewGuid().ToString("N"));

        /// <summary>Starts at that scene with that many controller players; setUp may change the data files first.</summary>
        public Game(string scene, Action<Game> setUp = null, int players = 1, int seed = 1, bool telemetry = false)
        {
            // without the stand-in, posts go to a loopback port where nothing listens (the discard port)
            Scenes.TelemetryAddress = telemetry ? (Telemetry = new TelemetryServer()).Address : "http://127.0.0.1:9";
            Directory.CreateDirectory(DataPath);
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets")))
                File.Copy(file, Path.Combine(DataPath, Path.GetFileName(file)));
            setUp?.Invoke(this);
            UnityEngine.Random.InitState(seed);
            Host.Start(scene, DataPath, players);
        }

        /// <summary>Runs input commands as the example reads them; returns what they printed.</summary>
        public string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (string command in commands) Host.Run(command, output);
            return output.ToString();
        }

        /// <summary>The telemetry stand-in, when the game was started with one (as the example always is).</summary>
        public readonly TelemetryServer Telemetry;

        public string Scene => SceneManager.GetActiveScene().name;
        /// <summary>Frames run faster than real time here: lets the telemetry stand-in answer the game start (session_id.txt, shipped as id 0) first.</summary>
        public void AwaitSession()
        {
            for (int i = 0; i < 500 && ReadData("session_id.txt") == "{\"id\":0}"; i++) { Run("wait 0.016"); System.Threading.Thread.Sleep(10); }
        }

        public string ReadData(string file) => File.ReadAllText(Path.Combine(DataPath, file));
        public void WriteData(string file, string content) => File.WriteAllText(Path.Combine(DataPath, file), content);
        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
        public static T[] FindAll<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

        public void Dispose()
        {
            UnityEngine.Engine.Reset();
            Telemetry?.Dispose();
            Scenes.TelemetryAddress = null;
            Directory.Delete(DataPath, true);
        }
    }
}
