/*
 * Draws one player's store screen every frame from shared Globals state, and also completes
 * purchases and sales. Each frame it reads that player's category and slot selection, then scrolls
 * a window of option rows over the category's weapon list. It copies the highlighted weapon into
 * Globals.store_selectedWeapon and fills the stats and description panels. A signed hold value,
 * store_inputPercent, drives the bar: positive means buying, negative means selling and zero means
 * idle. When the hold reaches plus or minus one, the matching Globals store call runs and the hold
 * is reset to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class script_storeScreen : MonoBehaviour
{
    /// <summary>
    /// Index into every per-player array in Globals, so it must be in range for all of them.
    /// </summary>
    [SerializeField] int playerID;
    Globals global;

    //Description Box
    [Header("Description Box")]

    [SerializeField] Color[] color_slotTextColor;
    [SerializeField] Color[] color_balance;

    [SerializeField] Sprite[] sprite_descriptionBackgrounds;
    [SerializeField] Image image_descriptionBackground;
    [SerializeField] Image image_weaponDisplayed;

    // Buying/Selling Bar
    [SerializeField] RectTransform rect_purchaseBarOutline;
    [SerializeField] RectTransform rect_purchaseBarFill;

    [SerializeField] Image image_purchaseBarFill;
    [SerializeField] Image image_purchaseBarOutline;

    [SerializeField] float purchaseBarFill_max;
    [SerializeField] float purchaseBarOutline_max;

    [SerializeField] Color[] color_purchaseBarFill;
    [SerializeField] Color[] color_purchaseBarOutline;
    [SerializeField] Color[] color_purchaseBarText;

    //Text
    [SerializeField] TextMeshProUGUI text_slotOne;
    [SerializeField] TextMeshProUGUI text_slotTwo;

    [SerializeField] TextMeshProUGUI text_statsLeft;
    [SerializeField] TextMeshProUGUI text_statsRight;
    [SerializeField] TextMeshProUGUI text_description;

    [SerializeField] TextMeshProUGUI text_purchaseBar;
    [SerializeField] TextMeshProUGUI text_balance;

    

    //Selection Side
    [Header("Selection Side")]
    [SerializeField] Sprite[] sprite_selectionSideBackgrounds;
    [SerializeField] Image image_selectionSideBackground;
    [SerializeField] TextMeshProUGUI text_catagoryText;

    [SerializeField] string[] string_catagoryTextOptions;

    [SerializeField] script_storeScreen_weaponOption[] script_storeOptions;
    [SerializeField] Color[] selection_colorOptions;

    /// <summary>
    /// Index in the current category's weapon list that the first option row shows; it is
    /// recomputed on every updateScreen call.
    /// </summary>
    int selection_idOfTop;



    //DEFAULT METHODS

    void Awake()
    {
        // Looks up the shared state by object name, so a GameObject named Globals with that
        // component must exist when this Awake runs.
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    void Update()
    {
        updateScreen();
    }

    /// <summary>
    /// Hex colours spliced into TextMeshPro rich-text color tags for the element line of the stats.
    /// </summary>
    string colorCode_ice = "00FFFB";
    string colorCode_acid = "53FF3D";
    string colorCode_fire = "FF7015";

    string colorCode_electric = "ADFFEE";
    string colorCode_explosive = "FFF57A";

    public void updateScreen()
    {
        // The category index picks parallel entries from the background sprite array and the label
        // array, so both need one entry per category.
        image_selectionSideBackground.sprite = sprite_selectionSideBackgrounds[global.store_catagorySelected[playerID]];
        text_catagoryText.text = string_catagoryTextOptions[global.store_catagorySelected[playerID]];

        // Scrolls so the selected slot sits three rows below the top row; for example, slot 10
        // gives a top of 7, and slot 2 gives -1, which is raised to 0 below.
        selection_idOfTop = global.store_slotSelected[playerID] - 3;

        if (selection_idOfTop < 0)
        {
            selection_idOfTop = 0;
        }


        // Stops scrolling at the end of the category: with a length of 20 the top is at most 12,
        // so slot 18 yields 12 instead of 15.
        if (selection_idOfTop > global.store_catagoryLength[global.store_catagorySelected[playerID]] - 8)
        {
            selection_idOfTop = global.store_catagoryLength[global.store_catagorySelected[playerID]] - 8;
        }



        for (int i = 0; i < script_storeOptions.Length; i++)
        {
            // Row i shows list entry top plus i, and this index must stay inside the category's
            // weapon list.
            int option = i + selection_idOfTop;

            script_storeOptions[i].color = selection_colorOptions[global.store_catagorySelected[playerID]];

            script_storeOptions[i].thisWeapon = global.store_weaponList[global.store_catagorySelected[playerID],
                option];
            

            // Option indices differ per row, so at most one row is flagged, and exactly one when
            // the selected slot is inside the visible window.
            if (global.store_slotSelected[playerID] == option)
            {
                script_storeOptions[i].selected = true;
            }
            else
            {
                script_storeOptions[i].selected = false;
            }
        }

        // The selected inventory slot index chooses the description background sprite.
        image_descriptionBackground.sprite = sprite_descriptionBackgrounds[global.player_weaponInventorySelected[playerID]];

        //Name
        string name_slotOne = "Slot 1 (" + global.player_weaponInventory[playerID,0].name + ")";
        string name_slotTwo = "Slot 2 (" + global.player_weaponInventory[playerID, 1].name + ")";

        text_slotOne.text = name_slotOne;
        text_slotTwo.text = name_slotTwo;

        //Color
        if (global.player_weaponInventorySelected[playerID] == 0)
        {
            // Slot one is the selected inventory slot here, so its label takes the first colour;
            // the else branch swaps the two colours.
            text_slotOne.color = color_slotTextColor[0];
            text_slotTwo.color = color_slotTextColor[1];
        }
        else
        {
            text_slotOne.color = color_slotTextColor[1];
            text_slotTwo.color = color_slotTextColor[0];
        }



        //Stats
        global.store_selectedWeapon[playerID] = 
            global.store_weaponList[global.store_catagorySelected[playerID], global.store_slotSelected[playerID]];

        // The highlighted store entry is written back to Globals.store_selectedWeapon each frame;
        // showingWeapon is that entry, and selectedWeapon is what the player holds in the chosen
        // inventory slot.
        WeaponType showingWeapon = global.store_selectedWeapon[playerID];
        WeaponType selectedWeapon = global.player_weaponInventory[playerID, global.player_weaponInventorySelected[playerID]];


        //TextSetup
        image_weaponDisplayed.sprite = showingWeapon.storeSprite;
        

        text_description.text = "<b>Description: </b>" + showingWeapon.storeDescription;

        // Shown damage adds the explosive damage: damage 10 and explosiveDamage 5 show as Damage:
        // 15, and six bullets per shot would append x 6.
        string statText_left = string.Format("Damage: {0}", (showingWeapon.damage + showingWeapon.explosiveDamage));

        if (showingWeapon.bulletsPerShot > 1)
            statText_left += string.Format(" x {0}", showingWeapon.bulletsPerShot);


        
        statText_left +=
         "\n" + string.Format("Clip: {0}\n", showingWeapon.clipSize) +
            string.Format("Speed: {0} sec\n", showingWeapon.timeBetweenShots) +
            string.Format("Reload: {0} sec", showingWeapon.reloadTime);


        string statText_right =
        string.Format("Knockback: {0}\n", showingWeapon.knockbackAmount) +
        string.Format("Hit Count: {0}\n", showingWeapon.enemyHitCount) +
        string.Format("Ricochet: {0}\n", showingWeapon.ricochetTimesBeforeDestroy);

        // Only the first set flag in the order acid, fire, ice, electric, explosive is shown; with
        // none set, no element line is added.
        if (showingWeapon.isAcid)
            statText_right += "Element: <color=#" + colorCode_acid + ">Acid";

        else if (showingWeapon.isFire)
            statText_right += "Element: <color=#" + colorCode_fire + ">Fire";

        else if (showingWeapon.isIce)
            statText_right += "Element: <color=#" + colorCode_ice + ">Ice";

        else if (showingWeapon.electricShock)
            statText_right += "Element: <color=#" + colorCode_electric + ">Electric";

        else if (showingWeapon.explosive)
            statText_right += "Element: <color=#" + colorCode_explosive + ">Explosive!";


        text_statsLeft.text = statText_left;
        text_statsRight.text = statText_right;

        // Buying branch: the bar width scales with the hold fraction, so 0.5 on a maximum of 200
        // gives a width of 100.
        if (global.store_inputPercent[playerID] > 0)
        {
            float width_fill = purchaseBarFill_max * global.store_inputPercent[playerID];

            Vector2 sizeDelta_fill = rect_purchaseBarFill.sizeDelta;

            sizeDelta_fill.x = width_fill;

            rect_purchaseBarFill.sizeDelta = sizeDelta_fill;

            //Purchase Bar Color
            image_purchaseBarFill.color = color_purchaseBarFill[0];



            float width_outline = purchaseBarOutline_max * global.store_inputPercent[playerID];

            Vector2 sizeDelta_outline = rect_purchaseBarOutline.sizeDelta;

            sizeDelta_outline.x = width_outline;

            rect_purchaseBarOutline.sizeDelta = sizeDelta_outline;

            //Purchase Bar Color
            image_purchaseBarOutline.color = color_purchaseBarOutline[0];


            // lib_weapons[0] stands for an empty slot, and any other weapon in the selected
            // inventory slot blocks buying. The full-slot check comes before the money check, so a
            // full slot shows its message even when the player also cannot afford the weapon.
            if (global.player_weaponInventory[playerID, global.player_weaponInventorySelected[playerID]] != global.lib_weapons[0])
            {
                text_purchaseBar.color = color_purchaseBarText[1];
                text_purchaseBar.text = "Slot Full! Sell Weapon First!";
            }
            else if (global.player_cash[playerID] >= showingWeapon.price)
            {
                text_purchaseBar.color = color_purchaseBarText[0];
                text_purchaseBar.text =
                    "Purchasing " + showingWeapon.name +
                    "  <color=#FF433D>-" + showingWeapon.price.ToString("C2");
            }
            else
            {
                text_purchaseBar.color = color_purchaseBarText[1];
                text_purchaseBar.text = "Not Enough Money!";
            }

            // The purchase repeats the message checks, so it only fires with a full hold, enough
            // cash and an empty selected slot.
            if (global.store_inputPercent[playerID] >= 1
                && global.player_cash[playerID] >= showingWeapon.price
                && global.player_weaponInventory[playerID, global.player_weaponInventorySelected[playerID]] ==
                    global.lib_weapons[0])
            {
                global.store_buyPlayerWeapon(playerID, showingWeapon);

                // Resetting the hold to zero empties the bar, so the purchase condition is not met
                // again unless the hold climbs back to one.
                global.store_inputPercent[playerID] = 0;
            }

        }
        else if(global.store_inputPercent[playerID] < 0)
        {
            // The selling branch mirrors buying with the hold negated, so a hold of -0.25 fills a
            // quarter of each bar in the second colour.
            float width_fill = purchaseBarFill_max * -global.store_inputPercent[playerID];

            Vector2 sizeDelta_fill = rect_purchaseBarFill.sizeDelta;

            sizeDelta_fill.x = width_fill;

            rect_purchaseBarFill.sizeDelta = sizeDelta_fill;

            //Purchase Bar Color
            image_purchaseBarFill.color = color_purchaseBarFill[1];



            float width_outline = purchaseBarOutline_max * -global.store_inputPercent[playerID];

            Vector2 sizeDelta_outline = rect_purchaseBarOutline.sizeDelta;

            sizeDelta_outline.x = width_outline;

            rect_purchaseBarOutline.sizeDelta = sizeDelta_outline;

            //Purchase Bar Color
            image_purchaseBarOutline.color = color_purchaseBarOutline[1];


            if (selectedWeapon != global.lib_weapons[0])
            {
                // The refund shown is the price divided by storeWeaponCashBackMultiplier; a price
                // of 100 with a multiplier of 2 shows +$50.00 in a US culture, since C2 formats
                // currency to two decimals.
                text_purchaseBar.color = color_purchaseBarText[0];
                text_purchaseBar.text = 
                    "Selling " + selectedWeapon.name + 
                    "  <color=#5EFF3D>+" + (selectedWeapon.price/global.storeWeaponCashBackMultiplier).ToString("C2");
            }
            else
            {
                text_purchaseBar.color = color_purchaseBarText[1];
                text_purchaseBar.text = "Slot Empty Nothing To Sell!";
            }


            // A sale needs a hold of -1 or lower and a weapon other than lib_weapons[0] in the
            // selected slot.
            if (global.store_inputPercent[playerID] <= -1
                && global.player_weaponInventory[playerID, global.player_weaponInventorySelected[playerID]] !=
                    global.lib_weapons[0])
            {
                global.store_sellPlayerWeapon(playerID, selectedWeapon);

                global.store_inputPercent[playerID] = 0;
            }


        }
        else
        {
            // Idle: both bars collapse to zero width, and the text shows the highlighted weapon's
            // name and price.
            Vector2 sizeDelta_fill = rect_purchaseBarFill.sizeDelta;

            sizeDelta_fill.x = 0;

            rect_purchaseBarFill.sizeDelta = sizeDelta_fill;



            Vector2 sizeDelta_outline = rect_purchaseBarOutline.sizeDelta;

            sizeDelta_outline.x = 0;

            rect_purchaseBarOutline.sizeDelta = sizeDelta_outline;


            text_purchaseBar.color = color_purchaseBarText[0];
            text_purchaseBar.text = 
                    showingWeapon.name + 
                    "    <color=#5EFF3D>" + showingWeapon.price.ToString("C2");
        }



        //Balance
        text_balance.text = "Balance: " + global.player_cash[playerID].ToString("C2");


        // The balance colour always uses the first entry of color_balance.
        int colorID = 0;

        text_balance.color = color_balance[colorID];


    }

}
