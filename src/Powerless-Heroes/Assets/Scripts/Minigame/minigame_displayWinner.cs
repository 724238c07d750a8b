/*
 * Shows the minigame winner's headshot and a "Player N Wins!" line, both read from the object
 * named "Score Manager". After 5 seconds it loads the minigame character select scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scipt_minigame_displayWinner : MonoBehaviour
{
    public Image headshot;
    public TextMeshProUGUI Name;

    void Start()
    {
        script_minigame_scoremanager scoreManager = GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>();

        headshot.sprite = scoreManager.winningHero.headshot;
        Name.text = "Player " + scoreManager.winningID.ToString() + " Wins!";
        // Invoke finds the method by name, so this string must match LoadCharacterSelect.
        Invoke("LoadCharacterSelect", 5f);
    }

    private void LoadCharacterSelect()
    {
        SceneManager.LoadScene("menu_characterSelect_minigame");
    }
}
