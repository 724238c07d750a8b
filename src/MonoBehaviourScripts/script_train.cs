/*
 * Runs a spawned train: for shakeScreenTime seconds it asks Globals to shake the camera every
 * frame. Anything tagged Player, Ramrod or Enemy that enters its trigger has its health set to
 * zero or below, and players and enemies also trigger a random splatter sound.
 */
using UnityEngine;


public class script_train : MonoBehaviour
{
    Globals global;

    /// <summary>
    /// Set by the spawner to +1 or -1; it offsets the enemy's lastShotPosition along x from the
    /// train's position.
    /// </summary>
    public float Direction;
    [SerializeField] float shakeScreenTime = 2;
    [SerializeField] float shakeAmount = -3;

    AudioSource[] splatterSound;
    
    void Awake()
    {

        global = GameObject.Find("Globals").GetComponent<Globals>();

        splatterSound = GetComponents<AudioSource>();
    }

    void Update()
    {

        if(shakeScreenTime > 0)
        {
            shakeScreenTime -= Time.deltaTime;

            global.setCameraShake(shakeAmount);

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            int playerID = other.gameObject.GetComponent<script_playerController>().playerID;

            global.player_health[playerID] = 0;

            // Integer Random.Range excludes its upper bound, so any of the AudioSources attached
            // to this object can play.
            splatterSound[Random.Range(0, splatterSound.Length)].Play();
        }

        if (other.gameObject.tag == "Ramrod")
        {
            other.gameObject.GetComponent<script_ramrod>().health = 0;

        }

        if (other.gameObject.tag == "Enemy")
        {
           other.gameObject.GetComponent<script_enemy>().lastShotExplosive = false;

           other.gameObject.GetComponent<script_enemy>().dropBloodSplatter();

            other.gameObject.GetComponent<script_enemy>().lastShotPosition =
                new Vector3(transform.position.x + Direction, transform.position.y, transform.position.z);

            other.gameObject.GetComponent<script_enemy>().health = -20;

            splatterSound[Random.Range(0, splatterSound.Length)].Play();

        }
    }

}
