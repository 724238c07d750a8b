/*
 * Moves a thrown grenade along a random arc and makes it explode where it lands. Awake picks
 * random vertical and forward speeds and a horizontal direction, and creates a ground marker.
 * Update moves the grenade, slows it, keeps the marker under it, and explodes when it reaches
 * height 0. A trigger hit on an object tagged Wall also makes it explode. Explode spawns the
 * explosion with this damage, hurts every living player within hitRange, and destroys the marker
 * and the grenade.
 */
using UnityEngine;

public class script_bossItem_grenade : MonoBehaviour
{
    [SerializeField]
    GameObject explosionObject;
    [SerializeField]
    GameObject groundIndicatorReference;
    [SerializeField]
    private float damage = 1;

    private GameObject groundIndicator;
    private float ySpeed;
    private float forwardSpeed;
    private float yDecay = 3f;
    private float forwardDecay = 0.3f;
    private Vector3 direction;
    private Globals global;
    private float hitRange = 1.5f;

    private void Awake()
    {
        ySpeed = Random.Range(1f, 2f);
        forwardSpeed = Random.Range(1f, 1.5f);
        // Each component lies within plus or minus forwardSpeed and the vector is not normalized,
        // so throw distance changes with both the direction and the speed.
        direction = new Vector3(Random.Range(-forwardSpeed, forwardSpeed), 0, Random.Range(-forwardSpeed, forwardSpeed));
        global = FindObjectOfType<Globals>();
        groundIndicator = Instantiate(groundIndicatorReference);
    }

    // Update is called once per frame
    void Update()
    {
        float throwSpeedMultiplier = 2;
        Vector3 throwVelocity = direction * forwardSpeed;
        throwVelocity.y = ySpeed;
        throwVelocity *= throwSpeedMultiplier;
        // The multiplier is applied twice, so the position moves at 4 times the base velocity. A
        // ySpeed of 1.5 rises at 6 units per second at first and reaches its peak after 0.5
        // seconds at a decay of 3.
        this.transform.position += throwVelocity * Time.deltaTime * throwSpeedMultiplier;
        forwardSpeed -= forwardDecay * Time.deltaTime;
        // ySpeed is never clamped and turns negative, which brings the grenade back down until the
        // height check fires.
        ySpeed -= yDecay * Time.deltaTime;

        // Forward speed stops at 0 so the grenade doesn't drift backwards.
        if (forwardSpeed < 0) forwardSpeed = 0;

        groundIndicator.transform.position = new Vector3(transform.position.x, 0.01f, transform.position.z);

        if (transform.position.y <= 0f)
        {
            Explode();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Wall")
        {
            Explode();
        }
    }
    private void Explode()
    {
        Instantiate(explosionObject, this.gameObject.transform.position, this.gameObject.transform.rotation).GetComponent<script_explosion>().damage = damage;
        for (int id = 0; id < global.playerCount; id++)
        {
            // Dead players are skipped. The range check is inclusive and measured from the
            // explosion point.
            if (global.playerAlive[id] && Vector3.Distance(transform.position, global.player[id].transform.position) <= hitRange)
            {
                hitPlayerID(id);
            }
        }
        Destroy(groundIndicator);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Plays the hit sound on the Globals AudioSource, shakes the camera, restarts the player's hit
    /// timer, takes off the damage and ends the flawless round.
    /// </summary>
    private void hitPlayerID(int playerID)
    {
        global.GetComponent<AudioSource>().clip = global.lib_sound_playerHit[0];
        global.GetComponent<AudioSource>().Play();
        global.addCameraShake(1f);
        global.player[playerID].GetComponent<script_playerController>().hitTime = global.player_hitTimeMax;
        global.player_health[playerID] -= damage;
        global.flawlessRound = false;
    }
}
