/*
 * Runs a button-mashing race: every frame a player's minigameControl_a is true adds one to that
 * player's score, stored by playerID, and each player's cash pile rises toward cashPile_endY in
 * proportion to score over winningScore. The first score found at or above winningScore ends the
 * game, awards that player a point in the Score Manager and, three seconds later, loads either the
 * next random minigame or the winner screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class script_minigame_magicBurgerTree : MonoBehaviour
{
    [SerializeField] Text scoreText;
    [SerializeField] float[] score;

    [SerializeField] GameObject[] cashPiles;
    [SerializeField] float cashPile_startY;
    [SerializeField] float cashPile_endY;

    [SerializeField] float winningScore;

    bool wonGame;

    GameObject[] playerObjects;
    script_playerController_minigame[] playerScriptList;
    [SerializeField] bool[] playerActive;

    /// <summary>
    /// Players are found in Awake so Start can size the score array from their count.
    /// </summary>
    void Awake()
    {
                playerObjects = GameObject.FindGameObjectsWithTag("Player");
        playerScriptList = new script_playerController_minigame[playerObjects.Length];
        for(int i = 0; i < playerObjects.Length; i++)
        {
            playerScriptList[i] = playerObjects[i].GetComponent<script_playerController_minigame>();
        }
    }

    void Start()
    {
        score = new float[playerObjects.Length];
        playerActive = GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>().playerActive;
        SetCashPileHeight();
    }

    void Update()
    {
        if(wonGame == false)
        {
            CheckIfScoreIncrease();
            SetCashPileHeight();
            CheckForWinner();
        }
    }
    void CheckForWinner()
    {
        for(int i = 0; i < 4; i++) //Check For WinningPlayers
        {
            if(score[i] >= winningScore)
            {
                // Scores are indexed by playerID while the script array is in find order, so
                // FindIndex converts the winning ID back to an array position.
                int winningIndex = System.Array.FindIndex(playerScriptList, p => p.playerID == i);
                EndGame(winningIndex);  
                return;
            }
        }
    }

    void CheckIfScoreIncrease()
    {
        for(int i = 0; i < playerObjects.Length; i++)
        {
            if(playerScriptList[i].minigameControl_a == true)
            {
                score[playerScriptList[i].playerID] += 1;
            }
        }
    }
        

    void SetCashPileHeight()
    {
        for(int i = 0; i < 4; i++)
        {
            if(cashPiles[i] != null)
            {
                float heightDifference = cashPile_endY - cashPile_startY;

                // Example: start 0, end 10, winningScore 100 and score 25 give 0.25 and a height
                // of 2.5.
                float percentToWinning = score[i] / winningScore; 

                Vector3 cashPilePos = cashPiles[i].transform.position;
                cashPilePos.y = cashPile_startY + (heightDifference * percentToWinning);
                cashPiles[i].transform.position = cashPilePos;
            }
        }
    }

    void EndGame(int winningIndex)
    {
        // Set first so Update stops and the point is awarded once.
        wonGame = true;
        Debug.Log(playerScriptList[winningIndex].heroSelected.name + " Won!");

        Debug.Log(playerScriptList[winningIndex].heroSelected.name + " Won! || " + playerScriptList[winningIndex].playerID);
        int winningPlayerID = playerScriptList[winningIndex].playerID;
        GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>().GivePlayerPoint(winningPlayerID);
        Invoke("ReturnToRandomGame", 3f);

    }
    void ReturnToRandomGame()
    {
        // CheckIfSomeoneHasWon decides between another random minigame and the winner screen.
        if(GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>().CheckIfSomeoneHasWon() == false)
        {
            SceneManager.LoadScene("minigame_randomGameSelect");
            return;
        }
        SceneManager.LoadScene("minigame_displayWinner");
    }
}
