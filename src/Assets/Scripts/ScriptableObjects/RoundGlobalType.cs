/*
 * Shared asset carrying lobby choices, by packed player index, into later scenes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Per Round Global Info")]
public class RoundGlobalType : ScriptableObject
{
    public int playerCount;
    public int[] playerControllerID;
    public bool[] playerUsingController;
    public HeroType[] playerHero;
    public CostumeType[] playerCostume;
    public bool gameLoaded;

    void OnEnable()
    {
        // Keeps the asset from being unloaded as unused, so values survive scene changes.
        hideFlags = HideFlags.DontUnloadUnusedAsset;
    }
}
