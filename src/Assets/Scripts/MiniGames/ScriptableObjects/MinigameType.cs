/*
 * Data asset naming a minigame, its picture and the scene to load.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Create New Minigame")]
public class MinigameType : ScriptableObject
{
    public Sprite picture;
    public string displayName;
    public string sceneName;
}
