/*
 * Runs the game's wave cycle as a string state machine. INTERMISSION counts down or is skipped
 * with Enter, PREWAVE clears the Globals intermission flag and closes the store screens once, and
 * WAVE spawns enemy chunks on timers. A wave ends when every chunk is spent and no Enemy-tagged
 * objects remain. resetValues then clears the chunk arrays, removes ramrods, respawns dead players
 * and returns to INTERMISSION.
 */
using UnityEngine;
using UnityEngine.UI;

public class script_waveController : MonoBehaviour
{
    public Text debug;

    Globals global;
    GameObject[] spawnPoints;

    string state = "INTERMISSION";
    float intermissionTimeMax = 60;
    /// <summary>
    /// The first intermission lasts 180 seconds; later ones reset to intermissionTimeMax, which is
    /// 60 seconds.
    /// </summary>
    float intermissionTime = 180;


    int waveCount = 0;

    GameObject[] enemyObject;

    /// <summary>
    /// The chunk arrays are parallel by slot: enemyObject, chunkSize, chunkCount, chunkTimerMin,
    /// chunkTimerMax and chunkTimer all share one index.
    /// </summary>
    int[] chunkCount = new int[0];
    int[] chunkSize;

    float[] chunkTimerMin;
    float[] chunkTimerMax;
    float[] chunkTimer = new float[0];

    bool spawnedAll =  false;

    void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();

        spawnPoints = GameObject.FindGameObjectsWithTag("Spawner");

    }


    void Start()
    {

        global.intermission = true;

    }


    void Update()
    {

        if(state == "INTERMISSION")
        {
            state_intermission();
        }

        else if(state == "PREWAVE")
        {
            state_prewave();

        }
        else if (state == "WAVE")
        {
            state_wave();

        }


    }

    void state_intermission()
    {

        if (Input.GetKeyDown(KeyCode.Return))
        {
            intermissionTime = 0;
        }

        if (intermissionTime > 0)
        {
            intermissionTime -= Time.deltaTime;
        }
        else
        {
            state = "PREWAVE";
        }
    }

    void state_prewave()
    {
        global.intermission = false;

        global.hud_store_closeAll();

        Debug.Log("Close Store");

        state = "WAVE";
        
    }

    void state_wave()
    {

        
        string debugText = "false";
        // The debug text shows whether spawning is done and how many Enemy-tagged objects exist,
        // for example true : 4.
        int enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;

        if (spawnedAll == true)
        {
            debugText = "true";
        }


        debug.text = string.Format("{0} : {1}", debugText, enemyCount);


        //If not done spawning all enemies
        if (spawnedAll == false)
        {
            for(int i = 0; i < chunkTimer.Length; i++)
            {
                chunkTimer[i] -= Time.deltaTime;

                //If Chunk Needs to be spawned
                if (chunkTimer[i] <= 0 && chunkCount[i] > 0)
                {
                    // A slot spawns whenever its timer reaches zero and it still has chunks left;
                    // spawnChunk then re-arms the timer.
                    spawnChunk(i);

                }
            }


        }

        //If Done Spawning All
        int spawnComplete = 0;

        for (int i = 0; i < chunkCount.Length; i++)
        {
           if (chunkCount[i] <= 0)
            {
                spawnComplete++;
            }
        }

        // With empty chunk arrays both counts are zero, so the wave counts as fully spawned at
        // once.
        if(spawnComplete >= chunkCount.Length)
        {
            spawnedAll = true;
        }        

        

        //If All Enemies Are Destroyed 
        int enemiesLeft = GameObject.FindGameObjectsWithTag("Enemy").Length;
        
        if (enemiesLeft <= 0 && spawnedAll == true)
        {
            resetValues();
        }
    }

    void resetValues()
    {

        enemyObject = new GameObject[0];

        chunkSize = new int[0];

        chunkTimerMin = new float[0];
        chunkTimerMax = new float[0];
        chunkTimer = new float[0];


        chunkCount = new int[0];
        spawnedAll = false;


        // Ramrods left from the finished wave are removed before the intermission starts.
        destroyRamrods();


        waveCount += 1;

        
        intermissionTime = intermissionTimeMax;
        global.intermission = true;

        global.spawnDeadPlayers();

        state = "INTERMISSION";
    }

    void spawnChunk(int slot)
    {
        //Then Iterate Through For Each Enemy In Chunk
        for (int i = chunkSize[slot]; i > 0; i--)
        {
            //Random Spawn Position
            int randomSpawner = Random.Range(0, spawnPoints.Length);

            // Each enemy uses its own random Spawner-tagged point found in Awake, so a chunkSize
            // of 3 places three enemies, possibly at different points.
            Vector3 position = spawnPoints[randomSpawner].transform.position;


            //Rotation
            Quaternion rotation = Quaternion.Euler(0, 0, 0);


            Instantiate(enemyObject[slot], position, rotation);
            Debug.Log("Created " + enemyObject[slot].name);
        }

        
        chunkCount[slot] -= 1;
        // Float Random.Range includes both ends, so the next chunk comes after between
        // chunkTimerMin and chunkTimerMax seconds.
        chunkTimer[slot] = Random.Range(chunkTimerMin[slot], chunkTimerMax[slot]);
    }


    void destroyRamrods()
    {
        GameObject[] ramrods = GameObject.FindGameObjectsWithTag("Ramrod");

        foreach (GameObject ramrod in ramrods)
        {
            ramrod.GetComponent<script_ramrod>().destroySelf();
        }

    }
}
