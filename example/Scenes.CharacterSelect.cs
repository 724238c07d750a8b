// menu_characterSelect: joining, hero select, the map choice and the ready check that starts a match.
using System.Linq;
using UnityEngine;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        /// <summary>A lobby's four join slots (arrays of 5, used at 1..4): the joined player's hero, its "press A" and "ready" texts.</summary>
        static (GameObject[] players, GameObject[] pressA, GameObject[] ready) JoinSlots<T>(Transform canvas) where T : Component
        {
            // The arrays have length 5 so a controller number n from 1 to 4 can index them
            // directly; index 0 is never filled and stays null.
            var slots = (players: new GameObject[5], pressA: new GameObject[5], ready: new GameObject[5]);
            for (int n = 1; n <= 4; n++)
            {
                // Heroes are spread along x by x = -6 + 3n, which places slots 1 to 4 at x = -3,
                // 0, 3 and 6.
                var character = New<T>("Player " + n, null, new Vector3(-6 + 3 * n, 0, 0));
                // Here playerID is the 1-based slot number n, while the hub's hero select cards
                // get n - 1.
                Set(character, "playerID", n);
                Set(character, "spriteRenderer", New<SpriteRenderer>("Hero Sprite", character.transform));
                slots.players[n] = character.gameObject;
                slots.pressA[n] = Text("Press A " + n, canvas, "Press A to join").gameObject;
                slots.ready[n] = Text("Ready " + n, canvas, "Ready!").gameObject;
            }
            return slots;
        }

        static void CharacterSelect()
        {
            Transform canvas = New<Canvas>("Canvas").transform;
            // Placed at z = 10, the map background sits behind the hero sprites, which are all at
            // z = 0.
            var background = New<script_characterSelect_mapObject>("Map Background", null, new Vector3(0, 0, 10));
            background.gameObject.AddComponent<SpriteRenderer>();

            var select = New<script_playerSelect_globals>("Globals");
            for (int i = 0; i < 3; i++) select.gameObject.AddComponent<AudioSource>();
            (select.playerObject, select.pressAObject, select.playerReadyObject) = JoinSlots<script_playerSelect_character>(canvas);
            // This is the same GameAssets.Round that Globals.playerAssignment receives in the hub
            // and the maps.
            select.globalInfo = GameAssets.Round;
            select.lib_heroes = GameAssets.Heroes;
            // ToArray copies GameAssets.Maps into a new array, so mapOptions holds the maps as
            // they are when the scene is built.
            Set(select, "mapOptions", GameAssets.Maps.ToArray());
            Set(select, "UI_mapName", Text("Map Name", canvas));
            Set(select, "spawnedMapBackground", background.gameObject);
        }
    }
}
