/*
 * Fills one player's store page from shared globals. updateStore looks up the weapon at that
 * player's selected category and slot in the store weapon table, then writes its name, price,
 * description, sprite, category icon and a stats block to the UI. playerID, hidden from the
 * inspector, must be set before updateStore runs, since it indexes every per-player array. The
 * purchase bar fields are left to other code; updateStore only clears their label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class script_storeDisplay : MonoBehaviour {
    //==================================
    // Scripts
    //==================================
    private Globals global;

    //==================================
    // vvv SET IN INSPECTOR vvv
    //==================================
    [HideInInspector]
    public int playerID;

    //Catagory
    public Image catagory;
    [Header("Resources")]
    [SerializeField]
    private Sprite[] catagorySprites;

    //Description
    public TextMeshProUGUI weaponName;
    public TextMeshProUGUI weaponPrice;
    public Image sprite;
    public TextMeshProUGUI weaponDescription;
    public GameObject readyToLeave;
    public TextMeshProUGUI stats;

    //Progress Bar
    public Slider purchaseBar;
    public TextMeshProUGUI purchaseBar_text;
    public Image purchaseBarFill;
    public Color purchaseBar_colorPurchase;
    public Color purchaseBar_colorSell;

    //Player Info
    public Image playerHeadshot;
    public TextMeshProUGUI playerCash;

    private void Awake() {
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    private void Start() {
        readyToLeave.SetActive(false);
    }

    private void Update() {
    }

    public void updateStore() {
        playerHeadshot.sprite = global.player_hero[playerID].headshot;
        // C2 formats the value as currency with two decimals in the current culture, so under
        // en-US 12.5 shows as $12.50.
        playerCash.text = global.player_cash[playerID].ToString("C2");

        //Weapon Name
        string weaponNameString = global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]].name;

        //Weapon Stats
        string weaponPriceString = global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]].price.ToString("C2");
        string weaponDescriptionString = global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]].storeDescription;

        //Stats
        //------------------------
        string primaryCatagory = global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]].primaryCatagory.ToString();
        string secondaryCatagory = global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]].secondaryCatagory.ToString();

        string statsString = "-Stats-\n";

        // weaponType holds the same selected entry that the lookups above repeat, and the stat
        // lines below read from it.
        WeaponType weaponType = global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]];

        //Convert Catagory Strings
        //------------------------
        primaryCatagory = convertCatagoryEnumToString(primaryCatagory);
        secondaryCatagory = convertCatagoryEnumToString(secondaryCatagory);

        // A value of none has no capital letters, so the converter leaves it unchanged and it is
        // dropped here instead of being shown.
        if (secondaryCatagory == "none") {
            secondaryCatagory = "";
        }

        //Fill in Stat Text
        //------------------------
        statsString += string.Format("<color=white>Damage: </color>{0}\n", weaponType.damage);
        statsString += string.Format("<color=white>Reload Speed: </color>{0}\n", weaponType.reloadTime);
        statsString += string.Format("<color=white>Clip: </color>{0}\n", weaponType.clipSize);
        statsString += string.Format("<color=white>Bullet Toughness: </color>{0}\n", weaponType.enemyHitCount);
        statsString += string.Format("<color=white>Bullet Cost: </color>{0}\n", weaponType.bulletsPerShot);
        statsString += string.Format("<color=white>ricochet: </color>{0}\n", weaponType.ricochetTimesBeforeDestroy);
        // The secondary category goes on the last line with no label or trailing newline; it is
        // empty when that category is none.
        statsString += secondaryCatagory;

        //Send info to display
        //------------------------
        catagory.sprite = catagorySprites[global.store_catagorySelected[playerID]];
        weaponName.text = weaponNameString;
        weaponPrice.text = weaponPriceString;
        weaponDescription.text = weaponDescriptionString;
        sprite.sprite = global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]].storeSprite;
        stats.text = statsString;

        //Hold off on progress bar stuff until we know the player has a weapon selected to buy or not
        purchaseBar_text.text = "";
    }

    /// <summary>
    /// Scans from the second character onward and inserts a space before each capital letter, so
    /// HeavyWeapon becomes Heavy Weapon.
    /// </summary>
    public string convertCatagoryEnumToString(string originalString) {
        for (int i = 1; i < originalString.Length; i++) {
            if (char.IsUpper(originalString[i])) {
                originalString = originalString.Insert(i, " ");
                // The extra increment steps past the capital that the insert shifted right, so it
                // is not matched again; the loop bound reads the new length.
                i++;
            }
        }
        return originalString;
    }
}
