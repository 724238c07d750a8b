// What every scene with Globals holds (the hub and the maps): "Globals", its HUD, camera, music and the objects its scripts find by name.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        static readonly Vector3 PlayerSpawn = new Vector3(0, 0.25f, 0); // the plane the game plays on: bullets and enemies keep to y = 0.25

        /// <summary>Where script_apiHandler posts (scene data): the telemetry stand-in's address, or null for the script's own default.</summary>
        public static string TelemetryAddress;

        /// <summary>"Globals" and the objects its Awake and Start look up; returns the HUD canvas.</summary>
        static Transform GlobalsScene(bool hub)
        {
            GameObject g = Obj("Globals");
            var globals = g.AddComponent<Globals>();
            var apiHandler = g.AddComponent<script_apiHandler>();
            // When TelemetryAddress is null, the host field keeps the value script_apiHandler
            // already has.
            if (TelemetryAddress != null) Set(apiHandler, "host", TelemetryAddress);
            globals.audio_gameOver = g.AddComponent<AudioSource>();
            globals.playerAssignment = GameAssets.Round;
            globals.playerObject = Prefabs.Player;
            globals.default_weapon = GameAssets.Weapons[0];
            globals.default_player_health = 100f;
            globals.default_player_speed = 5f;
            globals.default_playerCash = 0f;
            globals.world_knockbackDecay = 7f;
            globals.world_gamePauseTransitionSpeed = 2f;
            globals.world_gamePauseMinGameSpeed = 0.1f;
            // The chained assignment sets all four quickMod damage values to 1f in one statement.
            globals.quickMod_pistolDamage = globals.quickMod_shotgunDamage = globals.quickMod_machineGunDamage = globals.quickMod_hitechDamage = 1f;
            globals.storeWeaponCashBackMultiplier = 2f;
            globals.camera_maxShake = 1f;
            globals.camera_cameraShakeDecay = 5f;
            globals.camera_enableScreenShake = globals.camera_enableScreenShakeFromGuns = true;
            // This array and the cost array have three entries each and pair up by index: 12 for
            // 50, 60 for 50 and 10 for 100.
            globals.store_ammoPurchase_quantities = new[] { 12, 60, 10 };
            globals.store_ammoPurchase_cost = new[] { 50, 50, 100 };
            // Clips("player hit", 4) loads "player hit 1" through "player hit 4"; the three
            // hit-sound libraries below follow the same pattern.
            globals.lib_sound_playerHit = Clips("player hit", 4);
            globals.audio_fleshHit = Clips("flesh hit", 4);
            globals.audio_rockHit = Clips("rock hit", 4);
            globals.audio_woodHit = Clips("wood hit", 4);
            // The Globals scenes get three reload frames, while the minigame players get only
            // "reload 1" and "reload 2".
            globals.animationLib_reloading = new[] { GameAssets.Sprite("reload 1"), GameAssets.Sprite("reload 2"), GameAssets.Sprite("reload 3") };

            var explosionSounds = New<script_soundControl_explosion>("Explosion Sounds");
            // All eight AudioSources go on the one "Explosion Sounds" object that
            // soundController_explosion points to.
            for (int i = 0; i < 8; i++) explosionSounds.gameObject.AddComponent<AudioSource>();
            globals.soundController_explosion = explosionSounds;

            // "Player Spawn" has no component of its own; only its position, PlayerSpawn, is set.
            Obj("Player Spawn", null, PlayerSpawn);
            var volume = New<script_pauseBlur>("Global Volume");
            // The volume profile is created in memory with a single DepthOfField component, and no
            // asset is saved.
            var profile = ScriptableObject.CreateInstance<VolumeProfile>();
            profile.components.Add(ScriptableObject.CreateInstance<DepthOfField>());
            Set(volume, "volumeProfile", profile);
            New<script_spawnAI>("Spawn AI");
            New<AudioSource>("Cash Pickup");

            var music = New<script_musicControl>("Music Controller");
            // Unity throws when a tag is missing from the project's tag list, so "Music
            // Controller" must be defined there.
            music.tag = "Music Controller";
            // Each name is used both as a script_musicControl field and as the key for a new
            // AudioSource, so the object ends up with four AudioSources, one per track.
            foreach (string track in new[] { "roundMusic", "storeMusic", "roundEndMusic", "bossMusic" }) Set(music, track, music.gameObject.AddComponent<AudioSource>());

            GameObject rig = Obj("Camera Rig", null, new Vector3(0, 7, -7));
            // The camera is a child of the rig at (0, 7, -7), and the rig itself, not the camera,
            // is stored as cameraParent.
            var camera = New<script_camera>("Camera", rig.transform);
            camera.gameObject.AddComponent<Camera>();
            camera.cameraParent = rig;
            camera.gameRotation = 45f;
            camera.rotationSpeed = 2f;

            // The HUD: "Store Controls" and "Purchase Ammo During Wave" are switched off first, so they hold nothing Globals looks up.
            Transform hud = New<Canvas>("HUD").transform;
            New<Image>("Fade To Black", hud);
            Transform running = Obj("Game Running", hud).transform;
            // Four empty holders are made for each player; the maps later find "Player n" and
            // "Store HUD n" by name and add script_playerHud and script_storeScreen to them.
            for (int n = 1; n <= 4; n++)
            {
                Obj("Player " + n, running);
                Obj("Store HUD " + n, running);
                Obj("Store Controls Player " + n, running);
                Obj("Weapon Upgrade HUD " + n, running);
            }
            Text("Wave Counter", Obj("Wave Counter Background", running).transform);
            Obj("Store Button Mapping", running);
            var bossBar = New<script_hud_bossHealthbar>("Boss Healthbar", running);
            Set(bossBar, "healthBar", New<Slider>("Boss Health", bossBar.transform));
            Set(bossBar, "healthBarWhite", New<Slider>("Boss Health Damaged", bossBar.transform));
            Set(bossBar, "healthBarBackground", New<Image>("Boss Health Background", bossBar.transform));
            Set(bossBar, "bossNameField", Text("Boss Name", bossBar.transform));
            Obj("Store Controls", hud);
            Obj("Purchase Ammo During Wave", hud);
            Text("Game Over", hud, "Game Over");
            Text("Flawless Victory", hud, "Flawless Victory!");

            var pause = New<script_pauseMenu>("Pause Menu", hud);
            // The buttons and buttonText arrays pair up by index: 0 is Resume and 1 is "Save and
            // Exit".
            Set(pause, "buttons", new[] { New<Image>("Resume Button", pause.transform), New<Image>("Exit Button", pause.transform) });
            Set(pause, "buttonText", new[] { Text("Resume", pause.transform, "Resume"), Text("Exit", pause.transform, "Save and Exit") });
            Set(pause, "buttonUnselected", GameAssets.Sprite("button"));
            Set(pause, "buttonSelected", GameAssets.Sprite("button selected"));
            Set(pause, "color_black", Color.black);
            Set(pause, "color_white", Color.white);

            // Every Globals scene gets the four card objects, but only the hub fills them, with
            // the 0-based playerID n - 1.
            for (int n = 1; n <= 4; n++)
            {
                GameObject card = Obj("Hero Select Player " + n, hud);
                if (hub) HeroSelectCard(card, n - 1);
            }
            return hud;
        }

        /// <summary>
        /// This returns count clips named "name 1" through "name count", for example Clips("rock
        /// hit", 4) gives "rock hit 1" to "rock hit 4".
        /// </summary>
        static AudioClip[] Clips(string name, int count)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = GameAssets.Clip($"{name} {i + 1}");
            return clips;
        }

        static void HeroSelectCard(GameObject card, int playerID)
        {
            var select = card.AddComponent<script_hub_heroSelect>();
            Set(select, "playerID", playerID);
            // Each string serves both as the script_hub_heroSelect field name and as the name of
            // the child Image that is created for it.
            foreach (string image in new[] { "selectedHero", "nextHero", "previousHero", "nextCostume", "previousCostume",
                "previousCostumeHero", "nextCostumeHero", "selectedCostume", "lockedImage" })
                Set(select, image, New<Image>(image, card.transform));
            Set(select, "heroName", Text("Hero Name", card.transform));
            Set(select, "costumeName", Text("Costume Name", card.transform));
        }
    }
}
