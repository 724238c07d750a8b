// The game's prefabs, built once at start under an inactive container that outlives scene loads,
// so they never wake themselves; their copies do.
using UnityEngine;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Prefabs
    {
        public static Transform Root;
        public static GameObject Bullet, Player, BloodSplatter, Cash, ExplosionBox, Explosion, TinyExplosion, StoreShip, CrashShip, LaunchSequence;

        public static void Load()
        {
            var container = new GameObject("Prefabs");
            container.SetActive(false);
            Object.DontDestroyOnLoad(container);
            Root = container.transform;

            Bullet = Obj("Bullet", Root);
            Set(Bullet.AddComponent<script_bullet>(), "electric_audioSource", Bullet.AddComponent<AudioSource>());
            New<SpriteRenderer>("Bullet Sprite", Bullet.transform).material = GameAssets.Mat("bullet");

            BloodSplatter = New<SpriteRenderer>("Blood Splatter", Root).gameObject;
            Player = BuildPlayer();

            var cash = New<script_cashMoney>("Cash", Root);
            Set(cash, "render", cash.gameObject.AddComponent<SpriteRenderer>());
            Set(cash, "megaMat", GameAssets.Mat("mega cash"));
            Set(cash, "playerDroppedMat", GameAssets.Mat("dropped cash"));
            Cash = cash.gameObject;

            var box = New<BoxCollider>("Explosion Damage", Root);
            box.isTrigger = true;
            box.size = new Vector3(4, 2, 4);
            box.tag = "Player Explosion";
            box.gameObject.AddComponent<script_explosionDamageEnemy>();
            ExplosionBox = box.gameObject;
            Explosion = BuildExplosion("Explosion", small: false);
            TinyExplosion = BuildExplosion("Tiny Explosion", small: true);

            var store = New<script_store>("Store Ship", Root);
            store.storeObject = New<MeshRenderer>("Store", store.transform).gameObject;
            store.indicator = New<MeshRenderer>("Store Indicator", store.transform, new Vector3(0, 3, 0)).gameObject;
            StoreShip = store.gameObject;

            var crash = New<script_launchSequence_ship>("Crash Ship", Root);
            Set(crash, "fallingShipObject", New<MeshRenderer>("Falling Ship", crash.transform, new Vector3(0, 30, 0)).gameObject);
            Set(crash, "shipObject", StoreShip);
            Set(crash, "explosionObject", Explosion);
            CrashShip = crash.gameObject;

            var launch = New<script_launchSequence>("Launch Sequence", Root);
            Set(launch, "timeAlive", 3f);
            Set(launch, "crashObject", CrashShip);
            Set(launch, "planetObject", New<MeshRenderer>("Planet", launch.transform, new Vector3(0, 0, 10)).gameObject);
            Set(launch, "planetMats", new[] { GameAssets.Mat("planet 0"), GameAssets.Mat("planet 1") });
            GameObject mount = Obj("Camera Mount", launch.transform);
            var launchCamera = New<script_launchCamera>("Launch Camera", launch.transform);
            launchCamera.gameObject.AddComponent<Camera>();
            Set(launchCamera, "cameraShake", 0.05f);
            Set(launchCamera, "parentPosition", mount.transform);
            LaunchSequence = launch.gameObject;
        }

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
            for (int i = 0; i < 13; i++) player.AddComponent<AudioSource>();
            controller.playerAnimator = player.AddComponent<Animator>();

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

            var body = New<CapsuleCollider>("Player Collider", player.transform, new Vector3(0, 0.5f, 0));
            body.tag = "Player Rigidbody";
            body.radius = 0.4f;
            body.height = 1f;

            controller.bloodSplatter = BloodSplatter;
            controller.dash_knockback = 20f;
            controller.dash_timeBetweenDash = 1f;
            return player;
        }
    }
}
