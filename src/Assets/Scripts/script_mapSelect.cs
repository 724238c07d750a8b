/*
 * Runs the map picker for up to four controllers. Each frame, playerInput turns D-pad axes into
 * one-frame press events. Up and down step through the maps loaded from Resources, and A or B
 * starts a fade to black toward the chosen map's scene or the hub. The camera and planets ease
 * toward the selected map's globe. When the fade completes, loadScene saves the map's planet ID
 * and rotation to a file, then loads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using System.IO;

public class script_mapSelect : MonoBehaviour
{
    /// <summary>
    /// These hold per-controller D-pad state, indexed 0 to 3.
    /// </summary>
    bool[] control_dUp = new bool[4];
    bool[] control_dDown = new bool[4];
    bool[] control_dLeft = new bool[4];
    bool[] control_dRight = new bool[4];

    /// <summary>
    /// These record that the direction was already held on the previous frame, so a hold counts as
    /// a single press until released.
    /// </summary>
    bool[] control_dpad_upT = new bool[4];
    bool[] control_dpad_downT = new bool[4];
    bool[] control_dpad_leftT = new bool[4];
    bool[] control_dpad_rightT = new bool[4];

    /// <summary>
    /// These are true only on the first frame of a hold; map selection reads only these.
    /// </summary>
    bool[] control_dpad_up_pressed = new bool[4];
    bool[] control_dpad_down_pressed = new bool[4];
    bool[] control_dpad_left_pressed = new bool[4];
    bool[] control_dpad_right_pressed = new bool[4];

    /// <summary>
    /// This is the x spacing between planets; the camera targets x = globeOffset × planetID, so
    /// planet 2 sits at x = 20.
    /// </summary>
    float globeOffset = 10f;
    private MapType[] lib_maps;
    /// <summary>
    /// Starts at 0 and stays within lib_maps, because up and down stop at the ends instead of
    /// wrapping.
    /// </summary>
    private int selectedMap;

    [SerializeField] TextMeshProUGUI ui_map;
    [SerializeField] TextMeshProUGUI ui_description;
    [SerializeField] Image ui_thumbnail;
    [SerializeField] GameObject cameraObject;
    [SerializeField] GameObject[] planetObjects;

    Image fadeToBlack;
    float fadeToBlack_startDelay;
    Color fadeToBlack_color = new Color(0.0f, 0.0f, 0.0f, 1);
    /// <summary>
    /// The overlay starts fully opaque, so the scene opens black and fades in.
    /// </summary>
    float fadeToBlack_value = 1;
    /// <summary>
    /// Alpha changes by 0.75 per second, so a full fade takes about 1.33 s.
    /// </summary>
    float fadeToBlack_speed = 0.75f;
    string fadeToBlack_whereTo = "";

    private void Awake()
    {
        lib_maps = Resources.LoadAll<MapType>("Maps");

        fadeToBlack = GameObject.Find("Fade To Black").GetComponent<Image>();
        fadeToBlack.color = fadeToBlack_color;
        // This starts the fade-in. fadeToBlack_startDelay is 0, so fading begins on the first
        // call.
        FadeFromBlack();
    }

    private void Update()
    {
        // All four controllers are read in the same frame, so two players pressing up together
        // move the selection two maps.
        for (int i = 0; i < 4; i++)
        {
            playerInput(i);
        }

        updateGlobe();

        ui_map.text = lib_maps[selectedMap].mapName;
        ui_description.text = lib_maps[selectedMap].mapDescription;
        ui_thumbnail.sprite = lib_maps[selectedMap].thumbnail;
    }


    /// <summary>
    /// JsonUtility serializes this to the file that script_launchSequence reads back into a class
    /// with the same fields.
    /// </summary>
    class PlanetInfo
    {
        public int planetID;
        public Quaternion planetRotation;
    }
    void loadScene(string sceneName)
    {
        var planetInfo = new PlanetInfo();
        planetInfo.planetID = lib_maps[selectedMap].planetID;
        planetInfo.planetRotation = lib_maps[selectedMap].planetRotation;

        // The file is written under Application.dataPath with no extension; the launch sequence
        // reads it from that exact name.
        File.WriteAllText(Application.dataPath + "/launchSequence_planetInfo", JsonUtility.ToJson(planetInfo));

        SceneManager.LoadScene(sceneName);
    }
    void playerInput(int id)
    {
        // The input axis and button names are numbered 1 to 4.
        int inputID = id + 1; //Input is 1-4 not 0-3
        //Dpad Up
        if (Input.GetAxisRaw("Dpad Vertical " + inputID.ToString()) == 1)
        {
            control_dUp[id] = true;
            // Holding up for three frames gives pressed = true, false, false; releasing clears
            // both flags so the next hold counts again.
            if (!control_dpad_upT[id])
            {
                control_dpad_up_pressed[id] = true;
                control_dpad_upT[id] = true;
            }
            else
            {
                control_dpad_up_pressed[id] = false;
            }
        }
        else
        {
            control_dUp[id] = false;
            control_dpad_upT[id] = false;
            control_dpad_up_pressed[id] = false;
        }

        //Dpad Down
        if (Input.GetAxisRaw("Dpad Vertical " + inputID.ToString()) == -1)
        {
            control_dDown[id] = true;
            if (!control_dpad_downT[id])
            {
                control_dpad_down_pressed[id] = true;
                control_dpad_downT[id] = true;
            }
            else
            {
                control_dpad_down_pressed[id] = false;
            }
        }
        else
        {
            control_dDown[id] = false;
            control_dpad_downT[id] = false;
            control_dpad_down_pressed[id] = false;
        }

        //Dpad Left
        if (Input.GetAxisRaw("Dpad Horizontal " + inputID.ToString()) == -1)
        {
            control_dLeft[id] = true;
            if (!control_dpad_leftT[id])
            {
                control_dpad_left_pressed[id] = true;
                control_dpad_leftT[id] = true;
            }
            else
            {
                control_dpad_left_pressed[id] = false;
            }
        }
        else
        {
            control_dLeft[id] = false;
            control_dpad_leftT[id] = false;
        }

        //Dpad Right
        if (Input.GetAxisRaw("Dpad Horizontal " + inputID.ToString()) == 1)
        {
            control_dRight[id] = true;
            if (!control_dpad_rightT[id])
            {
                control_dpad_right_pressed[id] = true;
                control_dpad_rightT[id] = true;
            }
            else
            {
                control_dpad_right_pressed[id] = false;
            }
        }
        else
        {
            control_dRight[id] = false;
            control_dpad_rightT[id] = false;
        }



        //Control the map selection

        if (control_dpad_up_pressed[id] && selectedMap < lib_maps.Length-1)
        {
            selectedMap += 1;
        }
        if (control_dpad_down_pressed[id] && selectedMap > 0)
        {
            selectedMap -= 1;
        }


        // The IsInvoking checks ignore A or B while either fade is still rescheduling itself,
        // including the opening fade-in.
        if (Input.GetButtonDown("A "+(inputID.ToString())) && !IsInvoking("FadeToBlack") && !IsInvoking("FadeFromBlack"))
        {
            fadeToBlack_whereTo = lib_maps[selectedMap].mapSceneName;
            FadeToBlack();
        }

        if (Input.GetButtonDown("B " + inputID.ToString()) && !IsInvoking("FadeToBlack") && !IsInvoking("FadeFromBlack"))
        {
            fadeToBlack_whereTo = "map_hub";
            FadeToBlack();
        }
    }

    void updateGlobe()
    {
        Vector3 MoveFrom = cameraObject.transform.position;
        // Each planet has a fixed x slot based on its planetID, so maps that share a planet share
        // a camera target.
        Vector3 MoveTo = new Vector3(globeOffset * lib_maps[selectedMap].planetID,0f,0f);

        // Lerping by deltaTime × 7 each frame closes that fraction of the remaining gap. At 60 fps
        // that is about 12% per frame, which gives an ease-out.
        cameraObject.transform.position = Vector3.Lerp(MoveFrom, MoveTo, Time.deltaTime * 7f);

        for(int i = 0; i < planetObjects.Length; i++)
        {
            // Every planet turns toward the selected map's rotation, using the same per-frame
            // easing as the camera.
            planetObjects[i].transform.rotation = Quaternion.Lerp(planetObjects[i].transform.rotation, lib_maps[selectedMap].planetRotation, Time.deltaTime * 7f);
        }
    }

    /// <summary>
    /// Raises alpha by deltaTime × speed, then re-invokes itself after one frame's time until alpha
    /// reaches 1. At that point it clamps to 1 and loads the target scene. It starts from whatever
    /// alpha the fade-in left, normally 0.
    /// </summary>
    void FadeToBlack()
    {
        fadeToBlack_value += Time.deltaTime * fadeToBlack_speed;

        if (fadeToBlack_value < 1f)
        {
            Invoke("FadeToBlack", Time.deltaTime);
        }
        else
        {
            // Clamping keeps the overlay at exactly full opacity even when the last step
            // overshoots past 1.
            fadeToBlack_value = 1f;
            FadeToBlackComplete();
        }
        fadeToBlack_color.a = fadeToBlack_value;
        fadeToBlack.color = fadeToBlack_color;
    }
    void FadeToBlackComplete()
    {
        loadScene(fadeToBlack_whereTo);
    }

    void FadeFromBlack()
    {
        // Any start delay is counted down first, re-invoking each frame, before alpha starts to
        // fall.
        fadeToBlack_startDelay -= Time.deltaTime;
        if (fadeToBlack_startDelay > 0f)
        {
            Invoke("FadeFromBlack", Time.deltaTime);
            return;
        }

        fadeToBlack_value -= Time.deltaTime * fadeToBlack_speed;

        if (fadeToBlack_value > 0f)
        {
            Invoke("FadeFromBlack", Time.deltaTime);
        }
        else
        {
            // Clamping to 0 leaves the overlay fully transparent. No further Invoke is scheduled,
            // which lets the IsInvoking checks accept input again.
            fadeToBlack_value = 0f;
        }
        fadeToBlack_color.a = fadeToBlack_value;
        fadeToBlack.color = fadeToBlack_color;
    }

}
