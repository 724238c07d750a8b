// menu_characterSelect: joining, hero select, the map choice and the ready check that starts a match.
using System.Linq;
using UnityEngine;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        static void CharacterSelect()
        {
            Transform canvas = New<Canvas>("Canvas").transform;
            var background = New<script_characterSelect_mapObject>("Map Background", null, new Vector3(0, 0, 10));
            background.gameObject.AddComponent<SpriteRenderer>();

            var select = New<script_playerSelect_globals>("Globals");
            for (int i = 0; i < 3; i++) select.gameObject.AddComponent<AudioSource>();
            select.playerObject = new GameObject[5];
            select.pressAObject = new GameObject[5];
            select.playerReadyObject = new GameObject[5];
            for (int n = 1; n <= 4; n++)
            {
                var character = New<script_playerSelect_character>("Player " + n, null, new Vector3(-6 + 3 * n, 0, 0));
                character.playerID = n;
                character.spriteRenderer = New<SpriteRenderer>("Hero Sprite", character.transform);
                select.playerObject[n] = character.gameObject;
                select.pressAObject[n] = Text("Press A " + n, canvas, "Press A to join").gameObject;
                select.playerReadyObject[n] = Text("Ready " + n, canvas, "Ready!").gameObject;
            }
            select.globalInfo = GameAssets.Round;
            select.lib_heroes = GameAssets.Heroes;
            Set(select, "mapOptions", GameAssets.Maps.ToArray());
            Set(select, "UI_mapName", Text("Map Name", canvas));
            Set(select, "spawnedMapBackground", background.gameObject);
        }
    }
}
