// The minigames: the lobby (menu_characterSelect_minigame), the random select, the three minigame scenes and the
// winner screen. The "Score Manager" arrives from the lobby by DontDestroyOnLoad.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        static void MinigameLobby()
        {
            Transform canvas = New<Canvas>("Canvas").transform;
            var lobby = New<script_playerSelect_globals_minigame>("Globals");
            for (int i = 0; i < 3; i++) lobby.gameObject.AddComponent<AudioSource>();
            // The score manager prefab is handed to the lobby here; in later minigame scenes the
            // "Score Manager" exists only because it was kept with DontDestroyOnLoad.
            lobby.ScoreManagerPrefab = Prefabs.ScoreManager;
            (lobby.playerObject, lobby.pressAObject, lobby.playerReadyObject) = JoinSlots<script_playerSelect_character_minigame>(canvas);
            lobby.playerReady = new bool[5]; // indexed by controller 1..4: the lobby's Start reads index 4
            lobby.globalInfo = GameAssets.Round;
            lobby.lib_heroes = GameAssets.Heroes;
        }

        static void MinigameRandomSelect()
        {
            Transform canvas = New<Canvas>("Canvas").transform;
            var select = New<script_minigame_randomSelect>("Random Select");
            // gameList receives GameAssets.Minigames unchanged.
            Set(select, "gameList", GameAssets.Minigames);
            select.gameImage = New<Image>("Minigame Card", canvas);
            var headshots = new Image[4];
            var scores = new TextMeshProUGUI[4];
            // Index i holds the headshot and score for player i + 1.
            for (int i = 0; i < 4; i++)
            {
                headshots[i] = New<Image>($"Player {i + 1} Headshot", canvas);
                scores[i] = Text($"Player {i + 1} Score", canvas);
            }
            Set(select, "headshot", headshots);
            Set(select, "score", scores);
        }

        /// <summary>A minigame arena: the camera and four players (those who did not join remove themselves).</summary>
        static script_playerController_minigame[] MinigameArena(bool weapons)
        {
            // The camera sits at (0, 10, -8) and is pitched 50 degrees down toward the arena.
            New<Camera>("Camera", null, new Vector3(0, 10, -8)).transform.rotation = Quaternion.Euler(50, 0, 0);
            // This canvas is named "Canvas" so that MagicBurgerTree can find it with
            // GameObject.Find.
            New<Canvas>("Canvas");
            var players = new script_playerController_minigame[4];
            for (int i = 0; i < 4; i++)
            {
                // Players start at the corners by index: 0 at (-4, 0.25, -4), 1 at (4, 0.25, -4),
                // 2 at (-4, 0.25, 4) and 3 at (4, 0.25, 4).
                GameObject holder = Obj("Minigame Player " + (i + 1), null, new Vector3(i % 2 == 0 ? -4 : 4, 0.25f, i < 2 ? -4 : 4));
                // The holder is tagged "Player", while its capsule child below is tagged "Player
                // Rigidbody".
                holder.tag = "Player";
                var player = players[i] = holder.AddComponent<script_playerController_minigame>();
                // Each player gets seven AudioSources on its holder.
                for (int a = 0; a < 7; a++) holder.AddComponent<AudioSource>();
                // playerID is 0-based, unlike the 1-based names, and every player is set to use a
                // controller.
                player.playerID = i;
                player.usingController = true;
                player.health = 100f;
                player.walkSpeed = 5f;
                player.playerAnimator = holder.AddComponent<Animator>();
                player.playerObject = Obj("Player Object", holder.transform, new Vector3(0, 0.5f, 0));
                // Without rotation or scale, the bullet spawn point ends up 0.25 above the holder
                // (0.5 - 0.25) and 0.6 ahead of it.
                player.bulletSpawnPoint = Obj("Bullet Spawn Point", player.playerObject.transform, new Vector3(0, -0.25f, 0.6f));
                player.playerWeaponRenderer = New<SpriteRenderer>("Player Weapon", player.playerObject.transform);
                player.playerWeapon = player.playerWeaponRenderer.gameObject;
                player.playerSprite = New<SpriteRenderer>("Player Sprite", holder.transform, new Vector3(0, 0.5f, 0)).gameObject;
                player.playerReloadingSprite = New<SpriteRenderer>("Reload Sprite", holder.transform);
                player.playerReadyObject = Obj("Ready Hands", holder.transform);
                player.playerMarkerObject = New<MeshRenderer>("Player Marker", holder.transform).gameObject;
                player.playerMarkerObject.GetComponent<MeshRenderer>().material = GameAssets.Mat("marker");
                Set(player, "laserSightObject", New<MeshRenderer>("Laser Sight", player.playerObject.transform).gameObject);
                var body = New<CapsuleCollider>("Player Collider", holder.transform, new Vector3(0, 0.25f, 0));
                body.tag = "Player Rigidbody";
                body.radius = 0.4f;
                body.height = 1f;
                player.bloodSplatter = Prefabs.BloodSplatter;
                player.dash_knockback = 15f;
                player.dash_timeBetweenDash = 1f;
                // These four switches are turned on in every arena; only switch_weaponsActive
                // depends on the game.
                foreach (string on in new[] { "switch_canDie", "switch_canAim", "switch_canDash", "switch_canHighlight" }) Set(player, on, true);
                Set(player, "switch_weaponsActive", weapons);
                // Without weapons, the selected weapon is Weapons[0], which is the same value as
                // reference_weaponEmpty.
                Set(player, "switch_weaponSelected", weapons ? GameAssets.SixShooter : GameAssets.Weapons[0]);
                Set(player, "reference_weaponEmpty", GameAssets.Weapons[0]);
                Set(player, "animationLib_reloading", new[] { GameAssets.Sprite("reload 1"), GameAssets.Sprite("reload 2") });
            }
            return players;
        }

        static void Gunslinger()
        {
            // Gunslinger is the only arena built with weapons, which gives each player the
            // six-shooter.
            MinigameArena(weapons: true);
            var game = New<script_minigame_gunslinger>("Gunslinger");
            Set(game, "audio_giveEveryoneBullet", game.gameObject.AddComponent<AudioSource>());
        }

        static void HotPotato()
        {
            MinigameArena(weapons: false);
            // The logic spawner's logicObject is the hot potato bomb prefab.
            Set(New<script_minigame_logicspawner>("Logic Spawner"), "logicObject", Prefabs.HotPotatoBomb);
        }

        static void MagicBurgerTree()
        {
            MinigameArena(weapons: false);
            var tree = New<script_minigame_magicBurgerTree>("Magic Burger Tree");
            // GameObject.Find("Canvas") returns the canvas MinigameArena made; scoreText uses a
            // UnityEngine.UI.Text, not a TextMeshPro text.
            Set(tree, "scoreText", New<Text>("Burger Score", GameObject.Find("Canvas").transform));
            var piles = new GameObject[4];
            // Piles are spaced by x = -3 + 2i, at -3, -1, 1 and 3, starting at y = -1, which
            // matches cashPile_startY.
            for (int i = 0; i < 4; i++) piles[i] = New<MeshRenderer>("Cash Pile " + (i + 1), null, new Vector3(-3 + 2 * i, -1, 6)).gameObject;
            Set(tree, "cashPiles", piles);
            Set(tree, "cashPile_startY", -1f);
            Set(tree, "cashPile_endY", 2f);
            Set(tree, "winningScore", 20f);
        }

        static void DisplayWinner()
        {
            Transform canvas = New<Canvas>("Canvas").transform;
            // The winner screen gets a headshot image and a name text on its canvas.
            var winner = New<scipt_minigame_displayWinner>("Winner");
            winner.headshot = New<Image>("Winner Headshot", canvas);
            winner.Name = Text("Winner Name", canvas);
        }
    }
}
