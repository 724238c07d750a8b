/*
 * Plays one explosion's effects when it spawns. Awake adds screen shake to the shared Globals,
 * scaled by the size flags, and plays a sound. Start spawns a damage box at ground level, passes
 * it this explosion's damage and shooter ID, and schedules its own removal after three seconds.
 */
using UnityEngine;

public class script_explosion : MonoBehaviour
{
    Globals global;
    public GameObject collisionBox;
    public int idOfPlayerWhoShot;

    public float damage;

    [SerializeField] bool small;
    [SerializeField] bool mid;

    [SerializeField] bool tinySound = false;


    void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();

        if (global.camera_enableScreenShakeFromGuns)
        {
            // mid is checked before small, so with both flags set the 0.2 shake wins; with neither
            // set the full 1.5 is added.
            if(mid) global.camera_cameraShake += 0.2f;
            else if(small) global.camera_cameraShake += 0.08f;
            else global.camera_cameraShake += 1.5f;
        }


        if (tinySound)
        {
            global.soundControl_playExplosion_tiny();   
        }
        else
        {
            global.soundControl_playExplosion_mid();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Invoke("destroySelf", 3f);

        //Create Invisable Box for Do Damage
        Vector3 createSpot = transform.position;
        // Setting y to 0 puts the damage box on the ground plane at whatever height the explosion
        // spawned.
        createSpot.y = 0f;

        Quaternion rot = Quaternion.Euler(0f, 0f, 0f);

        var go = Instantiate(collisionBox, createSpot, rot);
        go.GetComponent<script_explosionDamageEnemy>().damage = damage;
        go.GetComponent<script_explosionDamageEnemy>().idOfPlayerWhoShotMe = idOfPlayerWhoShot;
    }
    
    void destroySelf()
    {
        Destroy(gameObject);
    }

}
