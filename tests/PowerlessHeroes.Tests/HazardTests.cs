using System.Linq;
using PowerlessHeroes.Example;
using UnityEngine;
using Xunit;

namespace PowerlessHeroes.Tests
{
    /// <summary>A wave running with its own enemies cleared away, so each test brings the ones it needs.</summary>
    public sealed class Arena : System.IDisposable
    {
        public readonly Game Game;
        public readonly Globals Globals;

        public Arena(string map = "map_shootingRange", int players = 1)
        {
            Game = new Game(map, players: players);
            Globals = Game.Find<Globals>();
            Game.Run(Map.Pull()); Game.Run("wait 1.1"); // a full clip
            Game.Run(Map.Landed, "press Back 1", "press Back 2", "wait 0.1");
            foreach (var e in Game.FindAll<script_enemy>()) { e.skipDeathObject = true; e.health = 0; }
            Game.Run("wait 0.05");
        }

        /// <summary>Spawns one enemy of that kind through "Spawn AI" and puts it there once it has started.</summary>
        public script_enemy Spawn(GameObject prefab, Vector3 at)
        {
            var before = Game.FindAll<script_enemy>();
            Game.Find<script_spawnAI>().externalSpawnEnemy(prefab, 1);
            Game.Run("wait 0.02");
            var enemy = Game.FindAll<script_enemy>().Except(before).Single();
            enemy.transform.position = at;
            return enemy;
        }

        public script_enemy Spawn(int behavior, Vector3 at) => Spawn(Enemies.Prefab[behavior], at);

        public void Give(string weapon) => Globals.playerController[0].recieveWeapon(GameAssets.Weapons.First(w => w.name == weapon));

        /// <summary>Aims player 1 straight up the map and fires one shot.</summary>
        public void ShootUp()
        {
            Game.Run(Map.AimAt(Vector3.zero, Vector3.forward));
            Game.Run("axis Right Trigger 1 1", "wait 0.02", "axis Right Trigger 1 0", "wait 0.02");
        }

        public void Dispose() => Game.Dispose();
    }

    public class EnemyKindTests
    {
        [Fact]
        public void ABlasterWalksUpFlashesExplodesHurtingPlayersInReachAndThrowsAnotherBlaster()
        {
            using var arena = new Arena();
            var blaster = arena.Spawn(Enemies.Blaster, new Vector3(0, 0.25f, 3));
            var other = arena.Spawn(Enemies.Blaster, new Vector3(3, 0.25f, 4.5f));
            arena.Game.Run("wait 1.6");
            Assert.True((bool)Build.Get(blaster, "blasterTriggered"));
            var sprite = blaster.spriteRenderer.GetComponentInChildren<SpriteRenderer>();
            bool flashed = false;
            for (int i = 0; i < 30 && blaster != null; i++) { arena.Game.Run("wait 0.016"); flashed |= blaster != null && sprite.sharedMaterial == GameAssets.Enemies[Enemies.Blaster].hitSpriteMat; }
            Assert.True(flashed);
            arena.Game.Run("wait 0.1");
            Assert.True(blaster == null);
            Assert.Equal(80f, arena.Globals.player_health[0]);
            Assert.True(other == null || (bool)Build.Get(other, "blasterHitByBlaster"));
        }

        [Fact]
        public void ADumdumHitsOnceAndDies()
        {
            using var arena = new Arena();
            var dumdum = arena.Spawn(Enemies.Dumdum, new Vector3(0, 0.25f, 0.8f));
            arena.Game.Run("wait 1");
            Assert.True(dumdum == null);
            Assert.Equal(85f, arena.Globals.player_health[0]);

            dumdum = arena.Spawn(Enemies.Dumdum, new Vector3(0, 0.25f, 5));
            arena.Game.Run("wait 1");
            int experience = arena.Globals.leveling_experiencePool;
            dumdum.transform.position = arena.Globals.player[0].transform.position + new Vector3(0, 0, 0.8f);
            dumdum.health = 0; // killed after its update, in reach of the player
            arena.Game.Run("wait 0.05");
            Assert.True(dumdum == null);
            Assert.Equal(experience + GameAssets.Enemies[Enemies.Dumdum].experience, arena.Globals.leveling_experiencePool);
            Assert.Equal(85f, arena.Globals.player_health[0]);
        }

        [Fact]
        public void AChargerChargesOnSightAndIsStunnedAgainstAWallWithSpinningStars()
        {
            using var arena = new Arena();
            var charger = arena.Spawn(Enemies.Charger, new Vector3(0, 0.25f, 4));
            arena.Game.Run("wait 2.9"); // risen, then its charge cools down
            Assert.Equal("chargerCharge", Build.Get(charger, "chargerState"));
            arena.Game.Run("wait 1.6");
            Assert.Equal("chargerStun", Build.Get(charger, "chargerState"));
            Assert.True(charger.transform.position.z < -13f);
            Assert.True(charger.stunnedObject.activeSelf);
            Assert.True(arena.Globals.player_health[0] < 100f); // it ran through the player
        }

        [Fact]
        public void AGunnerAimsAndShootsBulletsThatHurtThePlayer()
        {
            using var arena = new Arena();
            var gunner = arena.Spawn(Enemies.Gunner, new Vector3(0, 0.25f, 5));
            arena.Game.Run("wait 0.9");
            Assert.Equal("gunnerAim", Build.Get(gunner, "gunnerState"));
            arena.Game.Run("wait 1.5");
            Assert.Equal(90f, arena.Globals.player_health[0]);
        }
    }

    public class WeaponEffectTests
    {
        [Fact]
        public void AShotgunFiresSeveralBulletsAtOnce()
        {
            using var arena = new Arena();
            arena.Give("Pump Action");
            arena.ShootUp();
            Assert.Equal(6, Game.FindAll<script_bullet>().Length);
        }

        [Fact]
        public void AnExplosiveBulletExplodesAndTheBlastHurtsTheEnemiesAround()
        {
            using var arena = new Arena();
            arena.Give("Rocket Launcher");
            arena.Game.Run("wait 0.85");
            var hit = arena.Spawn(Enemies.Dumdum, new Vector3(0, 0.25f, 4));
            var beside = arena.Spawn(Enemies.Dumdum, new Vector3(1.2f, 0.25f, 4.5f));
            arena.ShootUp();
            while (Game.Find<script_explosionDamageEnemy>() == null) arena.Game.Run("wait 0.016");
            var late = Object.Instantiate(Enemies.Prefab[Enemies.Dumdum], Game.Find<script_explosionDamageEnemy>().transform.position, Quaternion.identity).GetComponent<script_enemy>();
            arena.Game.Run("wait 0.1");
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.True(hit == null || hit.health <= 0);
            Assert.Equal(0f, beside.health); // 30 of the blast
            Assert.True(late == null || late.health <= 0); // spawned inside the blast: started before its trigger message
        }

        [Theory]
        [InlineData("Dragon Breath", "onFire")]
        [InlineData("Frost Scatter", "onIce")]
        [InlineData("Acid Sprayer", "onAcid")]
        public void ElementalBulletsLastOnTheEnemy(string weapon, string element)
        {
            using var arena = new Arena();
            arena.Give(weapon);
            arena.Game.Run("wait 0.85");
            var enemy = arena.Spawn(Enemies.Dumdum, new Vector3(0, 0.25f, 2.5f));
            enemy.health = 1000f;
            enemy.enemyType = Object.Instantiate(enemy.enemyType);
            enemy.enemyType.distanceBeforeAttack = 0f;
            arena.ShootUp();
            arena.Game.Run("wait 0.3");
            Assert.True((bool)typeof(script_enemy).GetField(element).GetValue(enemy));
            Assert.True(((UnityEngine.VFX.VisualEffect)Build.Get(enemy, "particle_" + element)).enabled);
            float health = enemy.health;
            arena.Game.Run("wait 1");
            if (element == "onFire") Assert.True(enemy.health < health); // burns
            if (element == "onIce") Assert.Equal(0.5f, enemy.percentSlowed_onIce);
            if (element == "onAcid") Assert.Equal(0.5f, enemy.percentWeakened_onAcid);
            arena.Game.Run("wait 3");
            Assert.False((bool)typeof(script_enemy).GetField(element).GetValue(enemy));
        }

        [Fact]
        public void ElectricShotsChainBetweenEnemiesWithFadingBolts()
        {
            using var arena = new Arena();
            arena.Give("Tesla Coil");
            arena.Game.Run("wait 0.85");
            var enemies = new[] { new Vector3(0, 0.25f, 3), new Vector3(2, 0.25f, 5), new Vector3(-2, 0.25f, 5) }.Select(p => arena.Spawn(Enemies.Dumdum, p)).ToArray();
            arena.ShootUp();
            Assert.All(enemies, e => Assert.Equal(26f, e.health));
            var bolts = Game.FindAll<script_electricBoltConnector>();
            Assert.Equal(2, bolts.Length);
            arena.Game.Run("wait 0.05");
            Assert.All(bolts, b => Assert.InRange(b.GetComponentInChildren<Renderer>().material.color.a, 0.01f, 0.99f));
            arena.Game.Run("wait 0.35");
            Assert.All(bolts, b => Assert.True(b == null));

            foreach (var wall in GameObject.FindGameObjectsWithTag("Wall")) wall.SetActive(false); // nothing ahead for the ray to hit
            int clip = arena.Globals.player_ammoInClip[0, arena.Globals.player_weaponInventorySelected[0]];
            arena.Game.Run("wait 0.3");
            foreach (var enemy in enemies) enemy.transform.position += new Vector3(0, 0, -10); // behind the player
            arena.ShootUp();
            Assert.Null(Game.Find<script_bullet>());
            Assert.Equal(clip, arena.Globals.player_ammoInClip[0, arena.Globals.player_weaponInventorySelected[0]]);
        }

        [Fact]
        public void ABoomerangTurnsBack()
        {
            using var arena = new Arena();
            arena.Give("Boomerang");
            arena.ShootUp();
            var bullet = Game.Find<script_bullet>();
            for (int frame = 0; frame < 200 && bullet != null && bullet.transform.forward.z > 0; frame++) arena.Game.Run("wait 0.016");
            Assert.True(bullet != null && bullet.transform.forward.z < -0.9f);
        }

        [Theory]
        [InlineData("Holy Water")]
        [InlineData("Makeover Ray")]
        [InlineData("Hair Clipper")]
        public void HolyMakeoverAndHaircutMarkTheEnemy(string weapon)
        {
            using var arena = new Arena();
            arena.Give(weapon);
            arena.Game.Run("wait 0.85");
            var enemy = arena.Spawn(Enemies.Dumdum, new Vector3(0, 0.25f, 3));
            enemy.holy = false;
            arena.ShootUp();
            arena.Game.Run("wait 0.2");
            if (weapon == "Holy Water") Assert.True(enemy.onFire && enemy.time_onFire > 900f);
            if (weapon == "Makeover Ray") Assert.True(enemy.hasMakeover && ((GameObject)Build.Get(enemy, "sprite_makeoverLips")).activeSelf);
            if (weapon == "Hair Clipper") Assert.True(enemy.hasHaircut && ((GameObject)Build.Get(enemy, "sprite_haircut")).activeSelf);
            if (weapon != "Holy Water") Assert.Equal(30f - 3f * 1.5f, enemy.health, 3);
        }

        [Fact]
        public void AnAirstrikeCallsInRocketsThatExplode()
        {
            using var arena = new Arena();
            arena.Give("Airstrike");
            arena.ShootUp();
            arena.Game.Run("wait 1.5");
            Assert.NotNull(Game.Find<script_bullet_airstrike>());
            arena.Game.Run("wait 1.5");
            Assert.True(Game.FindAll<script_explosion>().Length >= 3);
        }

        [Fact]
        public void ASpikeTrapOpensUnderAnEnemyAndAMineExplodesUnderOne()
        {
            using var arena = new Arena();
            arena.Give("Spike Trap");
            arena.ShootUp();
            var trap = Game.Find<script_bullet_spikeTrap>();
            var enemy = arena.Spawn(Enemies.Dumdum, trap.transform.position + new Vector3(0, 0.25f, 0));
            arena.Game.Run("wait 0.2");
            Assert.Equal("state_open", Build.Get(trap, "state"));
            Assert.Equal(20f, enemy.health);

            arena.Give("Mine Layer");
            arena.Game.Run(Map.AimAt(Vector3.zero, Vector3.right));
            arena.Game.Run("axis Right Trigger 1 1", "wait 0.02", "axis Right Trigger 1 0");
            var mine = Game.Find<script_mine>();
            arena.Spawn(Enemies.Dumdum, mine.transform.position + new Vector3(0, 0.25f, 0));
            arena.Game.Run("wait 0.1");
            Assert.True(mine == null);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        }
    }

    public class MapHazardTests
    {
        [Fact]
        public void RamrodsDropNearPlayersWarnFallCrackTheGroundHurtAndCanBeShot()
        {
            using var arena = new Arena("map_toxicOutpost");
            Object.Instantiate(Prefabs.RamrodSpawner);
            arena.Game.Run("wait 0.3");
            Assert.NotEmpty(Game.FindAll<script_ramrodWarning>());
            arena.Game.Run("wait 1.9");
            var ramrods = Game.FindAll<script_ramrod>();
            Assert.NotEmpty(ramrods);
            Assert.All(ramrods, r => Assert.True(r.hitGround));
            Assert.NotEmpty(Game.FindAll<script_groundCrack>());
            arena.Game.Run("wait 0.6");
            Assert.Empty(Game.FindAll<script_ramrodWarning>()); // their close animation ended

            var player = arena.Globals.player[0].transform.position;
            var ramrod = ramrods.OrderBy(r => Vector3.Distance(r.transform.position, player)).Last();
            arena.Globals.quickMod_pistolDamage = 10f; // one shot breaks it
            arena.Game.Run(Map.AimAt(player, ramrod.transform.position));
            arena.Game.Run("wait 0.5", "axis Right Trigger 1 1", "wait 0.02", "axis Right Trigger 1 0", "wait 0.5");
            Assert.True(ramrod == null);

            var landing = Object.Instantiate(Prefabs.RamrodSpawner.GetComponent<script_ramrodSpawner>().ramrodObject.GetComponent<script_ramrodWarning>().ramrodObject);
            landing.GetComponent<script_ramrod>().startingPosition = new Vector3(0.2f, 0, 0);
            arena.Game.Run("wait 0.6");
            Assert.True(arena.Globals.player_health[0] <= 80f);
        }

        [Fact]
        public void ARamrodHitsThePlayerItLandsOnAfterARespawnChangedTheirOrder()
        {
            using var arena = new Arena("map_toxicOutpost", players: 2);
            arena.Globals.player_health[0] = 0f;
            arena.Game.Run("wait 0.05");
            arena.Globals.spawnDeadPlayers(); // as an intermission does: player 1 is now found after player 2
            arena.Game.Run("wait 0.05");
            arena.Globals.player[1].transform.position = new Vector3(5, 0, 0);
            var landing = Object.Instantiate(Prefabs.RamrodSpawner.GetComponent<script_ramrodSpawner>().ramrodObject.GetComponent<script_ramrodWarning>().ramrodObject);
            landing.GetComponent<script_ramrod>().startingPosition = arena.Globals.player[0].transform.position;
            for (int i = 0; i < 120 && !landing.GetComponent<script_ramrod>().hitGround; i++) arena.Game.Run("wait 0.016");
            Assert.True(arena.Globals.playerController[0].hitTime > 0);
            Assert.Equal(0f, arena.Globals.playerController[1].hitTime);
        }

        [Fact]
        public void TheTrainWarnsThenCrossesKillingThePlayersAndEnemiesOnItsTrack()
        {
            using var arena = new Arena("map_toxicOutpost", players: 2);
            arena.Globals.player[1].transform.position = new Vector3(3, 0, 8);
            var enemy = arena.Spawn(Enemies.Dumdum, new Vector3(-3, 0.25f, 8));
            enemy.health = 1000f;
            arena.Game.Run("press T", "wait 1.5");
            Assert.NotNull(Game.Find<script_trainSpawner>());
            Assert.Null(Game.Find<script_train>());
            bool playerKilled = false;
            for (int frame = 0; frame < 180 && !playerKilled; frame++) { arena.Game.Run("wait 0.016"); playerKilled = !arena.Globals.playerAlive[1]; }
            Assert.True(playerKilled);
            arena.Game.Run("wait 0.5");
            Assert.True(enemy == null);
            Assert.True(arena.Globals.playerAlive[0]);
        }

        [Fact]
        public void TheBombDropsIsCarriedAndBreaksTheWallNearWhereItExplodes()
        {
            using var arena = new Arena("map_toxicOutpost");
            arena.Globals.quickMod_pistolDamage = 10f;
            Map.FinishWave(arena.Game); // wave 1 is a bomb wave here
            arena.Game.Run("wait 0.1");
            var bomb = Game.Find<script_bomb>();
            Vector3 drop = GameObject.Find("Bomb Drop Location").transform.position;
            Assert.Equal(drop.x, bomb.bombObject.transform.position.x, 3);

            var player = arena.Globals.player[0];
            player.transform.position = drop;
            arena.Game.Run("press A 1", "wait 0.05");
            Assert.True(arena.Globals.bombHeld);
            player.transform.position = drop + new Vector3(0, 0, 2);
            arena.Game.Run("wait 0.05", "press A 1", "wait 0.05");
            Assert.False(arena.Globals.bombHeld);
            player.transform.position = new Vector3(0, 0.25f, 0);

            var dropoff = Game.Find<script_bombDropoff>();
            arena.Game.Run("wait 30");
            Assert.True(bomb == null);
            Assert.True(dropoff.exploded);
            Assert.True(dropoff.collisionBoxToDestroy == null);
            Assert.Equal("broken wall", dropoff.wallToChange[0].material.name);
        }

        [Fact]
        public void TheHealingPickupHealsUpToFullHealth()
        {
            using var arena = new Arena();
            arena.Globals.player_health[0] = 90f;
            arena.Globals.player[0].transform.position = new Vector3(-6, 0, 6);
            arena.Game.Run("wait 0.05");
            Assert.Equal(100f, arena.Globals.player_health[0]);
            Assert.Null(Game.Find<script_healingCollectable>());
        }
    }
}
