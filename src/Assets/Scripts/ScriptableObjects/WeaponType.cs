using UnityEngine;

/// <summary>
/// Every tunable of one weapon, grouped by header into what the player, the bullet and the hit
/// enemy receive.
/// </summary>
[CreateAssetMenu(menuName = "Weapon")]
public class WeaponType : ScriptableObject
{
    /// <summary>
    /// Hides UnityEngine.Object.name, so it is separate from the asset's file name.
    /// </summary>
    public string name;
    public bool hide;

    public Material spriteMat;

    /// <summary>
    /// Plain int using the tooltip numbering, independent of the two enums below.
    /// </summary>
    [Tooltip("0. Pistol\n1. Shotgun\n2. Machine Gun\n3.Hitech")]
    public int catagory;

    public enum weaponPrimaryCatagory
    {
        /// <summary>
        /// Value 0, so a new asset defaults to HeavyHitter.
        /// </summary>
        HeavyHitter,
        GeneralPurpose,
        BulletSprayer,
        Trap,
        Healing
    }
    public enum weaponSecondaryCatagory
    {
        /// <summary>
        /// Value 0, so a new asset defaults to no secondary category.
        /// </summary>
        none,
        Explosive,
        Fire,
        Ice,
        Acid,
        Electric,
        InstantShot,
        Bouncy
    }
    
    /// <summary>
    /// Unity serializes by field name, so renaming these fields loses the values already set on
    /// weapon assets.
    /// </summary>
    public weaponPrimaryCatagory primaryCatagory;
    public weaponSecondaryCatagory secondaryCatagory;
    
    public int price;
    public Sprite storeSprite;
    [TextArea(3, 5)]
    public string storeDescription;

    [Header("Animation")]
    public bool animationStopsWhenReleased;
    public Sprite[] spriteFrames;
    public Material[] matFrames;

    [Header("Ammo")]
    public BulletType bulletType;

    [Header("Effects")]
    public bool explosive;
    public bool tinyExplosion;
    [Tooltip("Leave Blank For Normal")]
    public GameObject[] explosionObject;
    public float explosiveDamage;

    [Header("Important Stats")]
    public float damage; //Damage to enemies
    
    public int clipSize; //How many bullets can the gun hold at a time
    public int bulletsPerShot; //How many bullets does the gun shoot at a time
    public float timeBetweenShots; //Fire Rate
    public float reloadTime;
    public int enemyHitCount; //How many enemies can the bullet hit? -1 for infinite

    [Header("To Player")]
    public bool automatic; //Is the gun automatic or needs player to spam the trigger?
    [Tooltip("SINGLE SHOT\nLow: 1\nHigh: 7\n\nAUTOMATIC\nLow: .75\nHigh: 1.5")]
    public float knockbackAmount; //Knockback to player
    public bool damageInDPS; //Should damge be multiplied by time since last shot?

    [Header("To Bullet")]
    [Tooltip("How many bullets are consumed from clip each shot")]
    public int ammoCostPerShot; //How many bullets are used from clip per shot.
    public float bulletTimeAlive;
    public float bulletSpeed;
    /// <summary>
    /// Fraction, so 0.2 means up to 20%.
    /// </summary>
    [Range(0f, 1f)]
    public float bulletSpeedVarient; //How off in percent can the speed be
    [Tooltip("Multiplier for raising (-) or falling (+)")]
    public float fallSpeed; //Can the bullets fall or rise?

    public bool spawnsObjectWhenHitsGround;
    public GameObject objectToSpawnWhenHitsGround;

    public bool fade; //Does it fade?
    public float accuracyOffset;
    public float bulletKnockback;
    public bool canReHitEnemy;

    [Header("Rotation")]
    [Tooltip("How many degrees of range can the bullet rotate while moving?")]
    public float bulletRotationRange;

    [Tooltip("Does the bullet randomly change rotation direction?")]
    public bool randomRotationChange;
    /// <summary>
    /// Percent on a 1-100 scale, unlike the 0-1 fractions used elsewhere.
    /// </summary>
    [Tooltip("Percent chance bullet changes direction. 1-100")]
    public float randomRotationChangeChance;

    [Header("Ricochet")]
    public bool ricochet;
    public int ricochetTimesBeforeDestroy;

    [Header("Electrical")]
    public AudioClip electricalSound;
    public bool electricShock;
    public int electricShockEnemyCount; //How many enemies to inflict
    public float electricShockRefreshRate; //Dont hit same enemy by the same bullet in x amount of seconds
    public float electricShockReach; //How close to nearby enemies to shock
    public GameObject electrickShockObject;

    [Header("Elemental")]
    public bool isFire;
    public bool isIce;
    public bool isAcid;

    [Header("Elemental Time")]
    public float time_onFire;
    public float time_onIce;
    public float time_onAcid;

    [Header("Elemental Effects")]
    public float damage_onFire; //Damage done per second
    /// <summary>
    /// Fraction: 0.3 means slowed by 30%.
    /// </summary>
    [Range(0f, 1f)]
    public float percentSlowed_onIce;
    /// <summary>
    /// By the tooltip's scale, 0.5 gives 1.5x damage.
    /// </summary>
    [Tooltip("1 = 100% bonus meaning double damage")]
    public float percentWeakened_onAcid;

    [Header("Drops GameObject?")]
    public bool dropsObject;

    [Header("Audio And Visual")]
    public AudioClip sound_shoot;
    public float cameraShake;

    [Header("Random Stuff")]
    public bool holyDamage;
    public bool makeover;
    public bool haircut;
    public bool boomerang;
}
