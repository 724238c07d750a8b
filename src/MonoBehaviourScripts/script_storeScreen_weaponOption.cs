/*
 * Displays one store row: each frame it shows or hides the highlight object and copies the weapon
 * name and row colour, set by the store screen, onto its UI.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class script_storeScreen_weaponOption : MonoBehaviour
{
    public WeaponType thisWeapon;

    public bool selected = false;

    public Color color;

    [SerializeField] TextMeshProUGUI weaponName_text;
    [SerializeField] GameObject selected_object;

    [SerializeField] Image backgroundSprite;




    void Update()
    {
        manualUpdate();
    }

    public void manualUpdate()
    {
        selected_object.SetActive(selected);

        weaponName_text.text = thisWeapon.name;

        backgroundSprite.color = color;
    }
}
