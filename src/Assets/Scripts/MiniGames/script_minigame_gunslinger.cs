/*
 * Runs a last-player-standing shootout: at Start it gathers every object tagged Player and hands
 * each one a single bullet, then each frame checks ammo and the live player count. When every
 * remaining player has emptied both ammo and clip, everyone is given one bullet again; when one
 * tagged player is left, that player gets a point from the Score Manager and, three seconds later,
 * the next scene is chosen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_minigame_gunslinger : MonoBehaviour
{
    GameObject[] playerObjects;
    int playerCount;
    script_playerController_minigame[] playerScriptList;

    bool gameWon;
    [SerializeField] AudioSource audio_giveEveryoneBullet;

    void Start()
    {
        playerObjects = GameObject.FindGameObjectsWithTag("Player");
        playerCount = playerObjects.Length;
        Debug.Log("Player Count: " + playerCount);

        playerScriptList = new script_playerController_minigame[playerObjects.Length];
        for(int i = 0; i < playerObjects.Length; i++)
        {
            playerScriptList[i] = playerObjects[i].GetComponent<script_playerController_minigame>();
        }

        GiveEveryoneBullet();
    }

    
    void Update()
    {
        if(gameWon == false)
        {
            GameLogic();
        }
    }

    void GameLogic()
    {
        int emptyCount = 0;
        for(int i = 0; i < playerScriptList.Length; i++)
        {
            // Null entries are skipped; Unity's overloaded comparison makes destroyed players
            // compare equal to null, so only players still present are counted.
            if(playerScriptList[i] != null && playerScriptList[i].ammo <= 0 && playerScriptList[i].ammoInClip <= 0)
                emptyCount += 1;
        }

        // Compared against a fresh tag count rather than the array length, so players no longer
        // tagged Player don't block the reload.
        if(emptyCount == GetPlayerCount())
        {
            GiveEveryoneBullet();
        }

        if(GetPlayerCount() == 1) //GAME WON
        {
            GameWon();
        }
    }

    void GameWon()
    {
        // Set first so Update stops calling GameLogic and the point is given only once.
        gameWon = true;
        script_playerController_minigame winningScript = GameObject.FindGameObjectWithTag("Player").GetComponent<script_playerController_minigame>();
        Debug.Log(winningScript.heroSelected.name + " Won! || " + winningScript.playerID);
        int winningPlayerID = winningScript.playerID;
        GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>().GivePlayerPoint(winningPlayerID);
        Invoke("ReturnToRandomGame", 3f);
    }

    void ReturnToRandomGame()
    {
        if(GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>().CheckIfSomeoneHasWon() == false)
        {
            SceneManager.LoadScene("minigame_randomGameSelect");
            return;
        }
        SceneManager.LoadScene("minigame_displayWinner");
    }

    void GiveEveryoneBullet()
    {
        audio_giveEveryoneBullet.Play();
        for(int i = 0; i < playerScriptList.Length; i++)
        {
            playerScriptList[i].ammoInClip = 1;
        }
    }

    int GetPlayerCount()
    {
        GameObject[] listOfPlayers = GameObject.FindGameObjectsWithTag("Player");
        return listOfPlayers.Length;
    }
}
