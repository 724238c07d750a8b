/*
 * Data asset describing a map: its name, scene, description, planet ID and rotation, and
 * thumbnail.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Map Type")]
public class MapType : ScriptableObject
{
    public string mapName;
    public string mapSceneName;
    public string mapDescription;
    public int planetID;
    public Quaternion planetRotation;
    public Sprite thumbnail;
}
