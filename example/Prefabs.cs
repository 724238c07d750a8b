// The game's prefabs, built once at start under an inactive container that outlives scene loads,
// so they never wake themselves; their copies do.
using UnityEngine;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Prefabs
    {
        /// <summary>
        /// Root is the inactive container that every prefab is parented under. Enemies also builds
        /// its prefabs here.
        /// </summary>
        public static Transform Root;
        public static GameObject Bullet, Player, BloodSplatter, Cash, ExplosionBox, Explosion, TinyExplosion, StoreShip, CrashShip, LaunchSequence,
            EnemyExplosion, ElectricBullet, ElectricBolt, SpikeTrap, Mine, Rocket, Airstrike,
            RamrodSpawner, TrainSpawner, Bomb, HealingPickup, BossGrenade, BossEnemySpawner, BossIntro, BossOutro, ScoreManager, HotPotatoBomb;
        public static GameObject[] TriesRemainingOverlay;

        /// <summary>
        /// Load's order matters. BloodSplatter comes before BuildPlayer, ExplosionBox before
        /// BuildExplosion, Explosion before the weapon, hazard and boss builders, and StoreShip
        /// before CrashShip before LaunchSequence. Each later build reads a field the earlier one
        /// set.
        /// </summary>
        public static void Load()
        {
            // Making the container inactive keeps the scripts under it from waking or updating,
            // and DontDestroyOnLoad keeps it through scene loads. Copies made from these prefabs
            // are active, so they do run.
            var container = new GameObject("Prefabs");
            container.SetActive(false);
            Object.DontDestroyOnLoad(container);
            Root = container.transform;

            Bullet = Obj("Bullet", Root);
            // The bullet's script gets its own AudioSource as electric_audioSource.
            Set(Bullet.AddComponent<script_bullet>(), "electric_audioSource", Bullet.AddComponent<AudioSource>());
            New<SpriteRenderer>("Bullet Sprite", Bullet.transform).material = GameAssets.Mat("bullet");

            // BloodSplatter must exist before BuildPlayer, which copies it into the player
            // controller.
            BloodSplatter = New<SpriteRenderer>("Blood Splatter", Root).gameObject;
            Player = BuildPlayer();

            var cash = New<script_cashMoney>("Cash", Root);
            Set(cash, "render", cash.gameObject.AddComponent<SpriteRenderer>());
            Set(cash, "megaMat", GameAssets.Mat("mega cash"));
            Set(cash, "playerDroppedMat", GameAssets.Mat("dropped cash"));
            Cash = cash.gameObject;

            // The player's explosion hitbox is a 4 by 2 by 4 trigger tagged "Player Explosion".
            // BuildExplosion assigns it to every explosion, so it must be built first.
            var box = New<BoxCollider>("Explosion Damage", Root);
            box.isTrigger = true;
            box.size = new Vector3(4, 2, 4);
            box.tag = "Player Explosion";
            box.gameObject.AddComponent<script_explosionDamageEnemy>();
            ExplosionBox = box.gameObject;
            Explosion = BuildExplosion("Explosion", small: false);
            TinyExplosion = BuildExplosion("Tiny Explosion", small: true);
            // The enemy hitbox is copied after the player box is fully set up, so it keeps the
            // trigger, the size and script_explosionDamageEnemy. Only its name and tag change.
            var enemyBox = Object.Instantiate(ExplosionBox, Root);
            enemyBox.name = "Enemy Explosion Damage";
            enemyBox.tag = "Enemy Explosion";
            EnemyExplosion = BuildExplosion("Enemy Explosion", small: false);
            // This replaces the player hitbox that BuildExplosion gave the enemy explosion, so the
            // enemy explosion uses the box tagged "Enemy Explosion".
            EnemyExplosion.GetComponent<script_explosion>().collisionBox = enemyBox;

            // These three builders read Explosion, which was assigned above. BuildBossFight leaves
            // the spawner's enemy list empty for Enemies.Load to fill.
            BuildWeaponObjects();
            BuildHazards();
            BuildBossFight();

            var scoreManager = New<script_minigame_scoremanager>("Score Manager", Root);
            // A minigame ends once a player reaches a score of 2.
            scoreManager.scoreLimit = 2;
            ScoreManager = scoreManager.gameObject;
            var bomb = New<script_minigame_hotpotato_bomb>("Hot Potato", Root);
            // The hot potato explodes after 8 seconds and rides 1.5 units above its holder. It can
            // be passed within 2.5 units and gives the holder a speed boost of 3.
            bomb.timeRemaining = 8f;
            bomb.beepSound = bomb.gameObject.AddComponent<AudioSource>();
            bomb.bombOffset = new Vector3(0, 1.5f, 0);
            bomb.speedBoostWhenHoldingBomb = 3f;
            bomb.maxDistanceToPass = 2.5f;
            HotPotatoBomb = bomb.gameObject;

            var store = New<script_store>("Store Ship", Root);
            store.storeObject = New<MeshRenderer>("Store", store.transform).gameObject;
            // The store's indicator floats 3 units up.
            store.indicator = New<MeshRenderer>("Store Indicator", store.transform, new Vector3(0, 3, 0)).gameObject;
            var book = New<script_storeBook>("Store Book", store.transform);
            book.animator = book.gameObject.AddComponent<Animator>();
            // The ammo store sits 2 units to the side of the store, and its indicator starts
            // hidden. It switches between the lit and unlit materials.
            var ammo = New<script_lastMinuteAmmo>("Ammo Store", store.transform, new Vector3(2, 0, 0));
            ammo.storeObject = New<MeshRenderer>("Ammo Store Sign", ammo.transform).gameObject;
            ammo.indicator = New<MeshRenderer>("Ammo Store Indicator", ammo.transform, new Vector3(0, 2, 0)).gameObject;
            ammo.indicator.SetActive(false);
            ammo.lit = GameAssets.Mat("ammo store lit");
            ammo.unlit = GameAssets.Mat("ammo store unlit");
            StoreShip = store.gameObject;

            // The falling ship starts 30 units above the crash point. The crash ship holds
            // StoreShip and Explosion, so both must already exist.
            var crash = New<script_launchSequence_ship>("Crash Ship", Root);
            Set(crash, "fallingShipObject", New<MeshRenderer>("Falling Ship", crash.transform, new Vector3(0, 30, 0)).gameObject);
            Set(crash, "shipObject", StoreShip);
            Set(crash, "explosionObject", Explosion);
            CrashShip = crash.gameObject;

            // The launch sequence uses CrashShip and lasts 3 seconds. The planet sits 10 units
            // ahead and uses one of two materials.
            var launch = New<script_launchSequence>("Launch Sequence", Root);
            Set(launch, "timeAlive", 3f);
            Set(launch, "crashObject", CrashShip);
            Set(launch, "planetObject", New<MeshRenderer>("Planet", launch.transform, new Vector3(0, 0, 10)).gameObject);
            Set(launch, "planetMats", new[] { GameAssets.Mat("planet 0"), GameAssets.Mat("planet 1") });
            // The launch camera is given this mount's transform as its parentPosition and shakes
            // by 0.05.
            GameObject mount = Obj("Camera Mount", launch.transform);
            var launchCamera = New<script_launchCamera>("Launch Camera", launch.transform);
            launchCamera.gameObject.AddComponent<Camera>();
            Set(launchCamera, "cameraShake", 0.05f);
            Set(launchCamera, "parentPosition", mount.transform);
            LaunchSequence = launch.gameObject;
        }

        /// <summary>What the special weapons fire or drop.</summary>
        static void BuildWeaponObjects()
        {
            // The electric bullet is built like Bullet, with its own AudioSource, and adds a
            // second sprite for the glow.
            ElectricBullet = Obj("Electric Bullet", Root);
            Set(ElectricBullet.AddComponent<script_bullet>(), "electric_audioSource", ElectricBullet.AddComponent<AudioSource>());
            New<SpriteRenderer>("Bolt Sprite", ElectricBullet.transform).material = GameAssets.Mat("bolt");
            New<SpriteRenderer>("Bolt Glow", ElectricBullet.transform).material = GameAssets.Mat("bolt glow");
            var bolt = New<script_electricBoltConnector>("Electric Bolt", Root);
            New<MeshRenderer>("Bolt", bolt.transform).material = GameAssets.Mat("bolt");
            ElectricBolt = bolt.gameObject;

            // The spike trap carries script_bullet as well as its own script. Its 2 by 2 by 2
            // trigger is where it deals 10 damage.
            var trap = New<script_bullet_spikeTrap>("Spike Trap", Root);
            trap.gameObject.AddComponent<script_bullet>();
            var trapArea = trap.gameObject.AddComponent<BoxCollider>();
            trapArea.isTrigger = true;
            trapArea.size = new Vector3(2, 2, 2);
            Set(trap, "spikeObject", New<MeshRenderer>("Spikes", trap.transform).gameObject);
            Set(trap, "damage", 10f);
            SpikeTrap = trap.gameObject;

            // The mine is tagged "Player Mine", deals 25 damage and uses the player's Explosion.
            var mine = New<script_mine>("Mine", Root);
            mine.gameObject.AddComponent<script_bullet>();
            mine.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            mine.tag = "Player Mine";
            mine.damage = 25f;
            Set(mine, "explosionObject", Explosion);
            Mine = mine.gameObject;

            // A rocket starts 15 units up, falls at 20 and deals 20 damage. Rocket is assigned
            // before Airstrike, which uses it.
            var rocket = New<script_bullet_rocket>("Rocket", Root);
            rocket.self = rocket.gameObject;
            rocket.damage = 20f;
            rocket.startY = 15f;
            rocket.rocketSpeed = 20f;
            rocket.explosionObject = Explosion;
            Rocket = rocket.gameObject;
            // An airstrike lasts 3 seconds and drops 5 copies of Rocket within a range of 3 units.
            // Each rocket waits up to a range of 1 second.
            var airstrike = New<script_bullet_airstrike>("Airstrike", Root);
            airstrike.rocketObject = Rocket;
            airstrike.rocketCount = 5;
            airstrike.positionRange = 3f;
            airstrike.rocketWaitTimeRange = 1f;
            airstrike.timeAlive = 3f;
            Airstrike = airstrike.gameObject;
        }

        /// <summary>The map hazards: ramrods, the train, the bomb, the healing pickup.</summary>
        static void BuildHazards()
        {
            // Each ground crack is given a scale between 0.8 and 1.2.
            var crack = New<script_groundCrack>("Ground Crack", Root);
            crack.minScale = 0.8f;
            crack.maxScale = 1.2f;
            var ramrod = New<script_ramrod>("Ramrod", Root);
            ramrod.tag = "Ramrod";
            // The ramrod holds six AudioSources before its colliders.
            for (int i = 0; i < 6; i++) ramrod.gameObject.AddComponent<AudioSource>();
            ramrod.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            var falling = ramrod.gameObject.AddComponent<BoxCollider>(); // hits what it falls on; removed once landed
            falling.isTrigger = true;
            falling.center = new Vector3(0, 0.5f, 0);
            ramrod.damage = 20f;
            ramrod.groundCrack = crack.gameObject;
            ramrod.startHeight = 10f;
            ramrod.fallSpeed = 20f;
            ramrod.fallingSprite = GameAssets.Mat("ramrod falling");
            ramrod.landedSprite = GameAssets.Mat("ramrod landed");
            // The ramrod starts 10 units up, falls at 20 and switches from the falling to the
            // landed material. It has 30 health and leaves a ground crack.
            ramrod.spriteRenderer = New<SpriteRenderer>("Ramrod Sprite", ramrod.transform);
            ramrod.cameraShake = 0.3f;
            ramrod.health = 30f;
            // The warning's Animator is added before AnimationEventPlayer because the player reads
            // the closeAnimation bool from it each frame. Time counts only while that bool is
            // true, so SelfDestruct is sent after 0.5 seconds of frames with it set.
            var warning = New<script_ramrodWarning>("Ramrod Warning", Root);
            warning.gameObject.AddComponent<Animator>();
            warning.ramrodObject = ramrod.gameObject;
            warning.timer = 1f;
            AnimationEventPlayer.Add(warning.gameObject, "SelfDestruct", 0.5f, "closeAnimation");
            // The spawner's ramrodObject is the warning, not the ramrod. The warning in turn holds
            // the ramrod.
            RamrodSpawner = New<script_ramrodSpawner>("Ramrod Spawner", Root).gameObject;
            RamrodSpawner.GetComponent<script_ramrodSpawner>().ramrodObject = warning.gameObject;

            // The train holds two AudioSources, and its body is an 8 by 2 by 2 trigger.
            var train = New<script_train>("Train", Root);
            train.gameObject.AddComponent<AudioSource>();
            train.gameObject.AddComponent<AudioSource>();
            var body = train.gameObject.AddComponent<BoxCollider>();
            body.isTrigger = true;
            body.size = new Vector3(8, 2, 2);
            // Trains start 25 units to the left or right at depth 8 and run at 20. They warn 2
            // seconds ahead and are destroyed after 3.
            var spawner = New<script_trainSpawner>("Train Spawner", Root);
            spawner.trainObject = train.gameObject;
            spawner.spawnPositionLeft = new Vector3(-25, 0, 8);
            spawner.spawnPositionRight = new Vector3(25, 0, 8);
            spawner.trainSpeed = 20f;
            spawner.warningTime = 2f;
            spawner.timeBeforeDestroy = 3f;
            TrainSpawner = spawner.gameObject;

            // The bomb's timer text is a TextMeshPro child. The bomb floats 1.5 units above a head
            // and explodes with Explosion after 30 seconds.
            var bomb = New<script_bomb>("Bomb", Root);
            bomb.bombObject = New<MeshRenderer>("Bomb Body", bomb.transform).gameObject;
            bomb.textObject = New<TMPro.TextMeshPro>("Bomb Timer", bomb.transform).gameObject;
            bomb.explosionObject = Explosion;
            bomb.beepSound = bomb.gameObject.AddComponent<AudioSource>();
            Set(bomb, "distanceAboveHead", 1.5f);
            Set(bomb, "bombTimeBeforeExplosion", 30f);
            Bomb = bomb.gameObject;

            // A healing pickup restores 25 through a sphere trigger.
            var heal = New<script_healingCollectable>("Healing Pickup", Root);
            heal.amountHealed = 25f;
            heal.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            HealingPickup = heal.gameObject;
        }

        /// <summary>The boss's side items, its intro and outro cutscenes and the tries-remaining overlays.</summary>
        static void BuildBossFight()
        {
            // The grenade's ground indicator is a separate prefab under Root, not a child of the
            // grenade. The grenade deals 15 damage and explodes with the player's Explosion.
            var grenade = New<script_bossItem_grenade>("Boss Grenade", Root);
            Set(grenade, "explosionObject", Explosion);
            Set(grenade, "groundIndicatorReference", New<SpriteRenderer>("Grenade Indicator", Root).gameObject);
            Set(grenade, "damage", 15f);
            grenade.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            BossGrenade = grenade.gameObject;

            // minCount and maxCount are one-element arrays, so each spawn calls in 2 to 4 enemies,
            // up to a limit of 12.
            var spawner = New<script_bossItem_enemySpawner>("Boss Enemy Spawner", Root);
            Set(spawner, "enemyTypes", new GameObject[0]); // filled in once the enemies exist (Enemies.Load)
            Set(spawner, "minCount", new[] { 2 });
            Set(spawner, "maxCount", new[] { 4 });
            Set(spawner, "maxEnemyCount", 12);
            BossEnemySpawner = spawner.gameObject;

            // Both cutscenes use script_bossIntro, each with a camera at 5 up and 5 back and a
            // title chosen by its name. With no bool parameter, the event is sent 3 seconds after
            // the copy wakes.
            GameObject Cutscene(string name, string endEvent)
            {
                var cutscene = New<script_bossIntro>(name, Root);
                Set(cutscene, "cutsceneSound", GameAssets.Clip(name));
                New<Camera>(name + " Camera", cutscene.transform, new Vector3(0, 5, -5));
                Text(name + " Title", New<Canvas>(name + " Canvas", cutscene.transform).transform, name == "Boss Intro" ? "General Gunk" : "General Gunk Defeated");
                AnimationEventPlayer.Add(cutscene.gameObject, endEvent, 3f);
                return cutscene.gameObject;
            }
            // The intro ends with AnimationEnd and the outro with KillAnimationEnd, on the same
            // script.
            BossIntro = Cutscene("Boss Intro", "AnimationEnd");
            BossOutro = Cutscene("Boss Outro", "KillAnimationEnd");

            // The index is the number of tries left: [1] says "1 Try Remaining" and [0] says "Last
            // Try!".
            TriesRemainingOverlay = new GameObject[2];
            for (int tries = 0; tries < 2; tries++)
            {
                var overlay = New<script_hud_overlay>("Tries Remaining Overlay", Root);
                Text("Tries Remaining", New<Canvas>("Overlay Canvas", overlay.transform).transform, tries == 1 ? "1 Try Remaining" : "Last Try!");
                // Both events count unscaled frame time, so they still fire while Time.timeScale
                // is slowed or zero. AnimationStartSlow comes at 0.1 seconds and AnimationEnd at 2
                // seconds.
                AnimationEventPlayer.Add(overlay.gameObject, "AnimationStartSlow", 0.1f, unscaledTime: true);
                AnimationEventPlayer.Add(overlay.gameObject, "AnimationEnd", 2f, unscaledTime: true);
                TriesRemainingOverlay[tries] = overlay.gameObject;
            }
        }

        /// <summary>
        /// BuildExplosion sets both small and tinySound from the one flag, so a small explosion
        /// also plays the tiny sound. Every explosion starts out with the player hitbox.
        /// </summary>
        static GameObject BuildExplosion(string name, bool small)
        {
            var explosion = New<script_explosion>(name, Root);
            explosion.collisionBox = ExplosionBox;
            Set(explosion, "small", small);
            Set(explosion, "tinySound", small);
            explosion.gameObject.AddComponent<SpriteRenderer>();
            return explosion.gameObject;
        }

        /// <summary>A controller player: 13 AudioSources (0-3 shoot, 4 reload, 5 dry shot, 6 change slot, 7 change category,
        /// 8 purchase weapon, 9 purchase ammo, 10 out of ammo, 11 switch weapon, 12 sell), sprites, marker, laser sight, collider.</summary>
        static GameObject BuildPlayer()
        {
            GameObject player = Obj("Player", Root);
            player.tag = "Player";
            var controller = player.AddComponent<script_playerController>();
            // The AudioSources are added before the Animator and the children, in the index order
            // the summary gives.
            for (int i = 0; i < 13; i++) player.AddComponent<AudioSource>();
            controller.playerAnimator = player.AddComponent<Animator>();

            // The player object sits 0.5 up. The bullet spawn point is placed relative to it at
            // 0.25 down and 0.6 ahead, which is 0.25 above and 0.6 ahead of the root when nothing
            // is turned or scaled.
            controller.playerObject = Obj("Player Object", player.transform, new Vector3(0, 0.5f, 0));
            controller.bulletSpawnPoint = Obj("Bullet Spawn Point", controller.playerObject.transform, new Vector3(0, -0.25f, 0.6f));
            controller.playerWeaponRenderer = New<SpriteRenderer>("Player Weapon", controller.playerObject.transform, new Vector3(0.3f, 0, 0.3f));
            controller.playerWeapon = controller.playerWeaponRenderer.gameObject;
            controller.playerSprite = New<SpriteRenderer>("Player Sprite", player.transform, new Vector3(0, 0.5f, 0)).gameObject;
            Set(controller, "playerCostumeSpriteRenderer", New<SpriteRenderer>("Costume Sprite", player.transform, new Vector3(0, 0.5f, 0)));
            controller.playerReloadingSprite = New<SpriteRenderer>("Reload Sprite", player.transform, new Vector3(0, 1.5f, 0));
            controller.playerReadyObject = New<MeshRenderer>("Ready Hands", player.transform, new Vector3(0, 1.5f, 0)).gameObject;
            controller.playerMarkerObject = New<MeshRenderer>("Player Marker", player.transform).gameObject;
            var laser = New<MeshRenderer>("Laser Sight", controller.playerObject.transform);
            laser.material = GameAssets.Mat("laser");
            Set(controller, "laserSightObject", laser.gameObject);
            controller.playerMarkerObject.GetComponent<MeshRenderer>().material = GameAssets.Mat("marker");

            var feet = player.AddComponent<SphereCollider>(); // what triggers touch (trains, weapons); inside the body, so rays hit the body
            feet.isTrigger = true;
            feet.center = new Vector3(0, 0.05f, 0);
            feet.radius = 0.3f;
            // The body capsule is a separate child tagged "Player Rigidbody", centred 0.25 up,
            // with radius 0.4 and height 1.
            var body = New<CapsuleCollider>("Player Collider", player.transform, new Vector3(0, 0.25f, 0));
            body.tag = "Player Rigidbody";
            body.radius = 0.4f;
            body.height = 1f;

            // The player dashes with a knockback of 20, at most once every second.
            controller.bloodSplatter = BloodSplatter;
            controller.dash_knockback = 20f;
            controller.dash_timeBetweenDash = 1f;
            return player;
        }
    }
}
