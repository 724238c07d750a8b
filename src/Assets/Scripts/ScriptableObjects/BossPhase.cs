/*
 * Data asset describing one stage of a boss fight: which attack it uses, its timing and shot
 * counts, side items with their delays, the textures, sound and health bar color for that stage,
 * and the knockback applied when the stage begins.
 */
using UnityEngine;

[CreateAssetMenu(fileName="BossPhase")]
public class BossPhase : ScriptableObject
{
    [Tooltip("BossSingleShot\nBossRapidFire")]
    public string action;
    public GameObject item;
    public WeaponType weapon;
    
    public float attackDelay;
    public float attackDistance;
    public int shotCount;
    public float shootDelay;
    public bool sweeping;
    public float sweepingRate;

    public GameObject[] sideItems;
    public float[] sideItemDelays;

    [Header("Animation")]
    public Texture animation_down;
    public Texture animation_front;
    public Texture animation_back;
    public Texture[] animation_windUp;
    public Texture[] animation_attack_front;
    public Texture[] animation_attack_side;
    public Texture[] animation_attack_back;

    [Header("Audio")]
    public AudioClip shootSound;

    [Header("Healthbar")]
    public Color healthbar_color;

    [Header("Knockback On Start")]
    public float knockbackOnStart;
}
