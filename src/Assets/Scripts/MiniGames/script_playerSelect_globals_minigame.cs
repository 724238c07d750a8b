/*
 * Runs the minigame lobby where up to four controllers join, pick heroes and mark themselves
 * ready. Slots are numbered 1 to 4, matching the controller number in the input names, and the
 * Update loops leave index 0 of the five-element arrays unused. Awake replaces any previous Score
 * Manager; Update handles joining, scrolling through lib_heroes and showing the sprite and ready
 * boxes, then calls startMatch once every joined slot is ready. startMatch hands the choices to
 * the Score Manager and the shared RoundGlobalType asset before loading the random game select
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_playerSelect_globals_minigame : MonoBehaviour
{
    public GameObject ScoreManagerPrefab;
    [HideInInspector] public script_minigame_scoremanager ScoreManagerScript;
    [SerializeField] bool[] playerActive = new bool[5]; //Which players have started the game
    [SerializeField] bool[] controllerTaken = new bool[5]; //Which controllers are assigned to players
    [SerializeField] int[] playerController = new int[5]; //ID of actual controller
    [SerializeField] int[] controllerControlsPlayer = {-1, -1, -1, -1, -1}; //ID of player being controlled
    bool[] playerUsingController = {true,true,true,true,true}; //Are they using a controller == True
    private int playerCount;
    public GameObject[] playerObject; //Display actual object when activated
    public GameObject[] pressAObject; //Display press A until pressed
    public GameObject[] playerReadyObject; //Ready object displayed when pressed select next
   
    public RoundGlobalType globalInfo;
    public HeroType[] playerHero = new HeroType[5]; //Which hero is being selected
    public HeroType[] lib_heroes; //The list of heroes available
    int[] playerHeroIndex = new int[5]; //Current index int for hero selection
    public bool[] playerReady = {true, true, true, true}; //This include CPU so if cpu is not active it must be ready

    private AudioSource audio_join;
    private AudioSource audio_scroll;
    private AudioSource audio_ready;


    /// <summary>
    /// Per-slot latches for the stick directions: set when a stick passes 0.5 either way and
    /// cleared when it returns to the dead zone, so a held stick scrolls only once.
    /// </summary>
    private bool[] upT = new bool[5];
    private bool[] downT = new bool[5];
    private bool[] rightT = new bool[5];
    private bool[] leftT = new bool[5];

    void Awake()
    {
        // Expects at least three AudioSource components on this object, taken in component order
        // as the join, scroll and ready sounds.
        AudioSource[] audios = gameObject.GetComponents<AudioSource>();
        audio_join = audios[0];
        audio_scroll = audios[1];
        audio_ready = audios[2];

        // Any Score Manager left from an earlier match is destroyed so a new one starts with fresh
        // scores; the new instance is renamed because the minigames look it up by the name Score
        // Manager.
        if(GameObject.Find("Score Manager") != null)
        {
            Destroy(GameObject.Find("Score Manager"));
        }
        ScoreManagerScript = Instantiate(ScoreManagerPrefab).GetComponent<script_minigame_scoremanager>();
        ScoreManagerScript.gameObject.name = "Score Manager";
    }

    
    void Start()
    {
        // Clears the first four entries of the shared asset, which keeps its values between
        // scenes.
        for (int i = 0; i < 4; i++)
        {
            globalInfo.playerControllerID[i] = 0;
            globalInfo.playerUsingController[i] = false;
        }

        // Every slot starts hidden, showing the press-A prompt, not ready and with no controller.
        for(int x = 1; x <= 4; x++)
        {
            playerObject[x].SetActive(false);
            pressAObject[x].SetActive(true);
            playerReady[x] = false;
            controllerControlsPlayer[x] = -1;
        }
    }

    
    void Update()
    {
        //Join Or Toggle Ready
        for(int i = 1; i <= 4; i++)
        {
            // The first press on controller i joins slot i; any later press flips that slot's
            // ready state.
            if(Input.GetButtonDown("A " + i))
            {
                if(playerActive[i] == false)
                {
                    playerActive[i] = true;
                    playerUsingController[i] = true;
                    playerController[i] = i;
                    Debug.Log("Controller " + i + " Pressed A");
                }
                else
                {
                    playerReady[i] = !playerReady[i];
                }
            }                
        }
        //Change Characters
        for(int i = 1; i <= 4; i++)
        {
            if(playerActive[i] == true)
            {
                bool scrollUp = false;
                bool scrollDown = false;

                // Example: a stick at 0.8 with upT clear scrolls once and sets upT; staying at 0.8
                // does nothing more until the value falls between -0.5 and 0.5, which clears both
                // latches.
                if (Input.GetAxis("Vertical " + i) > .5 && upT[i] == false)
                {
                    scrollUp = true;
                    upT[i] = true;
                }
                else
                {
                    scrollUp = false;
                }

                if (Input.GetAxis("Vertical " + i) < -.5 && downT[i] == false)
                {
                    scrollDown = true;
                    downT[i] = true;
                }
                else
                {
                    scrollDown = false;
                }

                if (Input.GetAxis("Vertical " + i) < .5 && Input.GetAxis("Vertical " + i) > -.5)
                {
                    downT[i] = false;
                    upT[i] = false;
                }
                


                //This is unused....
                if (Input.GetAxis("Horizontal " + i) > .5 && rightT[i] == false)
                {
                    rightT[i] = true;
                }

                if (Input.GetAxis("Horizontal " + i) < -.5 && leftT[i] == false)
                {
                    leftT[i] = true;
                }

                if (Input.GetAxis("Horizontal " + i) < .5 && Input.GetAxis("Horizontal " + i) > -.5)
                {
                    leftT[i] = false;
                    rightT[i] = false;
                }


                if(scrollUp == true)
                {
                    audio_playScroll();
                    playerHeroIndex[i]++;

                    // Wraps past the end: with three heroes, index 2 plus one becomes 0.
                    if(playerHeroIndex[i] > lib_heroes.Length -1)
                    {
                        playerHeroIndex[i] = 0;
                    }

                    playerHero[i] = lib_heroes[playerHeroIndex[i]];
                    // Changing hero clears ready, so the player must confirm again.
                    playerReady[i] = false;
                }

                if(scrollDown == true)
                {
                    audio_playScroll();
                    playerHeroIndex[i]--;

                    if(playerHeroIndex[i] < 0)
                    {
                        playerHeroIndex[i] = lib_heroes.Length - 1;
                    }

                    playerHero[i] = lib_heroes[playerHeroIndex[i]];
                    playerReady[i] = false;
                }
            }
        }

        //Display Player Sprite Object
        for(int i = 1; i <= 4; i++)
        {
            // Runs only while a slot has joined but its sprite is still hidden, so the default
            // hero lib_heroes[0] is set once, not every frame.
            if(playerActive[i] == true && playerObject[i].activeSelf == false)
            {
                playerObject[i].SetActive(true);
                playerHero[i] = lib_heroes[0];
                pressAObject[i].SetActive(false);
            }
        }

        //Display Check Box If Ready
        for(int i = 1; i <= 4; i++)
        {
            // Only toggles the check box when its state differs, avoiding a SetActive call every
            // frame.
            if(playerReady[i] == true && playerReadyObject[i].activeSelf == false)
            {
                playerReadyObject[i].SetActive(true);
            }
            else if(playerReady[i] == false && playerReadyObject[i].activeSelf == true)
            {
                playerReadyObject[i].SetActive(false);
            }
        }

        //Are Players Ready?
        int activeCount = 0;
        for(int i = 1; i <= 4; i++)
        {
            if(playerActive[i] == true)
            {
                activeCount += 1;
            }
        }
        // Needs at least one joined player; slots nobody joined count as ready. Example: slots 1
        // and 3 joined and ready give 2, plus 2 empty slots, for 4, which starts the match.
        if(activeCount > 0) {
            int readyCount = 0;
            for(int i = 1; i <= 4; i++)
            {
                if(playerActive[i] == true)
                {
                    if(playerReady[i] == true)
                    {
                        readyCount += 1;
                    }
                }
                else //Not Active Meaning CPU Does not need to be ready
                {
                    readyCount += 1;
                }
            }
            if(readyCount == 4)
            {
                startMatch();
            }
        }
    }

    private void audio_playScroll()
    {
        audio_scroll.Play();
    }

    /// <summary>
    /// Claims the first inactive slot from 0 to 3 for the given controller and records the link
    /// both ways; break stops it claiming more than one slot.
    /// </summary>
    void addPlayer(int controllerID) //Controller is active
    {

        for(int i = 0; i < 4; i++) {
            if(playerActive[i] == false)
            {
                audio_join.Play();
                playerCount += 1;
                playerActive[i] = true;
                playerReady[i] = false;
                playerController[i] = controllerID;
                controllerControlsPlayer[controllerID] = i;
                Debug.Log("Controller " + controllerID + " Now Controls Slot " + i);
                break;
            }
        }
    }

    void startMatch()
    {
        // The Score Manager gets the slot-indexed arrays as they are, while the loop below packs
        // joined slots into consecutive entries of the shared asset.
        ScoreManagerScript.SetPlayersActive(playerActive);
        ScoreManagerScript.SetPlayersHeroes(playerHero);
        int activeCount = 0;
        for(int i = 1; i <= 4; i++)
        {
            if(playerActive[i] == true)
            {
                // Example: slots 2 and 4 joined write controller IDs 2 and 4 into entries 0 and 1,
                // and playerCount becomes 2.
                globalInfo.playerControllerID[activeCount] = i;
                globalInfo.playerUsingController[activeCount] = playerUsingController[i];
                globalInfo.playerHero[activeCount] = playerHero[i];
                activeCount += 1;
            }
        }
        globalInfo.playerCount = activeCount;
        Debug.Log("Starting Match");
        SceneManager.LoadScene("minigame_randomGameSelect");
    }
}
