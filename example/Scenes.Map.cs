// The gameplay maps (map_shootingRange, map_toxicOutpost): the Globals scene, the player HUDs, walls,
// the spawn positions and the wave settings of "Spawn AI".
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        const float MapHalfSize = 15f;

        /// <summary>
        /// shootingRange switches between the two maps: it disables the train, moves the ramrod's
        /// first wave to 99 and leaves out the bomb wall.
        /// </summary>
        static void Map(bool shootingRange)
        {
            Transform hud = GlobalsScene(hub: false);
            // GlobalsScene has just added one Globals component to this scene, and
            // FindObjectOfType retrieves it to add the map-only prefabs.
            var globals = Object.FindObjectOfType<Globals>();
            globals.cashObject = Prefabs.Cash;
            Set(globals, "launchSequence", Prefabs.LaunchSequence);
            globals.explosionObject = Prefabs.Explosion;
            globals.tinyExplosionObject = Prefabs.TinyExplosion;
            Set(globals, "boss_uiTriesRemainingOverlay", Prefabs.TriesRemainingOverlay);

            for (int n = 1; n <= 4; n++)
            {
                // GameObject.Find returns only active objects, so the "Game Running" holders must
                // still be active here; n - 1 turns player number 1 to 4 into ID 0 to 3.
                PlayerHud(GameObject.Find("Player " + n), n - 1);
                StoreHud(GameObject.Find("Store HUD " + n), n - 1);
            }

            // Walls along x (turned 0) and along z (turned 90: bullets bounce off them by that turn, script_bullet.cs:210-224).
            foreach (var (position, turn) in new[] { (new Vector3(0, 1, MapHalfSize), 0f), (new Vector3(0, 1, -MapHalfSize), 0f),
                (new Vector3(MapHalfSize, 1, 0), 90f), (new Vector3(-MapHalfSize, 1, 0), 90f) })
            {
                // Each wall is centred at y = 1 and is 2 tall, so it spans y = 0 to 2; it is 30
                // long, which is 2 * MapHalfSize.
                var wall = New<BoxCollider>("Wall", null, position);
                // Turned 90, the box's length runs along z, so the wall at (15, 1, 0) spans z =
                // -15 to 15.
                wall.transform.rotation = Quaternion.Euler(0, turn, 0);
                wall.size = new Vector3(2 * MapHalfSize, 2, 1);
                wall.tag = "Wall";
            }
            Object.Instantiate(Prefabs.HealingPickup, new Vector3(-6, 0, 6), Quaternion.identity);
            Props(shootingRange, hud);
            // The debug spawn list holds four enemy prefabs followed by the healing pickup, so
            // index 4 is the pickup.
            globals.debugSpawnObject = new[] { Enemies.Melee, Enemies.Blaster, Enemies.Dumdum, Enemies.Charger }
                .Select(b => Enemies.Prefab[b]).Append(Prefabs.HealingPickup).ToArray();

            var spawnAI = Object.FindObjectOfType<script_spawnAI>();
            Set(spawnAI, "cashObject", Prefabs.Cash);
            // There are four spawn points, set by index: x comes from i % 2 and z from i < 2. That
            // gives (-10, 0, -10), (10, 0, -10), (-10, 0, 10) and (10, 0, 10), all inside the
            // walls at ±15.
            spawnAI.spawnPositions = new Transform[4];
            for (int i = 0; i < 4; i++)
                spawnAI.spawnPositions[i] = Obj("Enemy Spawn " + (i + 1), null, new Vector3(i % 2 == 0 ? -10 : 10, 0, i < 2 ? -10 : 10)).transform;
            // The spawn bounds use the same ±MapHalfSize as the walls, so both stay in step if
            // MapHalfSize changes.
            spawnAI.leftBound = spawnAI.bottomBound = -MapHalfSize;
            spawnAI.rightBound = spawnAI.topBound = MapHalfSize;
            // enemyTypes and enemyIntroductionWave each have five entries in the same order, so
            // Melee lines up with 1 and Gunner with 5.
            spawnAI.enemyTypes = new[] { Enemies.Melee, Enemies.Blaster, Enemies.Dumdum, Enemies.Charger, Enemies.Gunner }.Select(b => Enemies.Prefab[b]).ToArray();
            spawnAI.enemyIntroductionWave = new[] { 1, 2, 3, 4, 5 };
            spawnAI.enemyHealthBoostPerWave = 0.1f;
            spawnAI.minibossObject = Enemies.Miniboss;
            spawnAI.minibossFirstWave = 6;
            spawnAI.minibossWaveIncrease = 0.25f;
            spawnAI.ramrodObject = Prefabs.RamrodSpawner;
            // On the shooting range the ramrod's first wave is 99; on the toxic outpost it is 2.
            spawnAI.ramrodFirstWave = shootingRange ? 99 : 2;
            spawnAI.trainSpawner = Prefabs.TrainSpawner;
            Set(spawnAI, "trainDisabled", shootingRange);
            spawnAI.bombObject = Prefabs.Bomb;
            spawnAI.bombDropsOnWave = new[] { 1, 5 };
            // The bomb wall is placed 2 beyond the drop location along z, so (6, 0, 6) gives a
            // dropoff at (6, 0, 8).
            if (!shootingRange) BombWall(Obj("Bomb Drop Location", null, new Vector3(6, 0, 6)).transform.position + new Vector3(0, 0, 2));
            Set(spawnAI, "bossObjectReference", Enemies.Prefab[Enemies.Boss]);
            Set(spawnAI, "bossIntroObjectReference", Prefabs.BossIntro);
            Set(spawnAI, "bossEndObjectReference", Prefabs.BossOutro);
            // The boss spawns at y = 0.25, the same height as PlayerSpawn.
            Set(spawnAI, "bossSpawnPosition", new Vector3(0, 0.25f, 8));
            spawnAI.firstWaveWeight = 3f;
            spawnAI.waveWeightIncrease = 2f;
            spawnAI.playerWeightMultiplier = 0.5f;
            spawnAI.firstWaveTimeLimit = 30f;
            spawnAI.waveTimeLimitIncrease = 5f;
            spawnAI.minChunkCountPerWave = 2;
            spawnAI.maxChunkCountPerWave = 3;
            spawnAI.firstWaveReward = 140f;
            spawnAI.waveRewardIncrease = 35f;
            // The first intermission and the intermission maximum are both 20.
            spawnAI.firstIntermissionTime = 20f;
            spawnAI.intermissionTimeMax = 20f;
        }

        /// <summary>A wall the bomb breaks: a "Bomb Dropoff" spot with its wall mesh and collision.</summary>
        static void BombWall(Vector3 position)
        {
            var dropoff = New<script_bombDropoff>("Bomb Dropoff", null, position);
            // The dropoff is tagged "Bomb Dropoff", while its wall collider below is tagged "Wall"
            // like the map walls.
            dropoff.tag = "Bomb Dropoff";
            dropoff.dropOffMesh = New<MeshRenderer>("Dropoff Marker", dropoff.transform).gameObject;
            // The wall mesh and its collider share the local offset (0, 1, 0.5), so the 4 by 2 by
            // 0.5 box sits on the mesh.
            dropoff.wallToChange = new[] { New<MeshRenderer>("Bomb Wall Mesh", dropoff.transform, new Vector3(0, 1, 0.5f)) };
            // wallToChange and wallBrokenMaterial are both one-element arrays, so the single mesh
            // pairs with the single broken material.
            dropoff.wallBrokenMaterial = new[] { GameAssets.Mat("broken wall") };
            var wall = New<BoxCollider>("Bomb Wall", dropoff.transform, new Vector3(0, 1, 0.5f));
            wall.size = new Vector3(4, 2, 0.5f);
            wall.tag = "Wall";
            dropoff.collisionBoxToDestroy = wall.gameObject;
        }

        /// <summary>"Store HUD n": the weapon store's category, its 8 rows, the selected weapon's stats and description,
        /// the buy/sell bar and the balance.</summary>
        static void StoreHud(GameObject holder, int playerID)
        {
            var store = holder.AddComponent<script_storeScreen>();
            Transform t = holder.transform;
            // These three colours are used in the two-entry arrays below, where index 0 is the
            // normal colour and index 1 is red or gray.
            Color green = new Color(0.2f, 0.9f, 0.2f), red = new Color(0.9f, 0.2f, 0.2f), gray = new Color(0.6f, 0.6f, 0.6f);
            Set(store, "playerID", playerID);
            Set(store, "color_slotTextColor", new[] { Color.white, gray });
            Set(store, "color_balance", new[] { Color.white });
            Set(store, "sprite_descriptionBackgrounds", new[] { GameAssets.Sprite("slot 1 background"), GameAssets.Sprite("slot 2 background") });
            Set(store, "image_descriptionBackground", New<Image>("Description Background", t));
            Set(store, "image_weaponDisplayed", New<Image>("Weapon Displayed", t));
            var outline = New<Image>("Purchase Bar Outline", t);
            var fill = New<Image>("Purchase Bar Fill", t);
            // The outline and fill are each handed over twice: once as transforms for the rect
            // fields and once as Image components.
            Set(store, "rect_purchaseBarOutline", outline.transform);
            Set(store, "rect_purchaseBarFill", fill.transform);
            Set(store, "image_purchaseBarOutline", outline);
            Set(store, "image_purchaseBarFill", fill);
            // The outline's maximum of 410 is 10 more than the fill's 400.
            Set(store, "purchaseBarFill_max", 400f);
            Set(store, "purchaseBarOutline_max", 410f);
            Set(store, "color_purchaseBarFill", new[] { green, red });
            Set(store, "color_purchaseBarOutline", new[] { green, red });
            Set(store, "color_purchaseBarText", new[] { Color.white, red });
            // Each pair is a script_storeScreen field and the name of the text created for it.
            foreach (var (field, name) in new[] { ("text_slotOne", "Store Slot 1"), ("text_slotTwo", "Store Slot 2"), ("text_statsLeft", "Store Stats Left"),
                ("text_statsRight", "Store Stats Right"), ("text_description", "Store Description"), ("text_purchaseBar", "Store Purchase Bar"),
                ("text_balance", "Store Balance"), ("text_catagoryText", "Store Category") })
                Set(store, field, Text(name, t));
            // The sprites, the category names and the selection colours below all follow the same
            // four-category order: index 0 is pistols and index 3 is hi-tech.
            Set(store, "sprite_selectionSideBackgrounds", new[] { "pistols", "shotguns", "machine guns", "hi-tech" }.Select(c => GameAssets.Sprite(c)).ToArray());
            Set(store, "image_selectionSideBackground", New<Image>("Selection Background", t));
            Set(store, "string_catagoryTextOptions", new[] { "Pistols", "Shotguns", "Machine Guns", "Hi-Tech" });
            Set(store, "selection_colorOptions", new[] { new Color(1f, 0.8f, 0.3f), new Color(0.9f, 0.4f, 0.2f), new Color(0.3f, 0.7f, 1f), new Color(0.7f, 0.4f, 1f) });
            // Eight rows are built, each with a weapon text, a ">" marker and a background; row i
            // is named "Store Row i+1".
            var rows = new script_storeScreen_weaponOption[8];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = New<script_storeScreen_weaponOption>("Store Row " + (i + 1), t);
                Set(rows[i], "weaponName_text", Text($"Store Row {i + 1} Weapon", rows[i].transform));
                Set(rows[i], "selected_object", Text($"Store Row {i + 1} Selected", rows[i].transform, ">").gameObject);
                Set(rows[i], "backgroundSprite", New<Image>("Row Background", rows[i].transform));
            }
            Set(store, "script_storeOptions", rows);
        }

        /// <summary>"Player n": health bars, cash, headshot, slot and weapon text for player playerID.</summary>
        static void PlayerHud(GameObject holder, int playerID)
        {
            var playerHud = holder.AddComponent<script_playerHud>();
            Transform t = holder.transform;
            playerHud.playerID = playerID;
            // Texts use playerID + 1, so ID 0's HUD shows up as "Player 1 Cash".
            playerHud.cashAmount = Text($"Player {playerID + 1} Cash", t);
            playerHud.weaponText = Text($"Player {playerID + 1} Weapon", t);
            playerHud.selectedWeapon = New<Image>("Selected Slot", t);
            // There are two slot sprites, one for each weapon slot.
            playerHud.selectedWeaponSprites = new[] { GameAssets.Sprite("slot 1"), GameAssets.Sprite("slot 2") };
            playerHud.healthBar = New<Slider>("Health", t);
            playerHud.healthbarWhite = New<Slider>("Health Damaged", t);
            playerHud.healthbarWhite_speed = 5f;
            playerHud.headshot = New<Image>("Headshot", t);
            playerHud.healthbarOutline = New<Image>("Health Outline", t);
            playerHud.healthbarFill = New<Image>("Health Fill", t);
            playerHud.headshotOutline = New<Image>("Headshot Outline", t);
        }
    }
}
