/*
 * Runs the hot potato bomb: on Awake it collects every Player-tagged object, looks up the Logic
 * Spawner and hands the bomb to a random player. Each frame it follows the holder, lets A presses
 * pass or grab the bomb within maxDistanceToPass, and counts down while beeping; at zero it
 * destroys the holder, asks the logic spawner to recreate the round logic after 0.1 seconds and
 * destroys itself. passBomb moves the speed boost so only the holder has it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_minigame_hotpotato_bomb : MonoBehaviour
{
    [HideInInspector] public script_minigame_logicspawner logicController;
    GameObject[] playerList;
    int playerCount;
    script_playerController_minigame[] playerScriptList;

    int playerHoldingID;
    GameObject playerHolding;
    public float timeRemaining;
    public AudioSource beepSound;
    float timeBeforeNextBeep;

    public Vector3 bombOffset;
    public float speedBoostWhenHoldingBomb;
    public float maxDistanceToPass;

    void Awake()
    {
        logicController = GameObject.Find("Logic Spawner").GetComponent<script_minigame_logicspawner>();
        playerList = GameObject.FindGameObjectsWithTag("Player");

        playerCount = playerList.Length;
        playerScriptList = new script_playerController_minigame[playerList.Length];
        for(int i = 0; i < playerList.Length; i++)
        {
            playerScriptList[i] = playerList[i].GetComponent<script_playerController_minigame>();
        }

        // Random.Range with int bounds excludes the upper bound, so the pick is a valid index from
        // 0 to Length - 1.
        passBomb(Random.Range(0, playerList.Length));
    }

    void Update()
    {
        transform.position = playerHolding.transform.position + bombOffset;


        //Pass Bomb
        for(int i = 0; i < playerCount; i++)
        {
            if(playerScriptList[i].minigameControl_a == true)
            {
                // The holder pressing A throws to the nearest other player; anyone else pressing A
                // takes the bomb if close enough. Players farther than 100 units are never picked
                // as nearest.
                if(i == playerHoldingID) //Pass Bomb To Closet Player On A
                {
                    float distance = 100f;
                    int closestPlayerBeingHeld = 0;
        
                    for(int x = 0; x < playerCount; x++)
                    {
                        if(x != playerHoldingID)
                        {
                            if(Vector3.Distance(playerHolding.transform.position, playerList[x].transform.position) < distance)
                            {
                                closestPlayerBeingHeld = x;
                                distance = Vector3.Distance(playerHolding.transform.position, playerList[x].transform.position);
                            }
                        }
                    }
                    if(distance <= maxDistanceToPass)
                    {
                        passBomb(closestPlayerBeingHeld);
                    }
                }
                else
                {
                    if(Vector3.Distance(playerList[i].transform.position, playerHolding.transform.position) <= maxDistanceToPass)
                        passBomb(i);
                }
            }
        }


        timeRemaining -= Time.deltaTime;
        timeBeforeNextBeep -= Time.deltaTime;
        
        if(timeBeforeNextBeep <= 0)
        {
            beepSound.Play();
            // The interval shrinks with remaining time, so beeps speed up: 12 seconds left gives a
            // 2 second wait, 3 seconds left gives 0.5.
            timeBeforeNextBeep = (timeRemaining /6f);
        }

        if(timeRemaining <= 0)
        {
            Destroy(playerHolding);
            logicController.recreateLogic(.1f);
            Destroy(gameObject);
        }
    }

    void passBomb(int playerID)
    {
        playerHoldingID = playerID;
        playerHolding = playerList[playerID];

        for(int i = 0; i < playerList.Length; i++)
        {
            // Clears every boost first so the previous holder loses its speed.
            playerScriptList[i].access_speedBoost = 0;
        }

        playerScriptList[playerHoldingID].access_speedBoost = speedBoostWhenHoldingBomb;
    }
}
