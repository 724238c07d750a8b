// The build list and one builder per scene: each creates only what that scene's scripts look up.
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Scene names in build order. Register adds them in this order, and loads by name
        /// elsewhere, such as script_minigame_logicspawner's "minigame_displayWinner" and
        /// "minigame_randomGameSelect", must match these strings exactly.
        /// </summary>
        public static readonly string[] BuildList =
        {
            "map_hub", "menu_characterSelect", "map_mapSelect", "map_shootingRange", "map_toxicOutpost",
            "menu_characterSelect_minigame", "minigame_randomGameSelect",
            "minigame_gunslinger", "minigame_hotPotato", "minigame_magicBurgerTree", "minigame_displayWinner",
        };

        public static void Register()
        {
            SceneManager.ClearBuildList();
            // Each name is paired with its builder. Both maps share Map and are told apart by the
            // shootingRange flag through a lambda. A name with no case in the switch would be
            // added with a null builder.
            foreach (string scene in BuildList)
                SceneManager.AddScene(scene, scene switch
                {
                    "map_hub" => Hub,
                    "menu_characterSelect" => CharacterSelect,
                    "map_mapSelect" => MapSelect,
                    "map_shootingRange" => () => Map(shootingRange: true),
                    "map_toxicOutpost" => () => Map(shootingRange: false),
                    "menu_characterSelect_minigame" => MinigameLobby,
                    "minigame_randomGameSelect" => MinigameRandomSelect,
                    "minigame_gunslinger" => Gunslinger,
                    "minigame_hotPotato" => HotPotato,
                    "minigame_magicBurgerTree" => MagicBurgerTree,
                    "minigame_displayWinner" => DisplayWinner,
                    _ => null,
                });
        }

        /// <summary>A screen-space canvas with the full-screen "Fade To Black" image.</summary>
        static Transform Canvas(string name = "Canvas")
        {
            // The canvas is made first so that Fade To Black can be created as its child.
            Transform canvas = New<Canvas>(name).transform;
            New<Image>("Fade To Black", canvas);
            return canvas;
        }

        /// <summary>
        /// Builds one planet per GameAssets.Maps entry, 10 units apart: planet i sits at x = 10 *
        /// i, so three maps give x = 0, 10 and 20, and planetObjects keeps that index order.
        /// </summary>
        static void MapSelect()
        {
            Transform canvas = Canvas();
            // The camera is named "Camera" and placed 10 units back on z; script_mapSelect
            // receives its GameObject as cameraObject.
            var camera = New<Camera>("Camera", null, new Vector3(0, 0, -10));
            GameObject[] planets = new GameObject[GameAssets.Maps.Length];
            for (int i = 0; i < planets.Length; i++) planets[i] = New<MeshRenderer>("Planet " + i, null, new Vector3(10f * i, 0, 0)).gameObject;

            var select = New<script_mapSelect>("Map Select");
            Set(select, "ui_map", Text("Map Name", canvas));
            Set(select, "ui_description", Text("Map Description", canvas));
            Set(select, "ui_thumbnail", New<Image>("Map Thumbnail", canvas));
            Set(select, "cameraObject", camera.gameObject);
            Set(select, "planetObjects", planets);
        }
    }
}
