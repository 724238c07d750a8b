/*
 * Holds a weapon and its clip ammo; Start applies the weapon's spriteMat, so weapon must be set
 * before then.
 */
using UnityEngine;


public class script_weaponObject : MonoBehaviour
{

    public WeaponType weapon;
    SpriteRenderer sprite;

    public int ammoInClip;
    

    void Awake()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    void Start()
    {

        sprite.material = weapon.spriteMat;
    }
   
}
