/*
 * Picks one minigame at random from the configured list, shows its picture, and loads that
 * minigame's scene three seconds later, while filling four player panels from the score manager
 * found by object name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class script_minigame_randomSelect : MonoBehaviour
{
    [SerializeField] MinigameType[] gameList;

    public Image gameImage;
    MinigameType gameSelected;

    [Header("Scoring")]
    script_minigame_scoremanager currentScoreInfo;
    [SerializeField] Image[] headshot = new Image[4];
    [SerializeField] TextMeshProUGUI[] score = new TextMeshProUGUI[4];

    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so every index from 0 to
        // Length-1 can be chosen.
        gameSelected = gameList[Random.Range(0, gameList.Length)];
        gameImage.sprite = gameSelected.picture;
        Invoke("goToMap", 3.0f);

        currentScoreInfo = GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>();

        SetHeadshots();
        SetScores();

    }
    void goToMap(){
        SceneManager.LoadScene(gameSelected.sceneName);
    }

    void SetHeadshots()
    {
        // Hero slots run 1 to 4 while the UI arrays run 0 to 3, so slot i fills panel i-1; an
        // empty slot keeps its existing headshot and gets blank score text.
        for (int i = 1; i < 5; i++)
        {
            if (currentScoreInfo.playerHeroes[i] != null)
            {
                headshot[i - 1].sprite = currentScoreInfo.playerHeroes[i].headshot;
            }
        }
    }

    void SetScores()
    {
        for (int i = 1; i < 5; i++)
        {
            if (currentScoreInfo.playerHeroes[i] != null)
            {
                score[i - 1].text = "Score: " + currentScoreInfo.points[i - 1].ToString();
            }
            else
            {
                score[i - 1].text = "";
            }
        }
    }
}
