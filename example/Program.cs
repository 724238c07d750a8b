// The example: starts the game at a scene (default: build index 0; a second argument: how many controller
// players the shared RoundGlobalType holds) and reads input commands from stdin,
// one a line, until its end. See README.md for the commands. The telemetry stand-in runs on a loopback port
// for as long as the program does, and the scenes point script_apiHandler at it.
using System;
using System.IO;

namespace PowerlessHeroes.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using var telemetry = new Telemetry.TelemetryServer();
            Scenes.TelemetryAddress = telemetry.Address;
            Host.Start(args.Length > 0 ? args[0] : null, Path.Combine(AppContext.BaseDirectory, "Assets"), args.Length > 1 ? int.Parse(args[1]) : 1);
            string line;
            while ((line = Console.ReadLine()) != null) Host.Run(line, Console.Out);
        }
    }
}
