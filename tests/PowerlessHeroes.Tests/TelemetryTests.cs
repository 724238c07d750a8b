using System;
using System.IO;
using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using Xunit;

namespace PowerlessHeroes.Tests
{
    public class TelemetryTests
    {
        /// <summary>Runs frames until the condition holds (posts are answered on another thread), at most seconds long.</summary>
        static void WaitFor(Game game, Func<bool> condition, float seconds = 3)
        {
            for (int frame = 0; frame < seconds * 60 && !condition(); frame++) { game.Run("wait 0.016"); System.Threading.Thread.Sleep(10); }
            Assert.True(condition());
        }

        [Fact]
        public void TheGameStartPostsTheMapNameAndSavesTheSessionId()
        {
            using var game = new Game("map_shootingRange", g => g.WriteData("map_name.txt", "Toxic Outpost"), telemetry: true);
            WaitFor(game, () => game.ReadData("session_id.txt") == "{\"id\":1}");
            Assert.Equal(("/open_game_session", "{\"map\":\"Toxic Outpost\"}"), game.Telemetry.Received.Single());
        }

        [Fact]
        public void WhenEveryPlayerDiesInAWaveItIsGameOverThePostsAreSentTheHeroesGainExperienceAndCharacterSelectLoads()
        {
            using var game = new Game("map_shootingRange", players: 2, telemetry: true);
            var globals = Game.Find<Globals>();
            globals.quickMod_pistolDamage = 2f;
            game.AwaitSession();
            game.Run(Map.Pull()); game.Run("wait 1.1");
            game.Run(Map.Landed, "press Back 1", "press Back 2", "wait 1");
            game.Run(Map.AimAt(Vector3.zero, Vector3.forward));
            Game.Find<script_enemy>().transform.position = new Vector3(0, 0.25f, 3);
            game.Run(Map.Pull());
            game.Run("wait 0.2");

            globals.player_health[0] = globals.player_health[1] = 0f;
            game.Run("wait 0.05");
            Assert.Contains("Game Over: Game Over", game.Run("show"));
            Assert.True(globals.audio_gameOver.isPlaying);

            WaitFor(game, () => game.Scene == "menu_characterSelect", 6);
            WaitFor(game, () => game.Telemetry.Received.Count == 3);
            Assert.Equal(("/submit_purchases", "{\"weapons\":[]}"), game.Telemetry.Received[1]);
            Assert.Equal(("/close_game_session", "{\"id\":1}"), game.Telemetry.Received[2]);
            Assert.StartsWith("{\"heroExperience\":[10,10,0,", game.ReadData("gameSave_heroRank.json"));
        }

        [Fact]
        public void APostToAServerThatIsNotThereLogsItsErrorAndPlayGoesOnToGameOverAndCharacterSelect()
        {
            using var game = new Game("map_mapSelect");
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                game.Run("load map_shootingRange");
                WaitFor(game, () => log.ToString().Contains("Cannot connect to destination host"));
            }
            finally { Console.SetOut(console); }
            game.Run(Map.Landed, "axis Horizontal 1 1", "wait 0.5");
            Assert.True(Game.Find<script_playerController>().transform.position.x > 2f);
            Assert.Equal("{\"id\":0}", game.ReadData("session_id.txt"));
            game.Run(Map.SkipIntermission, "wait 0.1");
            Game.Find<Globals>().player_health[0] = 0f;
            WaitFor(game, () => game.Scene == "menu_characterSelect", 6);
        }
    }
}
