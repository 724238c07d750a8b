/*
 * Tests the shooting range map end to end: each test scripts input and waits through Game.Run,
 * then reads scene objects and Globals fields. The static Map class holds the shared scripts:
 * waiting out the launch, skipping an intermission, aiming the right stick, pulling a trigger, and
 * moving enemies into player 1's line of fire so a straight shot hits. Each test builds its own
 * Game in a using block and often changes GameAssets or Globals values before running. Later steps
 * depend on state that earlier Run calls in the same test left behind, such as a reloaded clip or
 * a skipped intermission.
 */
using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using Xunit;

namespace PowerlessHeroes.Tests
{
    /// <summary>map_shootingRange with the example's settings: the launch lasts about 5.5 s, the first intermission 20 s.</summary>
    public static class Map
    {
        /// <summary>
        /// Landed waits past the launch of about 5.5 s. SkipIntermission presses Back on controller
        /// 1 only, which ends the intermission only in a one-player game, since the wave test needs
        /// every player's Back.
        /// </summary>
        public const string Landed = "wait 6", SkipIntermission = "press Back 1";

        /// <summary>Aims controller 1's right stick from the player towards a point (RVertical is up-negative).</summary>
        public static string[] AimAt(Vector3 from, Vector3 to)
        {
            // The stick gets x and the negated z of the unit direction: aiming from the origin to
            // (0,0,10) gives 0 and -1. Any height difference between the points is part of the
            // normalisation and shortens both values.
            Vector3 d = (to - from).normalized;
            // The "R" format writes the float so that it parses back to the same value. The 0.2 s
            // wait lets the player turn before a shot.
            return new[] { $"axis RHorizontal 1 {d.x:R}", $"axis RVertical 1 {-d.z:R}", "wait 0.2" };
        }

        /// <summary>
        /// One press and one release of the trigger, each lasting 0.05 s. The default axis is
        /// controller 1's right trigger.
        /// </summary>
        public static string[] Pull(string trigger = "Right Trigger 1") => new[] { $"axis {trigger} 1", "wait 0.05", $"axis {trigger} 0", "wait 0.05" };

        /// <summary>Shoots every enemy on the map (set the pistol to kill in one shot), bringing each in front of player 1 first.</summary>
        public static void ShootAllEnemies(Game game)
        {
            // The enemy list is taken once, before the loop, so enemies that spawn while it runs
            // are left for the next call (FinishWave makes repeated calls).
            foreach (var enemy in Game.FindAll<script_enemy>())
            {
                // Read on every pass so each enemy is placed relative to where player 1 stands
                // now.
                Vector3 from = Game.Find<Globals>().player[0].transform.position;
                // Aims straight along +z, and the next line puts the enemy 3 units ahead and 0.25
                // up, in the line of fire.
                game.Run(AimAt(from, from + Vector3.forward));
                enemy.transform.position = from + new Vector3(0, 0.25f, 3);
                game.Run(Pull());
                // Gives the bullet time to reach the enemy before the next enemy is moved in.
                game.Run("wait 0.2");
            }
        }

        /// <summary>Shoots the wave's enemies as they come until the wave ends (stopping on that frame).</summary>
        public static void FinishWave(Game game)
        {
            var globals = Game.Find<Globals>();
            // At most 10 rounds of shooting, each followed by up to 60 frames of 16 ms waiting for
            // new enemies. Both loops stop as soon as intermission becomes true, so the caller
            // resumes on the frame the wave ends.
            for (int i = 0; i < 10 && !globals.intermission; i++)
            {
                ShootAllEnemies(game);
                for (int frame = 0; frame < 60 && !globals.intermission; frame++) game.Run("wait 0.016");
            }
            // Fails the test if ten rounds did not end the wave.
            Assert.True(globals.intermission);
        }
    }

    public class LaunchTests
    {
        [Fact]
        public void TheLaunchHidesTheHudShowsThePlanetThenTheShipCrashesAndTheStoreIsHandedToThePlayers()
        {
            // The launch reads this planet info, written before the scene starts. The rotation is
            // the identity quaternion.
            using var game = new Game("map_shootingRange", g => g.WriteData("launchSequence_planetInfo", "{\"planetID\":1,\"planetRotation\":{\"x\":0,\"y\":0,\"z\":0,\"w\":1}}"));
            game.Run("wait 0.1");
            // At 0.1 s into the launch the HUD canvas and the main camera are off.
            Assert.False(GameObject.Find("HUD").GetComponent<Canvas>().enabled);
            Assert.False(GameObject.Find("Camera").GetComponent<Camera>().enabled);
            // The planet's material name matches the planetID written above.
            Assert.Equal("planet 1", GameObject.Find("Planet").GetComponent<MeshRenderer>().material.name);

            // At about 4.1 s the HUD is back on, while the ship is still falling.
            game.Run("wait 4");
            Assert.True(GameObject.Find("HUD").GetComponent<Canvas>().enabled);
            Assert.False(GameObject.Find("Player Sprite").GetComponent<SpriteRenderer>().enabled); // hidden while the ship falls

            // At about 5.6 s the ship has crashed: the store ship clone sits at the origin next to
            // an explosion, and the player controller holds that same store object.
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
            // Holding the stick fully right for 1 s moves player 1 about 5 units, so walking
            // covers close to 5 units a second.
            game.Run(Map.Landed, "axis Horizontal 1 1", "wait 1");
            var player = Game.Find<script_playerController>();
            Assert.InRange(player.transform.position.x, 4.9f, 5.1f);
            Assert.True(Game.Find<Animator>().GetBool("Walking"));

            // Three more seconds at that speed would reach about x = 20, so ending between 14 and
            // 14.5 shows the wall holds the player.
            game.Run("wait 3");
            Assert.InRange(player.transform.position.x, 14f, 14.5f); // the wall's face is at 14.5
        }

        [Fact]
        public void TheTriggerShootsFromTheSpawnPointAndReloadsAnEmptyClipXReloadsAPartOne()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed);
            var globals = Game.Find<Globals>();
            // Player 1 lands with an empty clip in slot 0.
            Assert.Equal(0, globals.player_ammoInClip[0, 0]);

            game.Run(Map.Pull()); // an empty clip reloads first
            game.Run("wait 1.1");
            // The 1.1 s wait covers the reload, after which the clip holds 12.
            Assert.Equal(12, globals.player_ammoInClip[0, 0]);

            game.Run(Map.AimAt(Vector3.zero, new Vector3(0, 0, 10)));
            // The trigger is held for only 0.02 s, so one bullet is alive to inspect.
            game.Run("axis Right Trigger 1 1", "wait 0.02");
            var bullet = Game.Find<script_bullet>();
            Assert.Equal(11, globals.player_ammoInClip[0, 0]);
            Assert.True(bullet.transform.forward.z > 0.99f);
            // The bullet starts 0.5 to 1.5 units ahead of the player, at the gun's spawn point.
            Assert.InRange(bullet.transform.position.z, 0.5f, 1.5f);
            float z = bullet.transform.position.z;
            game.Run("axis Right Trigger 1 0", "wait 0.1");
            Assert.InRange(bullet.transform.position.z - z, bullet.bulletSpeed * 0.09f, bullet.bulletSpeed * 0.11f); // one step a frame
            // X with 11 in the clip reloads a partly used clip back to 12.
            game.Run("press X 1", "wait 1.1");
            Assert.Equal(12, globals.player_ammoInClip[0, 0]);

            globals.playerController[0].recieveWeapon(GameAssets.Weapons.First(w => w.name == "SMG"));
            int slot = globals.player_weaponInventorySelected[0];
            // The SMG's slot is given 10 rounds in its clip.
            globals.player_ammoInClip[0, slot] = 10;
            globals.player_ammo[0, 1] = 5; // less than a clip in the pool
            game.Run("press B 1", "axis Horizontal 1 1", "wait 1", "axis Horizontal 1 0", "press X 1", "wait 1.6"); // B closes the upgrade menu X opened at the store
            // The reload takes everything the pool has: 10 + 5 = 15 in the clip and 0 left in the
            // pool.
            Assert.Equal(15, globals.player_ammoInClip[0, slot]);
            Assert.Equal(0, globals.player_ammo[0, 1]);
        }

        [Fact]
        public void YSwitchesSlotDashPushesDpadDownDancesMarkerAndLaserShowInItsHerosColour()
        {
            using var game = new Game("map_shootingRange", players: 2);
            game.Run(Map.Landed);
            var globals = Game.Find<Globals>();
            var player = globals.player[0].GetComponent<script_playerController>();
            for (int i = 0; i < 2; i++)
            {
                // The laser sight object and its material's properties dictionary are both read
                // through Build.Get. Each player's emission colour is its own hero's colour times
                // 80.
                var laser = ((GameObject)Build.Get(globals.player[i].GetComponent<script_playerController>(), "laserSightObject")).GetComponent<Renderer>().material;
                Assert.Equal(GameAssets.Heroes[i].color * 80, ((System.Collections.Generic.Dictionary<string, object>)Build.Get(laser, "properties"))["_EmissionColor"]);
            }

            // Y moves to slot 1, which holds the first weapon asset. A second Y selects the Pea
            // Shooter again.
            game.Run("press Y 1", "wait 0.1");
            Assert.Equal(1, globals.player_weaponInventorySelected[0]);
            Assert.Same(GameAssets.Weapons[0], globals.player_weaponSelected[0]);
            game.Run("press Y 1", "wait 0.1");
            Assert.Equal("Pea Shooter", globals.player_weaponSelected[0].name);

            // Clicking the left stick while walking right starts a dash.
            game.Run("axis Horizontal 1 1", "wait 0.1", "down Left Stick 1", "wait 0.05", "up Left Stick 1", "axis Horizontal 1 0", "wait 0.5");
            Assert.True(player.transform.position.x > 1.5f); // 0.5 u walked, the rest is the dash

            // Holding the D-pad down for 0.3 s makes player 1 dance, so its sprite shows one of
            // its hero's dance frames.
            game.Run("axis Dpad Vertical 1 -1", "wait 0.3", "axis Dpad Vertical 1 0");
            Assert.Contains(player.playerSprite.GetComponent<SpriteRenderer>().sharedMaterial, GameAssets.Heroes[0].danceFrames);

            // Holding the right stick click shows the player marker, and holding the left trigger
            // shows the laser sight. Releasing both hides the marker.
            game.Run("down Right Stick 1", "axis Left Trigger 1 1", "wait 0.1");
            Assert.True(player.playerMarkerObject.activeSelf);
            Assert.True(((GameObject)Build.Get(player, "laserSightObject")).activeSelf);
            game.Run("up Right Stick 1", "axis Left Trigger 1 0", "wait 0.1");
            Assert.False(player.playerMarkerObject.activeSelf);
        }

        [Fact]
        public void AKeyboardPlayerWalksWithWasdAimsWithTheMouseAndShootsWithItsButton()
        {
            using var game = new Game("map_shootingRange");
            // Skips the intermission so the keyboard player is inside a wave, as the comment on
            // controllerID requires.
            game.Run(Map.Landed, Map.SkipIntermission, "wait 0.1");
            var player = Game.Find<script_playerController>();
            player.controllerID = 0; // in a wave: at an intermission a keyboard player goes to character select
            player.usingController = false;
            // Holding D for 1 s walks the same 5 units as the stick.
            game.Run("down D", "wait 1", "up D");
            Assert.InRange(player.transform.position.x, 4.9f, 5.1f);
            Debug.isDebugBuild = false; // LeftShift is also a debug key
            game.Run("down D", "wait 0.1", "press LeftShift", "up D", "wait 0.5");
            Assert.True(player.transform.position.x > 6.5f); // 0.5 u walked, the rest is the dash

            // The camera looks down at the player: the bottom of the screen is towards -z.
            game.Run("mouse 960 0", "wait 0.5");
            // With the mouse at the screen's bottom edge (x 960, y 0), the player turns to face
            // -z.
            Assert.True(player.playerObject.transform.forward.z < -0.9f);
            // The first click on the empty clip starts a reload, the 1.1 s wait lets it finish,
            // and the second click fires, leaving 11 in the clip.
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
            // Landed, skip and the 1 s wait put the test inside wave 1 with its first enemies
            // spawned.
            game.Run(Map.Landed, Map.SkipIntermission, "wait 1");
            var spawnAI = Game.Find<script_spawnAI>();
            // Only the shortfall is spawned: with 3 wanted and 1 alive, externalSpawnEnemy makes 2
            // melee enemies.
            int missing = count - Game.FindAll<script_enemy>().Length;
            if (missing > 0) spawnAI.externalSpawnEnemy(Enemies.Prefab[Enemies.Melee], missing);
            game.Run("wait 0.9"); // risen from the ground
            // Take(count) ignores any extra wave enemies, which stay where they are.
            var enemies = Game.FindAll<script_enemy>().Take(count).ToArray();
            // For three enemies this gives z = 4, 6 and 8, all on the player's +z line.
            for (int i = 0; i < enemies.Length; i++) enemies[i].transform.position = new Vector3(0, 0.25f, 4 + 2 * i);
            return enemies;
        }

        [Fact]
        public void AKillingShotTimesQuickModLeavesRemainsPushedAwayDropsCashAndAddsExperience()
        {
            using var game = new Game("map_shootingRange");
            // A cashChance of 100 is set so the two cash drops asserted below can be counted.
            GameAssets.Enemies[Enemies.Melee].cashChance = 100;
            Game.Find<Globals>().quickMod_pistolDamage = 2f; // 5 * 2 = a grunt's 10 health
            game.Run(Map.Pull()); game.Run("wait 1.1"); // reload the empty clip
            var enemy = LineUp(game, 1)[0];
            game.Run(Map.AimAt(Vector3.zero, Vector3.forward));
            // Enemies chase the player during the 0.2 s aim wait, so this one is put back at z =
            // 4.
            enemy.transform.position = new Vector3(0, 0.25f, 4);
            game.Run(Map.Pull());
            game.Run("wait 0.2");

            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(enemy == null);
            var remains = Game.Find<script_deathObject>();
            float z = remains.transform.position.z;
            game.Run("wait 0.3");
            // The remains keep moving along +z, away from the shooter.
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
            // With 5 damage a hit, the first two enemies drop from 10 to 5 and the third keeps 10,
            // so the bullet passed through exactly two.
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
            // Fires along +x at the wall. After 0.65 s a bouncing bullet still exists and heads
            // back along -x, while a Pea Shooter bullet is gone.
            game.Run(Map.AimAt(Vector3.zero, Vector3.right));
            game.Run("axis Right Trigger 1 1", "wait 0.02", "axis Right Trigger 1 0");
            var bullet = Game.Find<script_bullet>();
            game.Run("wait 0.65");
            Assert.Equal(bounces, bullet != null);
            if (bounces) Assert.True(bullet.transform.forward.x < -0.9f);
        }
    }
}

namespace PowerlessHeroes.Tests
{
    public class WaveTests
    {
        [Fact]
        public void TheIntermissionCountsDownAndEndsWhenEveryPlayerPressesBack()
        {
            using var game = new Game("map_shootingRange", players: 2);
            // The counter shows whole seconds from the first intermission's 20: 14 after Landed's
            // 6 s wait, then 12 two seconds later.
            Assert.Contains("Wave Counter: Intermission: 14 | Up Next: 1", game.Run(Map.Landed, "show"));
            Assert.Contains("Wave Counter: Intermission: 12", game.Run("wait 2", "show"));
            // With two players, one Back is not enough to end the intermission.
            game.Run("press Back 1", "wait 0.1");
            Assert.True(Game.Find<Globals>().intermission);
            game.Run("press Back 2", "wait 0.1");
            Assert.Contains("Wave Counter: Wave: 1", game.Run("show"));
            Assert.False(Game.Find<Globals>().intermission);
        }

        [Fact]
        public void EnemiesRiseAtTheSpawnPositionsChaseTheNearestPlayerAndHitInReach()
        {
            using var game = new Game("map_shootingRange");
            game.Run(Map.Landed, Map.SkipIntermission, "wait 0.1");
            var spawns = Game.Find<script_spawnAI>().spawnPositions.Select(t => t.position).ToArray();
            var enemies = Game.FindAll<script_enemy>();
            Assert.NotEmpty(enemies);
            // Each enemy rises within 4 units of some spawn position.
            Assert.All(enemies, e => Assert.True(spawns.Min(s => Vector3.Distance(s, e.transform.position)) < 4f));
            Assert.Equal("roundMusic", Playing());

            float before = Vector3.Distance(enemies[0].transform.position, Vector3.zero);
            game.Run("wait 2");
            // After 2 s the first enemy is more than 2 units closer to player 1 at the origin.
            Assert.True(Vector3.Distance(enemies[0].transform.position, Vector3.zero) < before - 2f);

            // At 10 s into the wave the enemies have reached and hit player 1, which also clears
            // flawlessRound.
            game.Run("wait 8");
            var globals = Game.Find<Globals>();
            Assert.True(globals.player_health[0] < 100f);
            Assert.False(globals.flawlessRound);
        }

        /// <summary>
        /// Names the one music field whose AudioSource is playing. Single throws if none or several
        /// are playing.
        /// </summary>
        static string Playing() => Game.Find<script_musicControl>() is var m
            ? new[] { "roundMusic", "storeMusic", "roundEndMusic", "bossMusic" }.Single(f => ((AudioSource)Build.Get(m, f)).isPlaying) : null;

        [Fact]
        public void AFlawlessWaveEndsWhenAllAreSpawnedAndDeadAndPaysDouble()
        {
            using var game = new Game("map_shootingRange");
            // With no cash drops, WaveReward counts only what the wave end pays.
            GameAssets.Enemies[Enemies.Melee].cashChance = 0;
            var globals = Game.Find<Globals>();
            globals.quickMod_pistolDamage = 2f;
            // Reloads the empty clip during the launch, before landing.
            game.Run(Map.Pull()); game.Run("wait 1.1");
            game.Run(Map.Landed, Map.SkipIntermission, "wait 1");
            Map.FinishWave(game);
            Assert.Equal("roundEndMusic", Playing());
            // 2 * 140 / 7 is 40 in integer arithmetic, double the 20 the test with a death gets.
            Assert.Equal(2 * 140 / 7, WaveReward(game));
            Assert.Contains("Flawless Victory: Flawless Victory!", game.Run("show"));
        }

        /// <summary>The cash the wave end queued: counted on the frame it arrives (queued plus already dropped).</summary>
        static int WaveReward(Game game)
        {
            var globals = Game.Find<Globals>();
            // Polls the cashQueueBalance field through Build.Get for up to 60 frames of 16 ms,
            // until it becomes non-zero.
            for (int frame = 0; frame < 60 && (int)Build.Get(globals, "cashQueueBalance") == 0; frame++) game.Run("wait 0.016");
            // Cash objects already on the ground are added to the queued balance so the total
            // reward is counted.
            return (int)Build.Get(globals, "cashQueueBalance") + Game.FindAll<script_cashMoney>().Length;
        }

        [Fact]
        public void APlayerKilledInAWaveComesBackWhenItEndsWithTheSingleReward()
        {
            using var game = new Game("map_shootingRange", players: 2);
            GameAssets.Enemies[Enemies.Melee].cashChance = 0;
            // A damage of 100 lets one hit kill a player at 100 health.
            GameAssets.Enemies[Enemies.Melee].damage = 100f;
            var globals = Game.Find<Globals>();
            globals.quickMod_pistolDamage = 2f;
            game.Run(Map.Pull()); game.Run("wait 1.1");
            // Both players press Back, which ends the intermission.
            game.Run(Map.Landed, "press Back 1", "press Back 2", "wait 1");

            var second = globals.player[1];
            GameAssets.Round.playerUsingController[1] = false; // a keyboard player
            second.transform.position = new Vector3(5, 0, 0);
            // The first enemy is placed 0.8 units from the second player, close enough to hit.
            Game.FindAll<script_enemy>()[0].transform.position = new Vector3(5, 0.25f, 0.8f);
            game.Run("wait 1.5");
            // The player's object is destroyed and playerAlive is cleared within 1.5 s.
            Assert.True(second == null);
            Assert.False(globals.playerAlive[1]);
            Map.FinishWave(game);
            // At the wave's end player 2 returns at 100 health with a new object, and it keeps the
            // keyboard setting from GameAssets.Round.
            Assert.True(globals.playerAlive[1]);
            Assert.Equal(100f, globals.player_health[1]);
            Assert.NotNull(globals.player[1]);
            Assert.False(globals.playerController[1].usingController);
            // 140 / 7 is 20: the single reward, because a player died.
            Assert.Equal(140 / 7, WaveReward(game));
            Assert.DoesNotContain("Flawless Victory", game.Run("show"));
        }
    }
}

namespace PowerlessHeroes.Tests
{
    public class CashTests
    {
        [Fact]
        public void DroppedCashHomesInOnThePlayersAndPaysEveryoneWithThePickupSound()
        {
            using var game = new Game("map_shootingRange", players: 2);
            game.Run(Map.Landed);
            // Created directly at (4, 0, 4) rather than dropped by an enemy.
            var cash = Object.Instantiate(Prefabs.Cash, new Vector3(4, 0, 4), Quaternion.identity).GetComponent<script_cashMoney>();
            game.Run("wait 0.1");
            float value = cash.value;
            // After 0.1 s the cash has a value between 5 and 10.
            Assert.InRange(value, 5, 10);
            game.Run("wait 3");
            Assert.True(cash == null);
            var globals = Game.Find<Globals>();
            // Each player is credited the whole value, not a share.
            Assert.Equal(new[] { value, value }, globals.player_cash.Take(2));
            Assert.True(GameObject.Find("Cash Pickup").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void DpadUpThrowsTenCashThatTheNearestPlayerPicksUp()
        {
            using var game = new Game("map_shootingRange", players: 2);
            // Return sets player 1's cash to 99,999, as the HUD test shows.
            game.Run(Map.Landed, "press Return", "wait 0.1");
            var globals = Game.Find<Globals>();
            game.Run("axis Dpad Vertical 1 1", "wait 0.05", "axis Dpad Vertical 1 0");
            // 99999 - 10 = 99989, so D-pad up threw 10.
            Assert.Equal(99989f, globals.player_cash[0]);
            var cash = Game.Find<script_cashMoney>();
            Assert.True(cash.playerTraded);
            Assert.Equal(10f, cash.value);

            // Player 1 moves away to x = -8, and half a second later player 2 is put 0.5 units
            // from the cash, so player 2 is the nearest.
            globals.player[0].transform.position = new Vector3(-8, 0, 0);
            game.Run("wait 0.5");
            globals.player[1].transform.position = cash.transform.position + new Vector3(0.5f, 0, 0);
            game.Run("wait 2");
            Assert.True(cash == null);
            // Only player 2 gains: 99999 + 10 = 100009. Dropped cash, by contrast, pays both
            // players.
            Assert.Equal(new[] { 99989f, 100009f }, globals.player_cash.Take(2));
        }
    }

    public class HudTests
    {
        [Fact]
        public void ThePlayerHudFollowsItsPlayerAndTheHudsOfAbsentPlayersAreRemoved()
        {
            using var game = new Game("map_shootingRange");
            string shown = game.Run(Map.Landed, "show");
            Assert.Contains("Player 1 Cash: $0.00", shown);
            Assert.Contains("Player 1 Weapon: Pea Shooter : 0 / INF", shown);
            // With one player, the Player 2 HUD object has been removed.
            Assert.Null(GameObject.Find("Player 2"));

            // Return sets the cash and Y switches to the empty slot 1.
            shown = game.Run("press Return", "press Y 1", "wait 0.1", "show");
            Assert.Contains("Player 1 Cash: $99,999.00", shown);
            Assert.Contains("Player 1 Weapon: Slot Empty", shown);
            Game.Find<Globals>().player_health[0] = 40f;
            game.Run("wait 0.1");
            var hud = Game.Find<script_playerHud>();
            // 40 health shows as a 0.4 bar, the fraction of 100.
            Assert.Equal(0.4f, hud.healthBar.value, 3);
            Assert.Same(GameAssets.Heroes[0].headshot, hud.headshot.sprite);
            // The selected weapon sprite follows slot 1.
            Assert.Same(hud.selectedWeaponSprites[1], hud.selectedWeapon.sprite);
        }
    }

    public class CameraTests
    {
        [Fact]
        public void TheCameraFollowsThePlayersMidpointZoomsOutToFitThemAndShakesFromExplosions()
        {
            using var game = new Game("map_shootingRange", players: 2);
            // By 5.6 s the ship has crashed and its explosion has set the camera shake above 0.5.
            game.Run("wait 5.6");
            Assert.NotNull(GameObject.Find("Explosion(Clone)")); // the crash
            Assert.True(Game.Find<Globals>().camera_cameraShake > 0.5f);

            var camera = Game.Find<script_camera>();
            // Player 2 walks right for 2 s, then 3 s let the camera settle.
            game.Run("axis Horizontal 2 1", "wait 2", "axis Horizontal 2 0", "wait 3");
            // The camera parent sits at the players' midpoint, checked near x = 5.
            Assert.InRange(camera.cameraParent.transform.position.x, 4.5f, 5.5f);
            Assert.True(camera.distanceFromPlayer > 15f);
            // The camera parent's height follows distanceFromPlayer to within 1 unit.
            Assert.InRange(camera.cameraParent.transform.position.y, camera.distanceFromPlayer - 1, camera.distanceFromPlayer + 1);
        }
    }
}
