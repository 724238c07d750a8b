/*
 * Spawns one train after a warning delay, moves it across the scene, then removes both the train
 * and itself. Update calls the method named by the state string each frame through Invoke, going
 * from Waiting to SpawnTrain to WaitToDestroy, so the strings must match the method names exactly.
 */
using UnityEngine;

public class script_trainSpawner : MonoBehaviour
{

    public Vector3 spawnPositionRight;
    public Vector3 spawnPositionLeft;

    public GameObject trainObject;
    public float trainSpeed;


    string state = "Waiting";
    public float warningTime;
    public float timeBeforeDestroy;

    GameObject spawnedTrain;

    

    void Start()
    {
        transform.position = Vector3.zero;
    }


    void Update()
    {
        Invoke(state, 0);
    }


    void Waiting()
    {
        if (warningTime > 0)
        {
            warningTime -= Time.deltaTime;
        }

        else
        {
            state = "SpawnTrain";
        }

    }

    void SpawnTrain()
    {
        bool spawnRight = false;
        float direction = -1;

        //Either Right or left spawn Side
        if(Random.Range(0, 100) > 50)
        {
            // Integer Random.Range(0, 100) yields 0 to 99, so values 51 to 99 pick the right side,
            // 49 chances in 100; the speed and direction then flip sign.
            spawnRight = true;
            trainSpeed *= -1;
            direction *= -1;

        }


        
        Vector3 spawnPosition;
        //Position
        if(spawnRight == true)
        {
            spawnPosition = spawnPositionRight;
        }
        else
        {
            spawnPosition = spawnPositionLeft;
        }

        //Rotation
        Quaternion spawnRotation = Quaternion.Euler(0, 0, 0);

        if (spawnRight == false)
        {
            // Left-side trains are turned 180 degrees about Y.
            spawnRotation = Quaternion.Euler(0, 180, 0);
        }

        //Spawn
        spawnedTrain = Instantiate(trainObject, spawnPosition, spawnRotation);
        
        
        //Direction
        spawnedTrain.GetComponent<script_train>().Direction = direction;
        
        state = "WaitToDestroy";
    }

    void WaitToDestroy()
    {
        if (timeBeforeDestroy > 0)
        {
            // The train moves along world x by trainSpeed units per second until timeBeforeDestroy
            // runs out.
            spawnedTrain.transform.position += new Vector3(trainSpeed * Time.deltaTime, 0, 0);
            timeBeforeDestroy -= Time.deltaTime;
        }

        else
        {
            Destroy(spawnedTrain);
            Destroy(gameObject);
        }
    }
}
