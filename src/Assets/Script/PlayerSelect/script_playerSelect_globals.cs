/*
 * Runs the player-select screen for four controllers, numbered 1 to 4. These numbers index
 * five-element arrays directly, and the per-frame loops skip slot 0. Each frame, Update reads
 * every controller's buttons and sticks: A joins a slot or toggles ready, the bumpers step the
 * shared map choice, vertical stick flicks cycle the hero, and Back reloads the last saved setup.
 * Once at least one slot has joined and every joined slot is ready, startMatch packs those slots
 * into globalInfo, saves them as JSON under Application.dataPath and loads the map scene.
 * loadLastMatch reads that file back into globalInfo and loads the saved scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using TMPro;

public class script_playerSelect_globals : MonoBehaviour
{
    /// <summary>
    /// Indexed by controller number 1 to 4. Pressing A sets an entry, and nothing in this class
    /// clears it, so a joined slot stays joined for the life of the screen.
    /// </summary>
    [SerializeField]
    private bool[] playerActive = new bool[] { false, false, false, false, false };

    [SerializeField]
    private bool[] controllerTaken = new bool[] { false, false, false, false, false };
    [SerializeField]
    private int[] playerController = new int[] { 0, 0, 0, 0, 0 };

    [SerializeField]
    private int[] controllerControlsPlayer = new int[] { -1, -1, -1, -1, -1 };

    /// <summary>
    /// Copied into globalInfo for each joined slot when the match starts.
    /// </summary>
    bool[] playerUsingController = new bool[] { true, true, true, true, true };

    /// <summary>
    /// The current hero per slot. Start resets it to the first hero, and so does the first frame a
    /// slot shows as joined. Scrolling moves playerHeroIndex and then reads the hero from
    /// lib_heroes at that index.
    /// </summary>
    public HeroType[] playerHero = new HeroType[5];
    private int[] playerHeroIndex = new int[5];
    /// <summary>
    /// Start sets slots 1 to 4 to false. Any hero change also clears a slot's flag, so a player
    /// must press A again after scrolling.
    /// </summary>
    public bool[] playerReady = new bool[] { true, true, true, true, true };
    private int playerCount;

    /// <summary>
    /// These three display arrays are indexed 1 to 4 like the state arrays above, so each needs at
    /// least five elements.
    /// </summary>
    public GameObject[] playerObject;
    public GameObject[] pressAObject;
    public GameObject[] playerReadyObject;

    /// <summary>
    /// Round data passed to the next scene. startMatch fills its first playerCount entries in slot
    /// order.
    /// </summary>
    public RoundGlobalType globalInfo;

    public HeroType[] lib_heroes;

    //AUDIO
    AudioSource audio_join;
    AudioSource audio_scroll;
    AudioSource audio_ready;

    [SerializeField]
    private GameObject spawnedMapBackground;

    [SerializeField]
    MapType[] mapOptions;
    /// <summary>
    /// One value shared by all controllers, and the bumpers wrap it. With three maps, Right Bumper
    /// at 2 gives 0, and Left Bumper at 0 gives 2.
    /// </summary>
    int mapOptionSelectedID = 0;
    MapType selectedMap;
    [SerializeField]
    TextMeshProUGUI UI_mapName;
    /// <summary>
    /// Expects at least three AudioSource components on this object, taken in component order as
    /// the join, scroll and ready sounds. selectedMap starts at the first option so Update has a
    /// name to show on the first frame.
    /// </summary>
    private void Awake()
    {
        AudioSource[] allAudioSources = gameObject.GetComponents<AudioSource>();
        audio_join = allAudioSources[0];
        audio_scroll = allAudioSources[1];
        audio_ready = allAudioSources[2];

        selectedMap = mapOptions[0];
    }
    /// <summary>
    /// Sets globalInfo entries 0 to 3 to controller 0, no controller and the first hero. Then, for
    /// slots 1 to 4, it hides the player display, shows the "press A" prompt and clears the
    /// controller mapping.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            globalInfo.playerControllerID[i] = 0;
            globalInfo.playerUsingController[i] = false;
            globalInfo.playerHero[i] = lib_heroes[0];
        }

        // reset
        for (int i = 1; i <= 4; i++)
        {
            playerObject[i].SetActive(false);
            pressAObject[i].SetActive(true);
            playerReady[i] = false;
            playerHero[i] = lib_heroes[0];
            controllerControlsPlayer[i] = -1;
        }
    }
    /// <summary>
    /// Per-controller latches that make a held stick move the hero only once. A latch is set when
    /// the axis passes 0.5 in its direction and cleared only when the axis comes back inside -0.5
    /// to 0.5.
    /// </summary>
    private bool[] upT = new bool[5];
    private bool[] downT = new bool[5];
    private bool[] rightT = new bool[5];
    private bool[] leftT = new bool[5];
    private void Update()
    {
        
        UI_mapName.text = selectedMap.name;

        // Input names end in the controller number, for example "A 2" or "Vertical 2", so the
        // input settings must define them for 1 to 4.
        for (int i = 1; i <= 4; i++)
        {
            // if a wasnt alraedy active on this player
            if (Input.GetButtonDown("A " + i.ToString()))
            {
                // The first A from a controller joins its slot. Every later A toggles that slot's
                // ready flag.
                if (!playerActive[i])
                {
                    playerActive[i] = true;
                    playerUsingController[i] = true;
                    Debug.Log(string.Format("Controller {0} Pressed A", i));
                }
                else
                {
                    playerReady[i] = !playerReady[i];
                }
            }
            // Any controller can change the map, joined or not. After changing it, the code sets
            // slideOut on the spawned background.
            if (Input.GetButtonDown("Right Bumper " + i.ToString()))
            {
                mapOptionSelectedID++;
                if (mapOptionSelectedID >= mapOptions.Length)
                {
                    mapOptionSelectedID = 0;
                }
                selectedMap = mapOptions[mapOptionSelectedID];
                spawnedMapBackground.GetComponent<script_characterSelect_mapObject>().slideOut = true;
            }
            if (Input.GetButtonDown("Left Bumper " + i.ToString()))
            {
                mapOptionSelectedID--;
                if (mapOptionSelectedID < 0)
                {
                    mapOptionSelectedID = mapOptions.Length-1;
                }
                selectedMap = mapOptions[mapOptionSelectedID];
                spawnedMapBackground.GetComponent<script_characterSelect_mapObject>().slideOut = true;
            }
            bool scrollIsHeld_up = false;
            bool scrollIsHeld_down = false;
            if (playerActive[i])
            {
                // VERTICAL DIRECTION

                if (Input.GetAxis("Vertical " + i) > 0.5f && !upT[i])
                {
                    scrollIsHeld_up = true;
                    upT[i] = true;
                }
                else
                {
                    scrollIsHeld_up = false;
                }
                if (Input.GetAxis("Vertical " + i) < -0.5 && !downT[i])
                {
                    scrollIsHeld_down = true;
                    downT[i] = true;
                }
                else
                {
                    scrollIsHeld_down = false;
                }
                if (Input.GetAxis("Vertical " + i) < 0.5 && Input.GetAxis("Vertical " + i) > -0.5f)
                {
                    downT[i] = false;
                    upT[i] = false;
                }

                // HORIZONTAL DIRECTION
                if (Input.GetAxis("Horizontal " + i) > 0.5f && !rightT[i])
                {
                    rightT[i] = true;
                }
                if (Input.GetAxis("Horizontal " + i) < -0.5 && !leftT[i])
                {
                    leftT[i] = true;
                }
                if (Input.GetAxis("Horizontal " + i) < 0.5 && Input.GetAxis("Horizontal " + i) > -0.5f)
                {
                    leftT[i] = false;
                    rightT[i] = false;
                }
                // Up steps the hero index forward with wraparound: with four heroes, index 3 goes
                // to 0. Down steps back, so 0 goes to 3. Both directions play the scroll sound and
                // unready the slot.
                if (scrollIsHeld_up)
                {
                    audio_playScroll();
                    playerHeroIndex[i]++;
                    if (playerHeroIndex[i] >= lib_heroes.Length)
                    {
                        playerHeroIndex[i] = 0;
                    }
                    playerHero[i] = lib_heroes[playerHeroIndex[i]];
                    playerReady[i] = false;
                }
                if (scrollIsHeld_down)
                {
                    audio_playScroll();
                    playerHeroIndex[i]--;
                    if (playerHeroIndex[i] < 0)
                    {
                        playerHeroIndex[i] = lib_heroes.Length - 1;
                    }
                    playerHero[i] = lib_heroes[playerHeroIndex[i]];
                    playerReady[i] = false;
                }
            }
            // Back on any controller, joined or not, restores the saved setup and loads its scene
            // right away if a save file exists.
            if (Input.GetButtonDown("Back " + i))
            {
                loadLastMatch();
            }
        }
        // Runs once per slot, on the first frame it is active. activeSelf keeps the reset of the
        // hero to the first one from happening again.
        for (int i = 1; i <= 4; i++)
        {
            if (playerActive[i])
            {
                if (!playerObject[i].activeSelf)
                {
                    playerObject[i].SetActive(true);
                    playerHero[i] = lib_heroes[0];
                    pressAObject[i].SetActive(false);
                }
            }
        }
        // Keeps each ready indicator in step with playerReady, calling SetActive only when the
        // state differs.
        for (int i = 1; i <= 4; i++)
        {
            if (playerReady[i])
            {
                if (!playerReadyObject[i].activeSelf)
                {
                    playerReadyObject[i].SetActive(true);
                }
            }
            else
            {
                if (playerReadyObject[i].activeSelf)
                {
                    playerReadyObject[i].SetActive(false);
                }
            }
        }
        // Slots that have not joined count as ready, so readyCount reaches 4 only when every
        // joined slot is ready. For example, slots 1 and 3 joined and ready plus idle slots 2 and
        // 4 give 4. The activeCount check keeps an empty screen from starting a match, since all
        // four idle slots would count.
        int activeCount = 0;
        for (int i = 1; i <= 4; i++)
        {
            if (playerActive[i])
            {
                activeCount++;
            }
        }
        if (activeCount > 0)
        {
            int readyCount = 0;
            for (int i = 1; i <= 4; i++)
            {
                if (playerActive[i])
                {
                    if (playerReady[i])
                    {
                        readyCount++;
                    }
                }
                else
                {
                    readyCount++;
                }
            }
            if (readyCount == 4)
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
    /// Claims the first inactive slot from 0 to 3 and plays the join sound. It records the link
    /// both ways, in playerController and in controllerControlsPlayer, and returns without change
    /// if all four slots are taken.
    /// </summary>
    private void addPlayer(int controllerID)
    {
        for (int i = 0; i < 4; i++)
        {
            if (!playerActive[i])
            {
                // play sound
                audio_join.Play();

                playerCount++;
                playerActive[i] = true;
                playerReady[i] = false;
                playerController[i] = controllerID;
                controllerControlsPlayer[controllerID] = i;
                Debug.Log(string.Format("Controller {0} Now Controls Slot {1}", controllerID, i));
                return;
            }
        }
    }
    /// <summary>
    /// Packs joined slots into globalInfo from entry 0 upward and stores the slot number as the
    /// controller ID. For example, with slots 2 and 4 joined, entries 0 and 1 get IDs 2 and 4, and
    /// playerCount becomes 2.
    /// </summary>
    void startMatch()
    {
        // Prepare Global Info
        int i = 0;
        for (int j = 1; j <= 4; j++)
        {
            if (playerActive[j])
            {
                globalInfo.playerControllerID[i] = j;
                globalInfo.playerUsingController[i] = playerUsingController[j];
                globalInfo.playerHero[i] = playerHero[j];
                i++;
            }
        }
        globalInfo.playerCount = i;
        globalInfo.gameLoaded = false;
        // Heroes are saved as heroID numbers, which loadLastMatch turns back into heroes through
        // lib_heroes. The full globalInfo arrays are saved, including entries past playerCount.
        string savedPlayerSelect = JsonUtility.ToJson(new savedRoundInfo() { playerCount = globalInfo.playerCount, playerControllerID = globalInfo.playerControllerID, playerUsingController = globalInfo.playerUsingController, playerHero = System.Array.ConvertAll(globalInfo.playerHero, h => h.heroID), mapSelected = selectedMap.mapSceneName });
        string path = Application.dataPath + "/lastGame_playerSelectInfo";
        File.WriteAllText(path, savedPlayerSelect);

        // Switch to game Map
        File.WriteAllText(Application.dataPath + "/map_name.txt", selectedMap.mapName);
        Debug.Log("Starting Match");
        SceneManager.LoadScene(selectedMap.mapSceneName);
    }

    /// <summary>
    /// Returns quietly if no save file exists. Otherwise it replaces globalInfo's arrays with the
    /// saved ones and uses each saved heroID as an index into lib_heroes. It then sets gameLoaded
    /// to true, where startMatch sets it to false, and loads the saved scene.
    /// </summary>
    void loadLastMatch()
    {
        string path = Application.dataPath + "/lastGame_playerSelectInfo";
        if (!File.Exists(path)) { return; }

        string jsonLastGameInfo = File.ReadAllText(path);
        savedRoundInfo data = JsonUtility.FromJson<savedRoundInfo>(jsonLastGameInfo);
        globalInfo.playerCount = data.playerCount;
        globalInfo.playerControllerID = data.playerControllerID;
        globalInfo.playerUsingController = data.playerUsingController;
        globalInfo.playerHero = System.Array.ConvertAll(data.playerHero, id => lib_heroes[id]);
        globalInfo.gameLoaded = true;

        SceneManager.LoadScene(data.mapSelected);
    }
    /// <summary>
    /// The JSON shape shared by startMatch and loadLastMatch. The map is kept as a scene name and
    /// the heroes as heroID numbers.
    /// </summary>
    private class savedRoundInfo
    {
        public string mapSelected;
        public int playerCount;
        public int[] playerControllerID;
        public bool[] playerUsingController;
        public int[] playerHero;
    }
    private class NetworkGameStart
    {
        public string mapName;
    }
}
