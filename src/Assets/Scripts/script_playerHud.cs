/*
 * Shows one player's HUD from the shared Globals each frame: a health bar with a trailing white
 * bar, cash, weapon slot icon, hero headshot and colors, and the held weapon's ammo text. In
 * Start, a HUD whose playerID is not below global.playerCount removes itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class script_playerHud : MonoBehaviour
{
    private Globals global;

    public int playerID;
    public TextMeshProUGUI cashAmount;
    public Image selectedWeapon;
    public Sprite[] selectedWeaponSprites;
    public Slider healthBar;
    public Slider healthbarWhite;

    public Image headshot;
    public TextMeshProUGUI weaponText;

    [Header("Healthbar White Underlay")]
    public float healthbarWhite_speed;
    private float healthbarWhite_value;

    [Header("Colored")]
    public Image healthbarOutline;
    public Image healthbarFill;
    public Image headshotOutline;

    private void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    private void Start()
    {
        //delete if not using this hud.
        if (playerID >= global.playerCount)
        {
            Destroy(this.gameObject);
        }

        healthbarWhite_value = 1;
    }

    /// <summary>
    /// Health is taken as a fraction of default_player_health, and both sliders show that fraction
    /// directly.
    /// </summary>
    private void Update()
    {
        //calculation
        float healthPercentage = global.player_health[playerID] / global.default_player_health;

        //slider
        healthBar.value = (healthPercentage);

        //text box
        //money
        cashAmount.text = global.player_cash[playerID].ToString("C2");

        //selected weapon
        selectedWeapon.sprite = selectedWeaponSprites[global.player_weaponInventorySelected[playerID]];

        //headshot
        headshot.sprite = global.player_hero[playerID].headshot;

        //white slider
        float whiteDif = healthPercentage - healthbarWhite_value;
        // The white bar closes a share of the gap each frame (speed times deltaTime), so it trails
        // behind damage. It snaps to health once it is less than 0.005 above it, which also covers
        // every case where health is above it, so healing raises it at once.
        healthbarWhite_value += whiteDif * Time.deltaTime * healthbarWhite_speed;
        if(healthbarWhite_value - healthPercentage < .005f)
        {
            healthbarWhite_value = healthPercentage; 
        }
        healthbarWhite.value = (healthbarWhite_value);


        //Color Outline
        healthbarOutline.color = global.player_hero[playerID].color;
        healthbarFill.color = global.player_hero[playerID].color;
        headshotOutline.color = global.player_hero[playerID].color;
        
        //selected weapon text
        if (global.player_weaponSelected[playerID] != global.lib_weapons[0])
        {
            // Entry 0 of lib_weapons is treated as the empty slot, which shows "Slot Empty"
            // instead.
            string weaponName = global.player_weaponSelected[playerID].name;
            string remaingAmmo;
            //formats text to apear correctly
            int ammoPoolIndex = global.player_weaponSelected[playerID].catagory - 1;
            // Category 0 shows INF for the reserve; other categories read the reserve pool at
            // index category minus 1, while clip counts are kept per inventory slot.
            if(global.player_weaponSelected[playerID].catagory == 0)
            {
                remaingAmmo = global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] + (" / " + "INF");
            }else
            {
                remaingAmmo = global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] + (" / " + global.player_ammo[playerID, ammoPoolIndex]);
            }
            
            weaponText.text = weaponName + " : " + remaingAmmo;
        }
        else
        {
            weaponText.text = "Slot Empty";
        }
    }
}
