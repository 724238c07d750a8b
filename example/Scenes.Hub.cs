// map_hub: joining, hero and costume select, rank-up notices, the walk to map select.
using UnityEngine;
using UnityEngine.UI;
using static PowerlessHeroes.Example.Build;

namespace PowerlessHeroes.Example
{
    public static partial class Scenes
    {
        static void Hub()
        {
            // GlobalsScene runs first: it builds Globals, the HUD and the filled hero select
            // cards, and returns the HUD that the notice below is parented to.
            Transform hud = GlobalsScene(hub: true);
            Obj("Character Select", null, new Vector3(-3, 0, 0));
            Obj("Map Select", null, new Vector3(0, 0, 6));
            New<MeshRenderer>("Hologram", null, new Vector3(0, 1, 7));

            var notice = New<script_notice>("Notice", hud);
            notice.gameObject.AddComponent<AudioSource>();
            Set(notice, "titleText", Text("Notice Title", notice.transform));
            Set(notice, "descriptionText", Text("Notice Description", notice.transform));
            Set(notice, "backgroundImage", New<Image>("Notice Background", notice.transform));
            // OldWaveLoop gets the same HUD canvas as the notice.
            OldWaveLoop(hud);
        }
    }
}
