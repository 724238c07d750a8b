/*
 * Data asset for a playable hero: its ID, display name, sprites, facing, hit and character-select
 * materials, color and dance frames.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Hero Type")]
public class HeroType : ScriptableObject
{
    [Tooltip("0:Bandoleer\n1:Bipod\n2:Match Grade\n3:Slamfire\n4:Swage\n5:Gwab\n6:X-Ring\n7:DJ Cracky\n8:Bill\n9:Sewer Rat\n10:Santiago\n11:Doglock\n12:Mr. Soviet\n13:Packin Penguin")]
    public int heroID;
    /// <summary>
    /// Hides Object.name; the minigames' heroSelected.name logs read this field.
    /// </summary>
    public string name;
    public Sprite heroSprite;
    public Material facingFront;
    public Material facingBack;
    public Material hit;
    public Material characterSelect;
    public Sprite headshot;
    public Color color;

    [Header("Dancing")]
    public Material[] danceFrames;
}
