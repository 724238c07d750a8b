/*
 * Follows the group of living players from above and behind, pulling back as they spread apart,
 * and adds screen shake from the shared shake value in Globals. Each frame it decays that shake
 * value, finds the centre and bounding box of living players and eases a parent object toward a
 * goal point. The camera itself sits at the parent plus a random shake offset, and the parent's
 * pitch eases toward gameRotation.
 */
using UnityEngine;

public class script_camera : MonoBehaviour
{
    Globals global;
    [HideInInspector] public GameObject[] players;
    public GameObject cameraParent;
    public float smooth = 0.3f;
    Vector3 velocity = Vector3.zero;
    public float setDistanceFromPlayer = 7;
    [HideInInspector] public float distanceFromPlayer = 7;
    public Transform storePosition;
    public float storeRotation;
    public float gameRotation;
    private Quaternion rotationGoal;
    public float rotationSpeed;
    private float currentRotation;

    void Awake() {
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    void Start() {
        players = GameObject.FindGameObjectsWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if(currentRotation > 0) {
            currentRotation -= rotationSpeed*Time.deltaTime;
        }
        else {
            currentRotation = 0;
        }
        

        rotationGoal = Quaternion.Euler(gameRotation, 0, 0);

        // Shake amplitude is the shared value capped at camera_maxShake and zeroed while paused.
        // Offsets are random within plus or minus that amount, scaled by 0.3, and applied on X and
        // Z only.
        float shakeMultiplyer = global.camera_cameraShake;

        if(global.world_gamePaused) {
            shakeMultiplyer = 0;
        }

        if(shakeMultiplyer > global.camera_maxShake) {
            shakeMultiplyer = global.camera_maxShake;
        }
        

        float shakeSpeed = 0.3f;
        float xOffset = Random.Range(-shakeMultiplyer, shakeMultiplyer);
        float yOffset = Random.Range(-shakeMultiplyer, shakeMultiplyer);
        float zOffset = Random.Range(-shakeMultiplyer, shakeMultiplyer);

        Vector3 cameraShakeValue = new Vector3(xOffset * shakeSpeed, 0, zOffset * shakeSpeed);

        // Turning screen shake off removes the offset, but the shared value still decays below.
        if(!global.camera_enableScreenShake) {
            cameraShakeValue = Vector3.zero;
        }

        // Exponential decay: shake 1 with decay 5 at 0.02 seconds per frame drops to 0.9, and it
        // snaps to 0 under 0.015 so it does not linger.
        float shakeDecrease = global.camera_cameraShake * global.camera_cameraShakeDecay * Time.deltaTime;
        global.camera_cameraShake -= shakeDecrease;
        if(global.camera_cameraShake < 0.015f) {
            global.camera_cameraShake = 0;
        }

        // firstAlive seeds the bounding box and the height, so the bounds loop below can start
        // after it.
        int countAlive = 0;
        int firstAlive = -1;
        for(int i = 0; i < global.playerCount; i++) {
            if(global.playerAlive[i]) {
                countAlive++;
                if(firstAlive == -1) {
                    firstAlive = i;
                }
            }
        }

        if(countAlive > 0) {
            Vector3 middle = Vector3.zero;
            for(int i = 0; i < global.playerCount; i++) {
                if(global.playerAlive[i]) {
                    middle += global.player[i].transform.position;
                }
            }

            // Only X and Z are averaged; height comes from the first living player.
            middle.x /= countAlive;
            middle.z /= countAlive;
            middle.y = global.player[firstAlive].transform.position.y;

            if(countAlive > 1) {
                float width, height;
                float minX = global.player[firstAlive].transform.position.x;
                float maxX = global.player[firstAlive].transform.position.x;
                float minZ = global.player[firstAlive].transform.position.z;
                float maxZ = global.player[firstAlive].transform.position.z;
                for(int i = firstAlive + 1; i < global.playerCount; i++) {
                    if(global.playerAlive[i]) {
                        float posX = global.player[i].transform.position.x;
                        float posZ = global.player[i].transform.position.z;
                        if(posX < minX) {
                            minX = posX;
                        }
                        if(posX > maxX) {
                            maxX = posX;
                        }
                        if(posZ < minZ) {
                            minZ = posZ;
                        }
                        if(posZ > maxZ) {
                            maxZ = posZ;
                        }
                    }
                }

                width = maxX - minX;
                height = maxZ - minZ;

                // Distance follows the larger of the X and Z spread divided by 0.75, with 25
                // percent extra once that exceeds the base distance. Spreads of 6 and 3 give 8,
                // which is above 7, so the distance becomes 10.
                float goal = Mathf.Max(width, height);
                float divideby = 0.75f; //This is a setting where 75% is like bottom, 25% is like top.
                if(goal == height) {
                    divideby = 0.75f;
                }
                goal = goal / divideby;
                float extraMultiplier = 1.25f; //this just adds a little bit extra 
                if(goal > setDistanceFromPlayer) {
                    distanceFromPlayer = goal * extraMultiplier;
                }
                else {
                    distanceFromPlayer = setDistanceFromPlayer;
                }
            }
            else {
                distanceFromPlayer = setDistanceFromPlayer;
            }

            

            Vector3 cameraGoal = new Vector3();
            cameraGoal.x = middle.x;
            // Moving back in Z and up in Y by the same distance keeps the viewing angle fixed
            // while zooming.
            cameraGoal.z = middle.z - (distanceFromPlayer);
            cameraGoal.y = middle.y + distanceFromPlayer;

            cameraParent.transform.position = Vector3.SmoothDamp(cameraParent.transform.position, cameraGoal, ref velocity, smooth);
            // With no living players this block is skipped and the camera stays put, though the
            // rotation below still eases.
            transform.position = cameraParent.transform.position + cameraShakeValue;

            
        }

        cameraParent.transform.rotation = Quaternion.Lerp(cameraParent.transform.rotation, rotationGoal, rotationSpeed  * Time.deltaTime);
    }

    /// <summary>
    /// Refreshes the tagged player list; Update itself reads player positions from Globals.
    /// </summary>
    public void Reset() {
        players = GameObject.FindGameObjectsWithTag("Player");
    }
}
