/*
 * A falling hazard. It starts at startHeight above startingPosition and drops at fallSpeed units
 * per second. On reaching y 0 it lands once: it snaps to the ground, switches sprite, shakes the
 * camera, spawns a ground crack and damages each living player within 0.45 units. Bullets (through
 * hitByBullet) and "Player Explosion" triggers reduce its health. Once health is at or below zero
 * it removes itself and its crack.
 */
using UnityEngine;

public class script_ramrod : MonoBehaviour
{
    private Globals global;
    private AudioSource[] hitSounds = new AudioSource[5];
    private AudioSource landSound;
    public float damage;
    public GameObject groundCrack;
    private GameObject spawnedGroundCrack;

    /// <summary>
    /// Must be set before Start runs. script_ramrodWarning sets it right after instantiating.
    /// </summary>
    [HideInInspector]
    public Vector3 startingPosition;
    Vector3 endPosition;

    public float startHeight;
    public float fallSpeed;

    public Material fallingSprite;
    public Material landedSprite;
    public SpriteRenderer spriteRenderer;
    public float cameraShake;
    public float health;
    public bool hitGround = false;
    
    /// <summary>
    /// Needs at least six AudioSources in component order: the first five are hit sounds, and the
    /// sixth is the landing sound.
    /// </summary>
    void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();

        AudioSource[] audioSources = GetComponents<AudioSource>();
        hitSounds[0] = audioSources[0];
        hitSounds[1] = audioSources[1];
        hitSounds[2] = audioSources[2];
        hitSounds[3] = audioSources[3];
        hitSounds[4] = audioSources[4];

        landSound = audioSources[5];
    }
    void Start()
    {
        
        Vector3 spawnYPos = startingPosition;
        spawnYPos.y = startHeight;
        endPosition = spawnYPos;
        endPosition.y = 0;

        transform.position = spawnYPos;
        spriteRenderer.material = fallingSprite;
    }
    
    void Update()
    {
        // With a large fallSpeed, one frame can carry the object below 0. The landing branch then
        // snaps it back to endPosition.
        if(transform.position.y > 0)
        {
            transform.position -= new Vector3(0, fallSpeed * Time.deltaTime, 0);
        }
        else
        {
            // hitGround makes the landing effects and the damage check happen on a single frame
            // only.
            if (!hitGround)
            {
                landSound.pitch = Random.Range(0.9f, 1.1f);
                landSound.Play();
                spriteRenderer.material = landedSprite;
                transform.position = endPosition;
                global.addCameraShake(cameraShake);
                hitGround = true;
                // deleteCollision removes the second BoxCollider on the object, so the order of
                // colliders on the prefab matters.
                Invoke("deleteCollision", 0.01f);
                spawnedGroundCrack = Instantiate(groundCrack, transform.position, transform.rotation);
                // Checked only once, at landing. A player who walks in afterwards is not hit.
                for (int i = 0; i < global.playerCount; i++)
                {
                    if (global.playerAlive[i])
                    {
                        if (Vector3.Distance(global.player[i].transform.position, transform.position) <= 0.45f)
                        {
                            hitPlayer(i);
                        }
                    }
                }
            }
        }
        // selfdestruct
        if(health <= 0)
        {
            destroySelf();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player Explosion")
        {
            health -= other.GetComponent<script_explosionDamageEnemy>().damage;
        }
        
    }
    /// <summary>
    /// Plays that player's hit clip on Globals' AudioSource and shakes the camera twice as hard as
    /// the landing. It subtracts damage from the player's health and sets the player's hitTime to
    /// the global maximum.
    /// </summary>
    void hitPlayer(int playerID)
    {
        global.GetComponent<AudioSource>().clip = global.lib_sound_playerHit[playerID];
        global.GetComponent<AudioSource>().Play();
        global.addCameraShake(cameraShake * 2);
        global.player_health[playerID] -= damage;
        global.player[playerID].GetComponent<script_playerController>().hitTime = global.player_hitTimeMax;
    }

    public void hitByBullet(float damageDone)
    {
        audioPlayHit();
        health -= damageDone;
    }

    void audioPlayHit()
    {
        // The integer form of Random.Range excludes its upper bound, so this picks index 0 to 4.
        int soundID = Random.Range(0, 5);
        hitSounds[soundID].Play();
    }
    void deleteCollision()
    {
        Destroy(gameObject.GetComponents<BoxCollider>()[1]);
    }
    /// <summary>
    /// Also removes the ground crack spawned at landing.
    /// </summary>
    public void destroySelf()
    {
        Destroy(spawnedGroundCrack);
        Destroy(gameObject);
    }
}
