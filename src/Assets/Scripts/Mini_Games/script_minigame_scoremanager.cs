/*
 * Keeps scores and hero choices across scene loads until SelfDestruct removes the object; points
 * use indices 0 to 3, while the hero and active arrays use seats 1 to 4.
 */
using UnityEngine;

public class script_minigame_scoremanager : MonoBehaviour
{
    [Header("Scoring")] // The total ammount of points needed to win the game.
    public int scoreLimit;
    public int[] points = new int[4];
    public bool[] playerActive = new bool[5];
    public HeroType[] playerHeroes = new HeroType[5];

    public HeroType winningHero;
    public int winningID;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void SetPlayersActive(bool[] playersCurrentlyActive)
    {
        playerActive = playersCurrentlyActive;
    }
    public void SetPlayersHeroes(HeroType[] playerCurrentHeroes)
    {
        // Stores the caller's array itself, not a copy, so later edits to either are shared.
        playerHeroes = playerCurrentHeroes;
    }

    public void GivePlayerPoint(int playerID)
    {
        points[playerID] += 1;
    }

    public int[] GetPlayerPoints(){
        return points;
    }

    public void SelfDestruct(){
        Destroy(gameObject);
    }

    public bool CheckIfSomeoneHasWon(){

        // Seats are checked in order and the first to reach the limit wins, so ties go to the
        // lower seat: with scoreLimit 3 and points {1,3,3,0}, winningID becomes 2.
        for(int i = 0; i < 4; i++){
            if(points[i] >= scoreLimit){
                winningHero = playerHeroes[i+1];
                winningID = i+1;
                return true;
            }
        }
        return false;
    }

}
