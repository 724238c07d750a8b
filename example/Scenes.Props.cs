// The maps' props and legacy pieces: animated and see-through scenery, the shooting range's obstacle, cameras and
// game breaker, the debug spawner and the old store display; the old wave loop with its spawn points (hub).
using UnityEngine;
using UnityEngine.UI;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        /// <summary>The older wave loop, in the hub, where no "Spawn AI" runs: its "Spawner" points and its debug text.</summary>
        static void OldWaveLoop(Transform hud)
        {
            // The debug Text is a child of the given HUD, so the caller must build the HUD before
            // calling this.
            var waves = New<script_waveController>("Old Wave Controller");
            waves.debug = New<Text>("Old Wave Debug", hud);
            for (int i = 0; i < 2; i++)
            {
                // i = 0 puts the first point at x = -12 and i = 1 puts the second at x = 12, so
                // the two are mirrored about the origin; null is passed where other calls give a
                // parent.
                var point = New<script_spawnPoint>("Old Spawn Point " + (i + 1), null, new Vector3(i == 0 ? -12 : 12, 0, 0));
                point.tag = "Spawner";
                // Both points get the melee entry of Enemies.Prefab, the same prefab the debug
                // spawner in Props uses.
                point.enemyObject = Enemies.Prefab[Enemies.Melee];
            }
        }

        /// <summary>
        /// Builds the scenery both maps share; everything after the early return is built only when
        /// shootingRange is true. hud must already exist, since the Game Breaker text and the old
        /// store display are created under it.
        /// </summary>
        static void Props(bool shootingRange, Transform hud)
        {
            // Each call makes three new, empty textures named with the suffixes 1, 2 and 3, so
            // Frames("neon glow") gives "neon glow 1" to "neon glow 3", and no two arrays share
            // textures.
            Texture[] Frames(string name) => new[] { new Texture { name = name + " 1" }, new Texture { name = name + " 2" }, new Texture { name = name + " 3" } };

            var sign = New<script_animatedTexture>("Neon Sign", null, new Vector3(-10, 2, 14));
            sign.gameObject.AddComponent<MeshRenderer>().material = GameAssets.Mat("neon sign");
            // The chained assignment sets textureAnimated to true and then emmisionAnimated to
            // that same value; each animation has its own three-frame array.
            sign.emmisionAnimated = sign.textureAnimated = true;
            sign.animationSpeed = 4f;
            sign.emmisionSprites = Frames("neon glow");
            sign.textureSprites = Frames("neon sign");

            var lights = New<script_globalAnimatedTextures>("Animated Materials");
            // materialToAnimate is a non-public nested type, so it is reached only through
            // reflection; if the name or binding flags stop matching, GetNestedType returns null
            // and CreateInstance below throws.
            var materialType = typeof(script_globalAnimatedTextures).GetNestedType("materialToAnimate", System.Reflection.BindingFlags.NonPublic);
            // Passing true lets Activator call a non-public parameterless constructor.
            var entry = System.Activator.CreateInstance(materialType, true);
            Set(entry, "material", GameAssets.Mat("runway lights"));
            Set(entry, "emmisionFrames", Frames("runway lights"));
            Set(entry, "animationSpeed", 2f);
            // The field needs an array of the nested type itself, which this code cannot name, so
            // Array.CreateInstance builds a one-element array of it for the single runway-lights
            // entry.
            var list = System.Array.CreateInstance(materialType, 1);
            list.SetValue(entry, 0);
            Set(lights, "materialList", list);

            var floor = New<MeshRenderer>("Floor", null, Vector3.zero);
            floor.material = GameAssets.Mat(shootingRange ? "range floor" : "outpost floor");
            var ground = New<script_initializeMaterial>("Floor Material");
            // Reading floor.material gives the renderer its own copy on the first read (see
            // Renderer.material), so script_initializeMaterial and the texture's name both get
            // that copy rather than the asset assigned just above.
            Set(ground, "mat", floor.material);
            Set(ground, "texture", new Texture { name = floor.material.name });

            var shed = New<script_seeThroughTrigger>("Shed", null, new Vector3(10, 0, 10));
            // The trigger is a 3 by 2 by 3 box on the same object as script_seeThroughTrigger, at
            // the shed's position (10, 0, 10).
            var shedArea = shed.gameObject.AddComponent<BoxCollider>();
            shedArea.isTrigger = true;
            shedArea.size = new Vector3(3, 2, 3);
            // The roof is the shed's only child, 2 units up, and the single entry of
            // objectsToChange; its normal material is set on the next line.
            shed.objectsToChange = new[] { New<MeshRenderer>("Shed Roof", shed.transform, new Vector3(0, 2, 0)).gameObject };
            shed.objectsToChange[0].GetComponent<MeshRenderer>().material = GameAssets.Mat("shed roof");
            // One see-through material, as objectsToChange holds one object.
            Set(shed, "transparentMat", new[] { GameAssets.Mat("shed roof see-through") });

            // Rocks at x = -12, -9 and -6 (for i = 0, 1, 2) along z = -12, each with only its y
            // flag set.
            for (int i = 0; i < 3; i++)
                New<script_startWithRandomRotation>("Rock " + (i + 1), null, new Vector3(-12 + 3 * i, 0, -12)).y = true;
            var crate = New<script_startWithSetTransform>("Crate", null, new Vector3(12, 3, -12));
            // The crate is created 3 units up; force_pY with pY = 0 and force_rY with rY = 45 are
            // the only settings made on it.
            crate.force_pY = true;
            crate.pY = 0f;
            crate.force_rY = true;
            crate.rY = 45f;

            // The toxic outpost stops here.
            if (!shootingRange) return;

            var bar = New<script_shootingRange_blockbar>("Block Bar", null, new Vector3(-8, 0, -6));
            // The obstacle is a 4 by 2 by 0.5 collider under the bar, tagged "Wall", and is handed
            // to the bar as its obstacleObject.
            var obstacle = New<BoxCollider>("Obstacle", bar.transform);
            obstacle.size = new Vector3(4, 2, 0.5f);
            obstacle.tag = "Wall";
            Set(bar, "obstacleObject", obstacle.gameObject);

            var rangeCamera = New<Camera>("Range Camera", null, new Vector3(0, 20, 0));
            // The range camera starts disabled. The switch's cameras list the scene's object named
            // "Camera" first and this one second, so an object with that name and a Camera
            // component must exist before Props runs.
            rangeCamera.enabled = false;
            Set(New<script_switchBetweenCameras>("Camera Switch"), "cameras", new[] { GameObject.Find("Camera").GetComponent<Camera>(), rangeCamera });

            var breaker = New<script_gameBreaker>("Game Breaker");
            // The breaker's song is an AudioSource added to the breaker's own object; its text
            // goes under the HUD.
            breaker.song = breaker.gameObject.AddComponent<AudioSource>();
            breaker.text = New<Text>("Game Breaker Text", hud);
            New<script_throwawayCode>("Throwaway");

            var spawner = New<script_spawner>("Debug Spawner", null, new Vector3(0, 0, 10));
            // The debug spawner gets the melee prefab, plus two entries of GameAssets.Enemies:
            // melee as type and Dumdum as type2.
            spawner.enemy = Enemies.Prefab[Enemies.Melee];
            spawner.type = GameAssets.Enemies[Enemies.Melee];
            spawner.type2 = GameAssets.Enemies[Enemies.Dumdum];

            var display = New<script_storeDisplay>("Old Store Display", hud);
            // Every part of the old store display is a child of it, and the display itself sits
            // under the HUD.
            display.catagory = New<Image>("Old Category", display.transform);
            // The sprite order matches WeaponList's category numbers: pistols 0, shotguns 1,
            // machine guns 2, hi-tech 3.
            Set(display, "catagorySprites", new[] { GameAssets.Sprite("pistols"), GameAssets.Sprite("shotguns"), GameAssets.Sprite("machine guns"), GameAssets.Sprite("hi-tech") });
            display.weaponName = Text("Old Weapon Name", display.transform);
            display.weaponPrice = Text("Old Weapon Price", display.transform);
            display.sprite = New<Image>("Old Weapon Sprite", display.transform);
            display.weaponDescription = Text("Old Weapon Description", display.transform);
            display.readyToLeave = Obj("Old Ready To Leave", display.transform);
            display.stats = Text("Old Stats", display.transform);
            display.purchaseBar = New<Slider>("Old Purchase Bar", display.transform);
            display.purchaseBar_text = Text("Old Purchase Bar Text", display.transform);
            display.purchaseBarFill = New<Image>("Old Purchase Bar Fill", display.transform);
            display.playerHeadshot = New<Image>("Old Headshot", display.transform);
            display.playerCash = Text("Old Cash", display.transform);
            foreach (var text in display.GetComponentsInChildren<TMPro.TMP_Text>()) text.enabled = false; // nothing shows it: updateStore fills it in when called
        }
    }
}
