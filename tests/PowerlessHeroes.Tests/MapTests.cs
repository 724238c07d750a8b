using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using Xunit;

namespace PowerlessHeroes.Tests
{
    /// <summary>map_shootingRange with the example's settings: the launch lasts about 5.5 s, the first intermission 20 s.</summary>
    public static class Map
    {
        public const string Landed = "wait 6", SkipIntermission = "press Back 1";

        /// <summary>Aims controller 1's right stick from the player towards a point (RVertical is up-negative).</summary>
        public static string[] AimAt(Vector3 from, Vector3 to)
        {
            Vector3 d = (to - from).normalized;
            return new[] { $"axis RHorizontal 1 {d.x:R}", $"axis RVertical 1 {-d.z:R}", "wait 0.2" };
        }

        public static string[] Pull(string trigger = "Right Trigger 1") => new[] { $"axis {trigger} 1", "wait 0.05", $"axis {trigger} 0", "wait 0.05" };
    }

    public class LaunchTests
    {
        [Fact]
        public void TheLaunchHidesTheHudShowsThePlanetThenTheShipCrashesAndTheStoreIsHandedToThePlayers()
        {
            using var game = new Game("map_shootingRange", g => g.WriteData("launchSequence_planetInfo", "{\"planetID\":1,\"planetRotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1}}"));
            game.Run("wait 0.1");
            Assert.False(GameObject.Find("HUD").GetComponent<Canvas>().enabled);
            Assert.False(GameObject.Find("Camera").GetComponent<Camera>().enabled);
            Assert.Equal("planet 1", GameObject.Find("Planet").GetComponent<MeshRenderer>().material.name);

            game.Run("wait 4");
            Assert.True(GameObject.Find("HUD").GetComponent<Canvas>().enabled);
            Assert.False(GameObject.Find("Player Sprite").GetComponent<SpriteRenderer>().enabled); // hidden while the ship falls

            game.Run("wait 1.5");
            var store = GameObject.Find("Store Ship(Clone)");
            Assert.Equal(Vector3.zero, store.transform.position);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.Same(store, Game.Find<script_playerController>().storeReference);
            Assert.True(GameObject.Find("Player Sprite").GetComponent<SpriteRenderer>().enabled);
        }
    }

    public class PlayerTests
    {
        [Fact]
        public void TheLeftStickMovesAndAWallStops()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed, "axis Horizontal 1 1", "wait 1");
            var player = Game.Find<script_playerController>();
            Assert.InRange(player.transform.position.x, 4.9f, 5.1f);
            Assert.True(Game.Find<Animator>().GetBool("Walking"));

            game.Run("wait 3");
            Assert.InRange(player.transform.position.x, 14f, 14.5f); // the wall's face is at 14.5
        }

        [Fact]
        public void TheTriggerShootsFromTheSpawnPointAndReloadsAnEmptyClipXReloadsAPartOne()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed);
            var globals = Game.Find<Globals>();
            Assert.Equal(0, globals.player_ammoInClip[0, 0]);

            game.Run(Map.Pull()); // an empty clip reloads first
            game.Run("wait 1.1");
            Assert.Equal(12, globals.player_ammoInClip[0, 0]);

            game.Run(Map.AimAt(Vector3.zero, new Vector3(0, 0, 10)));
            game.Run("axis Right Trigger 1 1", "wait 0.02");
            var bullet = Game.Find<script_bullet>();
            Assert.Equal(11, globals.player_ammoInClip[0, 0]);
            Assert.True(bullet.transform.forward.z > 0.99f);
            Assert.InRange(bullet.transform.position.z, 0.5f, 1.5f);
            game.Run("axis Right Trigger 1 0", "wait 0.1", "press X 1", "wait 1.1");
            Assert.Equal(12, globals.player_ammoInClip[0, 0]);
        }

        [Fact]
        public void YSwitchesSlotDashPushesDpadDownDancesMarkerAndLaserShow()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed);
            var globals = Game.Find<Globals>();
            var player = Game.Find<script_playerController>();

            game.Run("press Y 1", "wait 0.1");
            Assert.Equal(1, globals.player_weaponInventorySelected[0]);
            Assert.Same(GameAssets.Weapons[0], globals.player_weaponSelected[0]);
            game.Run("press Y 1", "wait 0.1");
            Assert.Equal("Pea Shooter", globals.player_weaponSelected[0].name);

            game.Run("axis Horizontal 1 1", "wait 0.1", "down Left Stick 1", "wait 0.05", "up Left Stick 1", "axis Horizontal 1 0", "wait 0.5");
            Assert.True(player.transform.position.x > 1.5f); // 0.5 u walked, the rest is the dash

            game.Run("axis Dpad Vertical 1 -1", "wait 0.3", "axis Dpad Vertical 1 0");
            Assert.Contains(player.playerSprite.GetComponent<SpriteRenderer>().material, GameAssets.Heroes[0].danceFrames);

            game.Run("down Right Stick 1", "axis Left Trigger 1 1", "wait 0.1");
            Assert.True(player.playerMarkerObject.activeSelf);
            Assert.True(((GameObject)Build.Get(player, "laserSightObject")).activeSelf);
            game.Run("up Right Stick 1", "axis Left Trigger 1 0", "wait 0.1");
            Assert.False(player.playerMarkerObject.activeSelf);
        }

        [Fact]
        public void AKeyboardPlayerWalksWithWasdAimsWithTheMouseAndShootsWithItsButton()
        {
            using var game = new Game("map_mapSelect");
            GameAssets.Round.playerControllerID[0] = 0;
            GameAssets.Round.playerUsingController[0] = false;
            game.Run("load map_shootingRange", Map.Landed, "down D", "wait 1", "up D");
            var player = Game.Find<script_playerController>();
            Assert.InRange(player.transform.position.x, 4.9f, 5.1f);

            // The camera looks down at the player: the bottom of the screen is towards -z.
            game.Run("mouse 960 0", "wait 0.5");
            Assert.True(player.playerObject.transform.forward.z < -0.9f);
            game.Run("press mouse 0", "wait 1.1", "press mouse 0", "wait 0.02");
            Assert.Equal(11, Game.Find<Globals>().player_ammoInClip[0, 0]);
            Assert.True(Game.Find<script_bullet>().transform.forward.z < -0.9f);
        }
    }
}

namespace PowerlessHeroes.Tests
{
    public class ShootingEnemyTests
    {
        /// <summary>Lands, starts wave 1 and lines its enemies (and extra ones) up in front of the player, 2 units apart.</summary>
        static script_enemy[] LineUp(Game game, int count)
        {
            game.Run(Map.Landed, Map.SkipIntermission, "wait 1");
            var spawnAI = Game.Find<script_spawnAI>();
            int missing = count - Game.FindAll<script_enemy>().Length;
            if (missing > 0) spawnAI.externalSpawnEnemy(Enemies.Prefab[Enemies.Melee], missing);
            game.Run("wait 0.9"); // risen from the ground
            var enemies = Game.FindAll<script_enemy>().Take(count).ToArray();
            for (int i = 0; i < enemies.Length; i++) enemies[i].transform.position = new Vector3(0, 0.25f, 4 + 2 * i);
            return enemies;
        }

        [Fact]
        public void AKillingShotTimesQuickModLeavesRemainsPushedAwayDropsCashAndAddsExperience()
        {
            using var game = new Game("map_shootingRange");
            GameAssets.Enemies[Enemies.Melee].cashChance = 100;
            Game.Find<Globals>().quickMod_pistolDamage = 2f; // 5 * 2 = a grunt's 10 health
            game.Run(Map.Pull()); game.Run("wait 1.1"); // reload the empty clip
            var enemy = LineUp(game, 1)[0];
            game.Run(Map.AimAt(Vector3.zero, Vector3.forward));
            enemy.transform.position = new Vector3(0, 0.25f, 4);
            game.Run(Map.Pull());
            game.Run("wait 0.2");

            Assert.True(enemy == null);
            var remains = Game.Find<script_deathObject>();
            float z = remains.transform.position.z;
            game.Run("wait 0.3");
            Assert.True(remains.transform.position.z > z);
            Assert.Equal(2, Game.FindAll<script_cashMoney>().Length);
            Assert.Equal(10, Game.Find<Globals>().leveling_experiencePool);
        }

        [Fact]
        public void ABulletGoesThroughAsManyEnemiesAsItsWeaponHits()
        {
            using var game = new Game("map_shootingRange");
            Game.Find<Globals>().quickMod_pistolDamage = 0.2f; // the Marksman's 25 becomes 5
            var player = Game.Find<script_playerController>();
            game.Run(Map.Landed);
            player.recieveWeapon(GameAssets.Weapons.First(w => w.name == "Marksman"));
            var enemies = LineUp(game, 3);
            game.Run(Map.AimAt(Vector3.zero, Vector3.forward));
            for (int i = 0; i < 3; i++) enemies[i].transform.position = new Vector3(0, 0.25f, 4 + 2 * i);
            game.Run(Map.Pull());
            game.Run("wait 0.3");
            Assert.Equal(new[] { 5f, 5f, 10f }, enemies.Select(e => e.health));
        }

        [Theory]
        [InlineData("Bouncer", true)]
        [InlineData("Pea Shooter", false)]
        public void ABulletBouncesOffAWallAsOftenAsItsWeaponRicochets(string weapon, bool bounces)
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed);
            Game.Find<script_playerController>().recieveWeapon(GameAssets.Weapons.First(w => w.name == weapon));
            game.Run(Map.AimAt(Vector3.zero, Vector3.right));
            game.Run("axis Right Trigger 1 1", "wait 0.02", "axis Right Trigger 1 0");
            var bullet = Game.Find<script_bullet>();
            game.Run("wait 0.65");
            Assert.Equal(bounces, bullet != null);
            if (bounces) Assert.True(bullet.transform.forward.x < -0.9f);
        }
    }
}
