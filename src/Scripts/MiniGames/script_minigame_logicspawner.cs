/*
 * Spawns the minigame's logic object after a delay, at start and on each recreateLogic call, while
 * more than one Player-tagged object remains. With one left, that player gets a point, and the
 * score manager's check picks either the winner screen or another random minigame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_minigame_logicspawner : MonoBehaviour
{
    //The minigame's logic (the hot potato bomb), spawned for every round
    [SerializeField] GameObject logicObject;
    [SerializeField] float firstRoundDelay = 1f;

    void Start()
    {
        recreateLogic(firstRoundDelay);
    }

    public void recreateLogic(float delay)
    {
        // Invoke finds SpawnLogic by its name, so this string must follow any rename.
        Invoke("SpawnLogic", delay);
    }

    void SpawnLogic()
    {
        GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
        if (playerObjects.Length > 1)
        {
            Instantiate(logicObject);
            return;
        }

        //Last player standing wins
        int winningPlayerID = playerObjects[0].GetComponent<script_playerController_minigame>().playerID;
        script_minigame_scoremanager scoreManager = GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>();
        scoreManager.GivePlayerPoint(winningPlayerID);
        SceneManager.LoadScene(scoreManager.CheckIfSomeoneHasWon() ? "minigame_displayWinner" : "minigame_randomGameSelect");
    }
}
