/*
 * Runs the pause menu. Each frame it reads the menu stick and buttons, moves a highlight over the
 * buttons, and on confirm calls the command whose name sits at the same index. Cancel unpauses,
 * and enabling the menu resets the highlight to the first button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class script_pauseMenu : MonoBehaviour
{
    Globals global;

    int selectedSpot = 0;

    [SerializeField] Image[] buttons;
    [SerializeField] TextMeshProUGUI[] buttonText;
    [SerializeField] Sprite buttonUnselected;
    [SerializeField] Sprite buttonSelected;
    [SerializeField] Color color_black;
    [SerializeField] Color color_white;

    string[] command;
    int onPause;

    bool somethingChanged = false;

    bool up = false;
    bool down = false;
    bool left = false;
    bool right = false;
    bool interact = false;
    bool b = false;

    bool stickLocked = false;

    void Awake(){
        global = GameObject.Find("Globals").GetComponent<Globals>();

        // Index i runs the method named here through Invoke, so entry order must match the button
        // order and each string must match a method name exactly.
        command = new string[2] {"command_unpause", "command_exit"};
    }


    void Update()
    {
        updateInput();
        applyInput();

        if(somethingChanged == true){
            updateSprites();
        }
    }

    void OnEnable(){
        selectedSpot = 0;

        updateSprites();
    }

    void updateInput(){
        up = false;
        down = false;
        left = false;
        right = false;
        interact = false;
        b = false;

        // The lock makes one push move the highlight one step; the stick must return between -0.5
        // and 0.5 before the next move registers.
        if(Input.GetAxis("Menu Vertical") >= 0.5f && stickLocked == false){
            up = true;
            stickLocked = true;
        }
        if(Input.GetAxis("Menu Vertical") <= -0.5f && stickLocked == false){
            down = true;
            stickLocked = true;
        }
        if(Input.GetAxis("Menu Vertical") < 0.5f && Input.GetAxis("Menu Vertical") > -0.5f){
            stickLocked = false;
        }

        if(Input.GetButtonDown("Menu A")){
            interact = true;
        }
        if(Input.GetButtonDown("Menu B")){
            b = true;
        }
    }

    void applyInput(){
        // Selecting Buttons

        if(down && selectedSpot > 0){
            selectedSpot -= 1;
            somethingChanged = true;
        }
        if(up && selectedSpot < (buttons.Length - 1)){
            selectedSpot += 1;
            somethingChanged = true;
        }

        if(interact){
            Invoke(command[selectedSpot], 0f);
        }

        if(b){
            command_unpause();
        }
    }

    /// <summary>
    /// Resets every button to unselected first, then marks only the current one, so exactly one
    /// button is highlighted.
    /// </summary>
    void updateSprites(){
        for(int i = 0; i < buttons.Length; i++){
            buttons[i].sprite = buttonUnselected;
            buttonText[i].color = color_white;
        }

        buttons[selectedSpot].sprite = buttonSelected;
        buttonText[selectedSpot].color = color_black;
    }

    void command_unpause(){
        global.pauseGameSwitch();
    }

    void command_exit(){
        global.sceneManage_exitAndSave();
    }
}
