// The game's prefabs, built once at start under an inactive container that outlives scene loads,
// so they never wake themselves; their copies do.
using UnityEngine;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Prefabs
    {
        public static Transform Root;
        public static GameObject Bullet, Player, BloodSplatter;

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
