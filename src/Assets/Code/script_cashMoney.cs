/*
 * Coin that first slides out in a random direction, then is pulled toward the nearest living
 * player and paid out on contact. Untraded coins get a random value and pay every player. Coins
 * marked playerTraded keep their set value, use a different material and pay only the nearest
 * player. During intermission untraded coins are pulled in from any distance.
 */
using UnityEngine;

public class script_cashMoney : MonoBehaviour
{
    [SerializeField] public float value;
    [SerializeField] private Material megaMat;
    [SerializeField] private SpriteRenderer render;
    [SerializeField] private Material playerDroppedMat;
    private Globals global;
    private GameObject target;
    AudioSource audio;

    //For fun throw animation
    private float throwTime = 0.3f;
    private bool hasBeenThrown;
    private float throwSpeed = 25f;
    private Vector3 throwDirection;

    public bool playerTraded;
    private int closestPlayerID;

    void Awake() {
        global = GameObject.Find("Globals").GetComponent<Globals>();

        audio = GameObject.Find("Cash Pickup").GetComponent<AudioSource>();

        throwTime = Random.Range(0.2f, 0.45f);
        throwSpeed = Random.Range(20f, 30f);

        // Each component is random in -1 to 1 and the vector is not normalised, so throw lengths
        // vary with direction.
        throwDirection.x = Random.Range(-1f, 1f);
        throwDirection.z = Random.Range(-1f, 1f);
    }

    void Start()
    {
        if(!playerTraded) {
            // Integer Random.Range excludes the top value, so values run from 5 to 10.
            value = Random.Range(5, 11);
        }
        else {
            GetComponent<SpriteRenderer>().material = playerDroppedMat;
        }
        
        
        
    }

    void Update()
    {
        render.enabled = !global.hidePlayer;

        if(!hasBeenThrown) {
            if(throwTime > 0) {
                throwTime -= Time.deltaTime;
            }
            else {
                hasBeenThrown = true;
            }

            // Force shrinks with the remaining throw time, so the coin starts fast and glides to a
            // stop.
            float force = throwTime * throwSpeed;
            Vector3 position = transform.position;

            position.x += throwDirection.x * force * Time.deltaTime;
            position.z += throwDirection.z * force * Time.deltaTime;

            transform.position = position;
        }
        else {
            target = nearestPlayer();
            float distance = Vector3.Distance(transform.position, target.transform.position);
            // Outside intermission the pull acts only within 2 units and speeds up as the coin
            // nears: at 1.5 units away it moves at 0.5, and at 0.5 away it moves at 1.5.
            float speed = 2f - distance;
            float magnetDistance = 2f;
            if(global.intermission && !playerTraded) {
                magnetDistance = 999f;
                // Intermission pulls at 1.5 times the distance, never below 2, so a coin 10 units
                // away starts at 15.
                speed = distance * 1.5f;
                if(speed < 2f) {
                    speed = 2f;
                }
            }

            

            if(distance <= magnetDistance) {
                transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
            }

            // Pickup uses the distance measured before this frame's move.
            if(distance <= 0.1f) {
                pickup();
            }
        }
        
    }

    void pickup() {
        audio.pitch = Random.Range(0.8f, 1.2f);
        audio.Play();

        if(playerTraded) {
            // closestPlayerID was set by this frame's nearestPlayer search.
            global.giveMoneyToPlayer(value, closestPlayerID);
        }
        else {
            global.giveMoneyToAll(value);
        }

        Destroy(gameObject);
    }

    GameObject nearestPlayer() {
        // Takes the first living player as the starting best, then checks only later indices for
        // anyone closer. With nobody alive it returns the Globals object and leaves
        // closestPlayerID unchanged.
        GameObject player = null; //in case none of the player is alive
        float distance = 0;
        int pointOfDifference = 0;
        for(int i = 0; i < global.playerCount; i++) {
            if(global.playerAlive[i]) {
                player = global.player[i];
                distance = Vector3.Distance(transform.position, global.player[i].transform.position);
                pointOfDifference = i;
                closestPlayerID = i;
                break;
            }
        }

        for(int i = pointOfDifference + 1; i < global.playerCount; i++) {
            if(global.playerAlive[i]) {
                float newDistance = Vector3.Distance(transform.position, global.player[i].transform.position);
                if(newDistance < distance) {
                    distance = newDistance;
                    player = global.player[i];
                    closestPlayerID = i;
                }
            }
        }

        if(player != null) {
            return player;
        }
        else {
            return global.gameObject; //never return null, no idea if necisary but just someone will cause a crash
        }
    }
}
