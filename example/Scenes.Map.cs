// The gameplay maps (map_shootingRange, map_toxicOutpost): the Globals scene, the player HUDs, walls,
// the spawn positions and the wave settings of "Spawn AI".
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

        static void Map(bool shootingRange)
        {
            Transform hud = GlobalsScene(hub: false);
            var globals = Object.FindObjectOfType<Globals>();
            globals.cashObject = Prefabs.Cash;
            Set(globals, "launchSequence", Prefabs.LaunchSequence);
            globals.explosionObject = Prefabs.Explosion;
            globals.tinyExplosionObject = Prefabs.TinyExplosion;

            for (int n = 1; n <= 4; n++) PlayerHud(GameObject.Find("Player " + n), n - 1);

            var volume = New<script_pauseBlur>("Global Volume");
            var profile = ScriptableObject.CreateInstance<VolumeProfile>();
            profile.components.Add(ScriptableObject.CreateInstance<DepthOfField>());
            Set(volume, "volumeProfile", profile);

            // Walls along x (turned 0) and along z (turned 90: bullets bounce off them by that turn, script_bullet.cs:210-224).
            foreach (var (position, turn) in new[] { (new Vector3(0, 1, MapHalfSize), 0f), (new Vector3(0, 1, -MapHalfSize), 0f),
                (new Vector3(MapHalfSize, 1, 0), 90f), (new Vector3(-MapHalfSize, 1, 0), 90f) })
            {
                var wall = New<BoxCollider>("Wall", null, position);
                wall.transform.rotation = Quaternion.Euler(0, turn, 0);
                wall.size = new Vector3(2 * MapHalfSize, 2, 1);
                wall.tag = "Wall";
            }
            if (!shootingRange) Obj("Bomb Drop Location", null, new Vector3(6, 0, 6));

            var spawnAI = Object.FindObjectOfType<script_spawnAI>();
            Set(spawnAI, "cashObject", Prefabs.Cash);
            spawnAI.spawnPositions = new Transform[4];
            for (int i = 0; i < 4; i++)
                spawnAI.spawnPositions[i] = Obj("Enemy Spawn " + (i + 1), null, new Vector3(i % 2 == 0 ? -10 : 10, 0, i < 2 ? -10 : 10)).transform;
            spawnAI.leftBound = spawnAI.bottomBound = -MapHalfSize;
            spawnAI.rightBound = spawnAI.topBound = MapHalfSize;
            spawnAI.enemyTypes = new[] { Enemies.Prefab[Enemies.Melee] };
            spawnAI.enemyIntroductionWave = new[] { 1 };
            spawnAI.enemyHealthBoostPerWave = 0.1f;
            spawnAI.ramrodFirstWave = spawnAI.minibossFirstWave = 99;
            Set(spawnAI, "trainDisabled", true);
            spawnAI.firstWaveWeight = 3f;
            spawnAI.waveWeightIncrease = 2f;
            spawnAI.playerWeightMultiplier = 0.5f;
            spawnAI.firstWaveTimeLimit = 30f;
            spawnAI.waveTimeLimitIncrease = 5f;
            spawnAI.minChunkCountPerWave = 2;
            spawnAI.maxChunkCountPerWave = 3;
            spawnAI.firstWaveReward = 140f;
            spawnAI.waveRewardIncrease = 35f;
            spawnAI.firstIntermissionTime = 20f;
            spawnAI.intermissionTimeMax = 20f;
        }

        /// <summary>"Player n": health bars, cash, headshot, slot and weapon text for player playerID.</summary>
        static void PlayerHud(GameObject holder, int playerID)
        {
            var playerHud = holder.AddComponent<script_playerHud>();
            Transform t = holder.transform;
            playerHud.playerID = playerID;
            playerHud.cashAmount = Text($"Player {playerID + 1} Cash", t);
            playerHud.weaponText = Text($"Player {playerID + 1} Weapon", t);
            playerHud.selectedWeapon = New<Image>("Selected Slot", t);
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
