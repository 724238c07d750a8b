/*
 * Plays a randomly chosen train sound at Start, then after warningTime spawns the matching train
 * prefab as a child of this object. It destroys both once timeBeforeDestroy has elapsed, with
 * Update driving the Waiting, SpawnTrain and WaitToDestroy methods by name through Invoke.
 */
using UnityEngine;


public class script_trainSpawner_customAnimation : MonoBehaviour
{
    [SerializeField] Vector3[] spawnPosition;

    [SerializeField] GameObject[] trainObject;
    [SerializeField] AudioClip[] trainSound;
    int selectedTrainID;


    string state = "Waiting";
    [SerializeField] float warningTime;
    [SerializeField] float timeBeforeDestroy;

    [SerializeField] AudioSource trainSoundSource;

    GameObject spawnedTrain;
    void Start()
    {
        transform.position = Vector3.zero;

        // One random index selects the prefab, the sound and the spawn position, so trainSound and
        // spawnPosition must be at least as long as trainObject.
        selectedTrainID = Random.Range(0, trainObject.Length);

        trainSoundSource.clip = trainSound[selectedTrainID];
        trainSoundSource.Play();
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
        
        //Position
        Vector3 setPosition = spawnPosition[selectedTrainID];

        transform.position = setPosition;
        


        //Spawn
        spawnedTrain = Instantiate(trainObject[selectedTrainID], transform);
        
         


        state = "WaitToDestroy";
    }

    void WaitToDestroy()
    {
        if (timeBeforeDestroy > 0)
        {

            timeBeforeDestroy -= Time.deltaTime;
        }

        else
        {
            Destroy(spawnedTrain);
            Destroy(gameObject);
        }
    }
}
