using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using Xunit;

namespace PowerlessHeroes.Tests
{
    public class BossTests
    {
        /// <summary>Lands and starts wave 15 (as a loaded match at wave 14 does, Globals.LoadCurrentWave).</summary>
        static Game BossWave(int players = 1)
        {
            var game = new Game("map_shootingRange", players: players);
            game.Run(Map.Landed);
            Game.Find<script_spawnAI>().currentWave = 14;
            game.Run("press Back 1", "press Back 2", "wait 0.1");
            return game;
        }

        static bool Playing(string track) => ((AudioSource)Build.Get(Game.Find<script_musicControl>(), track)).isPlaying;

        [Fact]
        public void WaveFifteenPlaysTheIntroThenTheBossComesWithItsMusicAndHealthbar()
        {
            using var game = BossWave();
            var intro = Game.Find<script_bossIntro>();
            Assert.True(intro.GetComponent<AudioSource>().isPlaying);
            Assert.False(GameObject.Find("Camera").GetComponent<Camera>().enabled);
            Assert.False(GameObject.Find("HUD").GetComponent<Canvas>().enabled);
            Assert.Null(GameObject.Find("Global Volume"));
            Assert.True(Game.Find<Globals>().hidePlayer);
            Assert.Contains("Boss Intro Title: General Gunk", game.Run("show"));

            // 3.1 s outlasts the intro, so from here the boss is in play.
            game.Run("wait 3.1");
            // This uses == as Unity objects do. A destroyed object is still a reference, which
            // Assert.Null would not count as null.
            Assert.True(intro == null);
            var boss = Game.FindAll<script_enemy>().Single(e => e.enemyType.behavior == 10);
            Assert.True(GameObject.Find("Camera").GetComponent<Camera>().enabled);
            Assert.False(Game.Find<Globals>().hidePlayer);
            Assert.True(Playing("bossMusic"));
            Assert.Contains("Boss Name: General Gunk", game.Run("show"));
            Assert.DoesNotContain("Wave Counter", game.Run("show"));
        }

        [Fact]
        public void TheBossRunsItsPhasesByHealthShootsThrowsSideItemsAndTheHealthbarFollows()
        {
            using var game = BossWave();
            game.Run("wait 3.1");
            var boss = Game.FindAll<script_enemy>().Single(e => e.enemyType.behavior == 10);
            var bar = Game.Find<script_hud_bossHealthbar>();
            bool shot = false;
            // 270 steps of 0.016 s is about 4.3 s. A bullet seen on any step counts, since it may
            // be gone by the last one.
            for (int frame = 0; frame < 270; frame++) { game.Run("wait 0.016"); shot |= Game.FindAll<script_bullet>().Any(b => b.idOfPlayerWhoShotMe == 5); }
            Assert.True(shot); // single shots at the player
            Assert.Equal(1f, ((UnityEngine.UI.Slider)Build.Get(bar, "healthBar")).value);

            // Max health here is 300, so three phases of 100 each. 110 lost puts the boss in phase
            // index 1, and the bar at 190/300 ≈ 0.633.
            boss.health = 190f; // past the first third
            game.Run("wait 0.1");
            Assert.Equal(1, Build.Get(boss, "boss_currentPhase"));
            // The last argument is the number of decimal places compared.
            Assert.Equal(190f / 300f, ((UnityEngine.UI.Slider)Build.Get(bar, "healthBar")).value, 3);
            game.Run("wait 3.1"); // the phase's pause
            Assert.Equal(GameAssets.Enemies[10].bossPhases[1].healthbar_color, ((UnityEngine.UI.Image)Build.Get(bar, "healthBarBackground")).color);
            // This is counted after the pause, so a larger count later comes from the phase's
            // calls.
            int enemies = Game.FindAll<script_enemy>().Length;
            game.Run("wait 4.5");
            Assert.True(Game.FindAll<script_enemy>().Length > enemies); // called in by the enemy spawner

            boss.health = 90f; // the last phase throws grenades
            bool grenade = false;
            for (int frame = 0; frame < 600 && !grenade; frame++)
            {
                // Health is refilled every step so the player lives through up to 600 steps, about
                // 9.6 s, while waiting for a grenade.
                Game.Find<Globals>().player_health[0] = 100f; // the player outlasts the fight
                game.Run("wait 0.016");
                grenade = GameObject.Find("Grenade Indicator(Clone)") != null;
            }
            Assert.True(grenade);
        }

        [Fact]
        public void WhenAllDieWithTriesLeftTheOverlaySlowsTimeAndTheFightRestartsFromWave14ElseItIsGameOver()
        {
            using var game = BossWave();
            game.Run("wait 3.1");
            var globals = Game.Find<Globals>();
            globals.player_health[0] = 0f;
            game.Run("wait 0.2");
            Assert.Equal(1, globals.boss_remainingAttempts);
            Assert.NotNull(Game.Find<script_hud_overlay>());
            Assert.Equal(0.05f, Time.timeScale);
            Assert.Equal(14, Game.Find<script_spawnAI>().currentWave);
            Assert.True(globals.intermission);
            game.Run("wait 2");
            Assert.Null(Game.Find<script_hud_overlay>());
            Assert.Equal(1f, Time.timeScale);

            // With no tries left, the next wipe ends in Game Over.
            globals.boss_remainingAttempts = 0;
            game.Run("press Back 1", "wait 3.2");
            globals.player_health[0] = 0f;
            game.Run("wait 0.1");
            Assert.Contains("Game Over: Game Over", game.Run("show"));
        }

        [Fact]
        public void KillingTheBossPlaysTheOutroAndItsEndClosesTheFight()
        {
            using var game = BossWave();
            GameAssets.Enemies[10].health = 299f; // not a multiple of its three phases
            game.Run("wait 3.1");
            var boss = Game.FindAll<script_enemy>().Single(e => e.enemyType.behavior == 10);
            // This waits up to 300 steps, about 4.8 s, for the boss to rise before its health is
            // set.
            for (int frame = 0; frame < 300 && !(bool)Build.Get(boss, "risenFromGround"); frame++) game.Run("wait 0.016");
            // 299 / 3 ≈ 99.67 a phase, so 297 lost is 2.98 phases, which stays index 2.
            boss.health = 2f; // 297 lost is still the last phase
            game.Run("wait 0.1");
            Assert.Equal(2, Build.Get(boss, "boss_currentPhase"));
            boss.health = 0f;
            game.Run("wait 0.1");
            Assert.NotNull(Game.Find<script_bossIntro>()); // the outro
            Assert.False(Playing("bossMusic"));
            Assert.Null(GameObject.Find("Boss Healthbar"));
            game.Run("wait 3.1");
            Assert.Null(Game.Find<script_bossIntro>());
            Assert.True(Game.Find<Globals>().intermission);
            Assert.True(Playing("roundEndMusic"));
        }
    }
}
