// The game's assets (ScriptableObjects), created once at start and registered with Resources under the
// paths the scripts load, or handed to scenes. Art (sprites, materials, textures, clips) is a blank placeholder.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PowerlessHeroes.Example
{
    /// <summary>
    /// The asset tables are filled by Load. Enemies is filled by Enemies.Load instead, so it stays
    /// empty until that runs.
    /// </summary>
    public static class GameAssets
    {
        /// <summary>
        /// A hero's index in this array is its heroID, and that index also places its costumes in
        /// Costumes.
        /// </summary>
        public static readonly string[] HeroNames = { "Bandoleer", "Bipod", "Match Grade", "Slamfire", "Swage", "Gwab", "X-Ring",
            "DJ Cracky", "Bill", "Sewer Rat", "Santiago", "Doglock", "Mr. Soviet", "Packin Penguin" };

        public static HeroType[] Heroes;
        public static CostumeType[] Costumes; // [0] the empty costume, then 10 per hero in hero order
        public static WeaponType[] Weapons;   // [0] empty hands
        public static WeaponType SixShooter;  // the gunslinger's: one bullet kills
        public static MapType[] Maps;
        public static MinigameType[] Minigames;
        public static RoundGlobalType Round;
        public static readonly Dictionary<int, EnemyType> Enemies = new Dictionary<int, EnemyType>();

        /// <summary>
        /// These give only a named, blank object. Nothing in them depends on real art.
        /// </summary>
        public static Sprite Sprite(string name) => new Sprite { name = name };
        public static Material Mat(string name) => new Material { name = name };
        public static AudioClip Clip(string name) => new AudioClip { name = name };

        /// <summary>
        /// Create gives each ScriptableObject a fresh instance named after the asset. Callers that
        /// also set a name field do so separately.
        /// </summary>
        public static T Create<T>(string assetName) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = assetName;
            return asset;
        }

        public static void Load()
        {
            // Heroes are named with a two-digit index, and their colour comes from that index. For
            // i = 3 ("Slamfire") the name is "03. Slamfire", and the colour is red 111 % 14 / 14 =
            // 13/14, green 15 % 14 / 14 = 1/14 and blue 1 - 3/14 = 11/14.
            Heroes = HeroNames.Select((n, i) =>
            {
                var h = Create<HeroType>($"{i:00}. {n}");
                h.heroID = i; h.name = n; h.color = new Color((i * 37 % 14) / 14f, (i * 5 % 14) / 14f, 1f - i / 14f);
                h.heroSprite = Sprite(n); h.headshot = Sprite(n + " headshot");
                h.facingFront = Mat(n + " front"); h.facingBack = Mat(n + " back"); h.hit = Mat(n + " hit");
                h.characterSelect = Mat(n + " select"); h.danceFrames = new[] { Mat(n + " dance 1"), Mat(n + " dance 2") };
                return h;
            }).ToArray();

            var costumes = new List<CostumeType>();
            // The empty costume is Costumes[0], and its forHero of -1 ties it to no hero.
            var empty = Create<CostumeType>("0. costume_empty");
            empty.costumeName = "No Costume"; empty.forHero = -1; empty.front = Mat("no costume"); empty.back = Mat("no costume");
            costumes.Add(empty);
            for (int h = 0; h < Heroes.Length; h++)
                for (int c = 1; c <= 10; c++)
                {
                    // The asset number h * 10 + c is also the costume's index in Costumes, because
                    // the empty costume takes index 0. Hero 0's first costume is "001.", and hero
                    // 13's tenth is "140." at Costumes[140].
                    var costume = Create<CostumeType>($"{h * 10 + c:000}. {HeroNames[h]} costume {c}");
                    costume.active = true; costume.forHero = h; costume.costumeID = c; costume.costumeName = $"{HeroNames[h]} Style {c}";
                    costume.sprite = Sprite(costume.costumeName); costume.front = Mat(costume.costumeName + " front"); costume.back = Mat(costume.costumeName + " back");
                    costumes.Add(costume);
                }
            Costumes = costumes.ToArray();

            // SixShooter needs at least 22 weapons. Instantiate makes a separate copy, so raising
            // damage to 100 and clipSize to 1 leaves Weapons[21] unchanged.
            Weapons = WeaponList.Create();
            SixShooter = Object.Instantiate(Weapons[21]);
            SixShooter.name = "Six Shooter"; SixShooter.damage = 100f; SixShooter.clipSize = 1;

            // The last argument turns the planet that many degrees about Y: 20 for the Shooting
            // Range and 140 for the Toxic Outpost.
            Maps = new[]
            {
                Map("Shooting Range", "map_shootingRange", "A quiet practice range on the home planet. Learn the ropes, then hold the line.", 0, 20f),
                Map("Toxic Outpost", "map_toxicOutpost", "An abandoned outpost on the acid moon. Trains run through it and the ground cracks.", 1, 140f),
            };

            Minigames = new[]
            {
                Minigame("Gunslinger", "minigame_gunslinger"),
                Minigame("Hot Potato", "minigame_hotPotato"),
                Minigame("Magic Burger Tree", "minigame_magicBurgerTree"),
            };

            // Heroes, costumes, weapons and maps are registered with Resources under these
            // folders. Minigames and SixShooter are not registered, and stay reachable only
            // through these fields.
            foreach (var h in Heroes) Resources.Register("Heroes", h);
            foreach (var c in Costumes) Resources.Register("Costumes", c);
            foreach (var w in Weapons) Resources.Register("Weapons", w);
            foreach (var m in Maps) Resources.Register("Maps", m);

            // The round defaults to four players on controllers 1 to 4, with heroes 0 to 3 and no
            // costume. Host.Start then sets playerCount, which decides how many of these entries
            // are used.
            Round = Create<RoundGlobalType>("Per Round Global Info");
            Round.playerControllerID = new[] { 1, 2, 3, 4 };
            Round.playerUsingController = new[] { true, true, true, true };
            Round.playerHero = new[] { Heroes[0], Heroes[1], Heroes[2], Heroes[3] };
            Round.playerCostume = new[] { empty, empty, empty, empty };
        }

        static MapType Map(string name, string scene, string description, int planet, float rotation)
        {
            var m = Create<MapType>(name);
            m.mapName = name; m.mapSceneName = scene; m.mapDescription = description; m.planetID = planet;
            m.planetRotation = Quaternion.Euler(0f, rotation, 0f); m.thumbnail = Sprite(name + " thumbnail");
            return m;
        }

        static MinigameType Minigame(string name, string scene)
        {
            var m = Create<MinigameType>(name);
            m.displayName = name; m.sceneName = scene; m.picture = Sprite(name + " card");
            return m;
        }
    }
}
