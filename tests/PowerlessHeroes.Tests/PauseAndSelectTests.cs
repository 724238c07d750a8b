using System.IO;
using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace PowerlessHeroes.Tests
{
    public class PauseTests
    {
        /// <summary>
        /// depthOfFieldValue is private and is read through reflection.
        /// </summary>
        static DepthOfField Blur() => (DepthOfField)Build.Get(Game.Find<script_pauseBlur>(), "depthOfFieldValue");

        [Fact]
        public void StartPausesTheMenuMovesBetweenResumeAndExitAndMenuBResumes()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed);
            game.Run("press Start 1", "wait 2");
            var globals = Game.Find<Globals>();
            Assert.True(globals.world_gamePaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("Resume: Resume", game.Run("show"));
            // While paused the depth of field's focal length is 300.
            Assert.Equal(300f, Blur().focalLength.value);

            var menu = Game.Find<script_pauseMenu>();
            var buttons = (UnityEngine.UI.Image[])Build.Get(menu, "buttons");
            // One step down moves the selection from 0 to 1, and that button takes the "button
            // selected" sprite.
            game.Run("axis Menu Vertical 1", "wait 0.1", "axis Menu Vertical 0", "wait 0.1");
            Assert.Equal(1, Build.Get(menu, "selectedSpot"));
            Assert.Equal("button selected", buttons[1].sprite.name);

            // Menu B resumes whichever button is selected.
            game.Run("press Menu B", "wait 3");
            Assert.False(globals.world_gamePaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("Resume: Resume", game.Run("show"));
        }

        [Fact]
        public void ExitSavesTheMatchAndFadesToCharacterSelect()
        {
            using var game = new Game("map_shootingRange", telemetry: true);
            game.AwaitSession();
            game.Run(Map.Landed, "press Return", "press Start 1", "wait 1", "axis Menu Vertical 1", "wait 0.1", "axis Menu Vertical 0", "press Menu A", "wait 0.1");
            string save = game.ReadData("lastGame_gameInfo");
            // The arrays start with player 1: 99999 cash and 100 health.
            Assert.Contains("\"player_cash\":[99999,", save);
            Assert.Contains("\"player_health\":[100,", save);
            Assert.Contains("\"currentWave\":0", save);
            Assert.DoesNotContain("instanceID", save); // a later run has other instance ids
            game.Run("wait 2");
            Assert.Equal("menu_characterSelect", game.Scene);
        }
    }

    public class CharacterSelectTests
    {
        [Fact]
        public void AJoinsUpChangesTheHeroBumpersChangeTheMapAndWhenAllAreReadyTheMatchStarts()
        {
            using var game = new Game("menu_characterSelect");
            game.Run("wait 0.1", "press A 1", "press A 2", "wait 0.1");
            string shown = game.Run("show");
            // A joined player's prompt goes away, while the open slot 3 still asks to join.
            Assert.DoesNotContain("Press A 1", shown);
            Assert.Contains("Press A 3: Press A to join", shown);

            game.Run("axis Vertical 1 1", "wait 0.1", "axis Vertical 1 0", "wait 0.1");
            Assert.Equal("Bipod", Game.FindAll<script_playerSelect_character>().Single(c => c.playerID == 1).heroSelected.name);

            var background = Game.Find<script_characterSelect_mapObject>();
            // Player 2's bumper changes the map too; slideOut holds during the change and clears
            // within 1 s.
            game.Run("press Right Bumper 2", "wait 0.05");
            Assert.True(background.slideOut);
            Assert.Contains("Map Name: Toxic Outpost", game.Run("show"));
            game.Run("wait 1");
            Assert.False(background.slideOut);

            game.Run("press A 1", "wait 0.1");
            Assert.Contains("Ready 1: Ready!", game.Run("show"));
            Assert.Equal("menu_characterSelect", game.Scene);
            game.Run("press A 2", "wait 0.1");
            Assert.Equal("map_toxicOutpost", game.Scene);
            Assert.Equal(2, GameAssets.Round.playerCount);
            Assert.Equal("Bipod", GameAssets.Round.playerHero[0].name);
            // Starting the match writes the map name and the select info.
            Assert.Equal("Toxic Outpost", game.ReadData("map_name.txt"));
            Assert.Contains("\"mapSelected\":\"map_toxicOutpost\"", game.ReadData("lastGame_playerSelectInfo"));
        }

        [Fact]
        public void BackLoadsTheLastMatchWhereGlobalsRestoresItsCashWeaponsAndWave()
        {
            using var game = new Game("menu_characterSelect", telemetry: true);
            // One player joining and readying starts the match on the shooting range.
            game.Run("wait 0.1", "press A 1", "wait 0.1", "press A 1", "wait 0.1");
            Assert.Equal("map_shootingRange", game.Scene);
            game.AwaitSession();
            game.Run(Map.Landed, "press Return", "wait 0.05");
            var globals = Game.Find<Globals>();
            globals.playerController[0].recieveWeapon(GameAssets.Weapons.First(w => w.name == "Revolver"));
            // The weapon and the wave are changed so the exit's save holds values that differ from
            // the start.
            Game.Find<script_spawnAI>().currentWave = 4;
            game.Run("press Start 1", "wait 1", "axis Menu Vertical 1", "wait 0.1", "axis Menu Vertical 0", "press Menu A", "wait 2");
            Assert.Equal("menu_characterSelect", game.Scene);

            // Back in character select loads the saved match, and gameLoaded marks it.
            game.Run("wait 0.1", "press Back 1", "wait 0.5");
            Assert.Equal("map_shootingRange", game.Scene);
            Assert.True(GameAssets.Round.gameLoaded);
            globals = Game.Find<Globals>();
            Assert.Equal(99999f, globals.player_cash[0]);
            // The inventory is indexed by player, then slot.
            Assert.Equal("Revolver", globals.player_weaponInventory[0, 0].name);
            Assert.Equal(4, Game.Find<script_spawnAI>().currentWave);
        }
    }
}
