/*
 * Holds the game's shared state and per-player records in parallel arrays indexed by player slot
 * 0–3, and drives scene startup, HUD panels, the store, pausing, saving and fade transitions.
 * Awake loads heroes and weapons from Resources, refreshes hero ranks from the save files and
 * fills each slot with defaults. It then either resets the hub or restores the last saved game and
 * spawns players. Start finds the HUD objects, builds the store's category table and starts
 * draining the cash queue. Update eases the time scale for pausing, then runs either the hub
 * joining logic or the death and intermission checks. Every scene change goes through FadeToBlack,
 * which ends in FadeToBlackComplete choosing the scene to load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using System.IO;

public class Globals : MonoBehaviour
{
	[Header("DEBUGGING")]
	private Text debugTextObject;
	/// <summary>
	/// Debugging spawns entries 0–4 on keys 1–5, so in debug builds this needs at least five
	/// entries before any of those keys is pressed.
	/// </summary>
	public GameObject[] debugSpawnObject;
	[HideInInspector] public string debugText;
	public bool controllerFix;
	[Header("Quick Mod")]
	public float quickMod_pistolDamage;
	public float quickMod_shotgunDamage;
	public float quickMod_machineGunDamage;
	public float quickMod_hitechDamage;
	[Header("World Stats")]

	[SerializeField]
	public GameObject cashObject;
	
	/// <summary>
	/// Carries the player count, controller IDs, heroes and costumes between scenes. awake_hub
	/// clears it, update_hub fills it as controllers join, and spawnPlayers reads it. Its
	/// gameLoaded flag decides whether Awake restores the save file.
	/// </summary>
	public RoundGlobalType playerAssignment;
	public float world_gravity;
	public float world_knockbackDecay;
	[HideInInspector] public int playerCount;
	public GameObject playerObject;
	private GameObject playerSpawn;
	public bool world_gamePaused;
	public float world_gamePauseTransitionSpeed;
	public float world_gamePauseMinGameSpeed;
	/// <summary>
	/// A request flag: pauseGameSwitch sets it and the next pauseGameUpdate consumes it, so the
	/// pause toggles at a known point in Update.
	/// </summary>
	private bool world_gamePausedT;

	[Header("Player Stats")]
	
    public float default_player_health;
    public float default_player_speed;
	public float default_jumpSpeed;
	public float default_jumpTime;
	public float default_playerCash;
	public WeaponType default_weapon;
	[HideInInspector] public float controls_keyboardCutoff = 0.5f;

	public float player_hitTimeMax = 0.1f;

	/// <summary>
	/// Arrays of length 4 are indexed by player slot and allocated for all four slots whatever the
	/// player count.
	/// </summary>
	[Header("Player Weapon Inventory")]
	public float[] player_health = new float[4];
    public float[] player_speed = new float[4];
	public float[] player_jumpSpeed = new float[4];
	public float[] player_jumpTime = new float[4];
	public float[] player_knockback = new float[4];
	public Vector3[] player_knockbackDirection = new Vector3[4];
	public float[] player_cash = new float[4];
	/// <summary>
	/// Replaced wholesale: spawnPlayers sizes these to playerCount, and start_hub empties them so
	/// that spawnPlayer can grow them one entry per joining player.
	/// </summary>
	[HideInInspector] public GameObject[] player = new GameObject[1];
	[HideInInspector] public script_playerController[] playerController = new script_playerController[1];
	[HideInInspector] public bool[] playerAlive = new bool[4];
	[HideInInspector] public HeroType[] player_hero = new HeroType[4];
	[HideInInspector] public CostumeType[] player_costume = new CostumeType[4];
	public bool[] player_touchingWeapon = new bool[4];
	public WeaponType[] player_touchingWeaponID = new WeaponType[4];
	public GameObject[] player_touchingWeaponInstanceID = new GameObject[4];

	[Header("Player Weapon Inventory")]
	public int[] player_weaponInventorySelected = new int[4];
	public WeaponType[] player_weaponSelected = new WeaponType[4];
	/// <summary>
	/// Indexed [player, inventory slot]. Awake fills all four slots with default_weapon and then
	/// puts lib_weapons[21] in slot 0. The hub replaces slot 0 with lib_weapons[0].
	/// </summary>
	public WeaponType[,] player_weaponInventory = new WeaponType[4,4];

	/// <summary>
	/// player_ammo holds three reserve pools per player, and player_ammoInClip holds one clip count
	/// per inventory slot. Both are flattened to 12 and 16 entries when saved.
	/// </summary>
	[Header("Player Weapon Stats")]
	public int[,] player_ammo = new int[4,3];
	public int[,] player_ammoInClip = new int[4,4];
	public float[] player_timeBetweenShots = new float[4];
	public float[] player_reloadTime = new float[4];

	[Header("Player Weapon Upgrades")]
	public int weaponUpgrades_maxPoints = 5;
	public float weaponUpgrades_startingCost = 100;
	public float weaponUpgrades_costIncrease = 250;
	/// <summary>
	/// The five display names are kept in the order the upgrade categories are listed.
	/// </summary>
	[HideInInspector] public string[] weaponUpgrade_orderedString = new string[]{"Damage", "Reload Speed", "Fire Rate ", "Bullet Speed", "Ricochet Count"};
	public float weaponUpgradePercent_damage = 0.2f;
	public float weaponUpgradePercent_reloadSpeed = 0.15f;
	public float weaponUpgradePercent_timeBetweenShots = 0.1f;
	public float weaponUpgradePercent_bulletSpeed = 0.2f;

	/// <summary>
	/// Upgrade counters are indexed [player, column]. They are saved and loaded flattened as column
	/// + player * 2 into 8-entry arrays.
	/// </summary>
	[HideInInspector] public int[,] player_weaponUpgrades_damage = new int[4,2];
	[HideInInspector] public int[,] player_weaponUpgrades_reloadSpeed = new int[4,2];
	[HideInInspector] public int[,] player_weaponUpgrades_timeBetweenShots = new int[4,2];
	[HideInInspector] public int[,] player_weaponUpgrades_bulletSpeed = new int[4,2];
	[HideInInspector] public int[,] player_weaponUpgrades_ricochet = new int[4,2];
	[HideInInspector] public int[,] player_weaponUpgrades_slotCount = new int[4,2];

	[HideInInspector] public GameObject[] hud_gameRunning = new GameObject[4];
	public Text[] hud_player = new Text[4];
	public Text[] hud_hp = new Text[4];
	public Text[] hud_cash = new Text[4];

	[Header("Controller Input")]
	private int[] controllerAssigned;

	[Header("Store")]
	GameObject[] store_object = new GameObject[4];
	[HideInInspector] public bool[] store_open = new bool[4];
	[HideInInspector] public int[] store_selected = new int[4];
	[HideInInspector] public int[] store_catagorySelected = new int[4];
	/// <summary>
	/// Written by sortWeaponsIntoCatagories: the number of real weapons placed in each category row
	/// of store_weaponList.
	/// </summary>
	[HideInInspector] public int[] store_catagoryLength = new int[4];
	[HideInInspector] public int[] store_slotSelected = new int[4];
	[HideInInspector] public WeaponType[] store_selectedWeapon = new WeaponType[4];
	[HideInInspector] public float[] store_inputPercent = new float[4];

	[Header("Weapon Upgrades")]
	GameObject[] weaponUpgradeUI_object = new GameObject[4];

	public int[] store_ammoPurchase_quantities = new int[3];
	public int[] store_ammoPurchase_cost = new int[3];

	/// <summary>
	/// Each row is one weapon category, and each row has 100 places. Places beyond that category's
	/// count keep lib_weapons[0] as filler.
	/// </summary>
	[HideInInspector] public WeaponType[,] store_weaponList = new WeaponType[4, 100];

	public bool flawlessRound = true;
	[HideInInspector] public bool[] player_holdingBomb = new bool[4];

	[HideInInspector] public float[] track_damageDealt = new float[4];
	[HideInInspector] public float[] track_damageDealt_weaponSpecific = new float[4];

	[Header("HUD")]
	[HideInInspector] public GameObject hudCanvas;
	[HideInInspector] public GameObject hudGameRunning;
	[HideInInspector] public GameObject hudPauseMenu;
	[HideInInspector] public GameObject gameOverText;
	[HideInInspector] public GameObject hud_flawlessVictoryOverlay;
	[HideInInspector] public TMPro.TextMeshProUGUI hud_waveCounter;
	private GameObject hud_waveCounterObject;
	private GameObject hud_trackedStats;
	[HideInInspector] public GameObject hud_store_buttonDisplay;
	private GameObject hud_purchaseAmmoDuringWave;

	public bool[] player_readyForWave;

	public bool launchSequence_playing;
	[SerializeField] private GameObject launchSequence;
	public bool launchSequence_playersShowing = true;
	[HideInInspector] public bool hidePlayer;

	public Text waveCounter;
	public Text intermissionCounter;

	private Image fadeToBlack;
	/// <summary>
	/// Alpha starts at 1, fully black, so the scene opens black until FadeFromBlack lowers it. At
	/// speed 0.75 per second a full fade takes about 1.33 seconds. The destination defaults to
	/// "Character Select".
	/// </summary>
	private Color fadeToBlack_color = new Color (0.0f, 0.0f, 0.0f, 1.0f);
	private float fadeToBlack_value = 1.0f;
	private float fadeToBlack_speed = 0.75f;
	private float fadeToBlack_startDelay;
	private string fadeToBlack_whereTo = "Character Select";

	[Header("Camera")]
	public float camera_cameraShake;
	public float camera_cameraShakeDecay;
	public float camera_maxShake;
	public bool camera_enableScreenShake;
	public bool camera_enableScreenShakeFromGuns;

	[Header("Particle Effects")]
	public GameObject explosionObject;
	public GameObject tinyExplosionObject;

	[Header("Level")]
	public bool intermission;
	
	[Header("Audio")]
	public AudioSource audio_gameOver;
	/// <summary>
	/// Keeps the game-over sound to one play, because checkIfAllPlayersDead reaches the game-over
	/// branch every frame.
	/// </summary>
	private bool audio_gameOverPlayed;

	public AudioClip[] lib_sound_playerHit;
	public script_soundControl_explosion soundController_explosion;

	GameObject globalVolume;

	//mapSelect variables
	public bool hub_inHub;
	/// <summary>
	/// Starts as the opening of a JSON object. store_buyPlayerWeapon appends one record per
	/// purchase, and networkSubmitEndOfRound closes the text with "]}".
	/// </summary>
	private string network_weaponPurchases_json = "{\"weapons\":[";

	private bool[] hub_controllerActive = new bool[4];
	public bool[] hub_heroSelectedLocked = new bool[4];
	public int[] hub_heroSelected = new int[4];

	private CostumeType emptyCostume;

	public int[] hub_costumeSelected = new int[4];
	public CostumeType[] hub_costumeSelectedType = new CostumeType[4];
	public bool[] hub_heroSelectOpen = new bool[4];
	private GameObject[] hub_heroSelectMenu = new GameObject[4];

	[HideInInspector] public GameObject[] store_openControls;

	[HideInInspector] public GameObject store_controls;

	private int debug_playerLibraryWeaponSelected;

	//reference variables
	[Header("Libraries")]
	public HeroType[] lib_heroes;
	/// <summary>
	/// Save data stores positions in this array in place of weapon references, so entries must keep
	/// the same positions between saving and loading.
	/// </summary>
	[HideInInspector] public WeaponType[] lib_weapons;
	GameObject hub_mapSelect_hologram;

	//Sprite based animation

	[Header("Animation")]
	public Sprite[] animationLib_reloading;

	/// <summary>
	/// Used as a divisor on sale. For example, a price of 500 with a multiplier of 2 refunds 250.
	/// </summary>
	public float storeWeaponCashBackMultiplier;

	[Header("Audio")]
	public AudioClip[] audio_fleshHit;
	public AudioClip[] audio_rockHit;
	public AudioClip[] audio_woodHit;

	/// <summary>
	/// Set by the debug cash key, then copied into every later purchase record.
	/// </summary>
	bool cheated;

	[HideInInspector] public bool storeOpened;

	//Pauase menu
	[HideInInspector] public bool manualSlowMotion;

	//Bomb 
	[HideInInspector] public GameObject bombObject;
	[HideInInspector] public bool bombExists;
	[HideInInspector] public Vector3 bombLocation;
	[HideInInspector] public GameObject playerHoldingBomb;
	[HideInInspector] public bool bombHeld;

	[HideInInspector] public float track_totalMoneyEarned;

	/// <summary>
	/// JsonUtility cannot serialise multidimensional arrays, so the 2D fields are stored flattened.
	/// Weapons are stored as lib_weapons positions, with -1 meaning none, and costumes are stored
	/// by resource name.
	/// </summary>
	private class SaveInfo
	{
		public float[] player_health;
		public float[] player_cash;
		public int[] player_weaponSelected;
		public int[] player_weaponInventorySelected;
		public int[] player_weaponInventory;
		public int[] player_ammoInClip;
		public int[] player_ammo;
		public int currentWave;
		public string[] player_costume;

		public int[] weaponUpgrades_damage;
		public int[] weaponUpgrades_reloadSpeed;
		public int[] weaponUpgrades_timeBetweenShots;
		public int[] weaponUpgrades_bulletSpeed;
		public int[] weaponUpgrades_ricochet;
		public int[] weaponUpgrades_slotCount;
	}

	/// <summary>
	/// Held between Awake and the delayed LoadCurrentWave call.
	/// </summary>
	[HideInInspector] private int loaded_currentWave;
	bool tryingToLoadCharacterSelect;

	script_spawnAI spawnAI;

	/// <summary>
	/// The order matters. Heroes are loaded before UpdateHeroLevelInfo so that rank-up notices can
	/// name them. Weapons are loaded before the slot defaults use them. hud_start runs before
	/// awake_hub, because awake_hub hides the per-player panels that hud_start finds.
	/// </summary>
	void Awake()
	{
		globalVolume = GameObject.Find("Global Volume");

		lib_heroes = Resources.LoadAll<HeroType>("Heroes");
		UpdateHeroLevelInfo();

		if(SceneManager.GetActiveScene().name == "map_hub"){hub_inHub = true;}

		fadeToBlack = GameObject.Find("Fade To Black").GetComponent<Image>();
		fadeToBlack.color = fadeToBlack_color;
		FadeFromBlack();
		if(!hub_inHub)
		{
			// The launch sequence is only created outside the hub. launchSequence_playing marks it
			// as running for other code.
			Instantiate(launchSequence, new Vector3(-100,0,0),new Quaternion(0,0,0,0));
			launchSequence_playing = true;
		}
		//Initialize Player Settings


		lib_weapons = Resources.LoadAll<WeaponType>("Weapons");

		spawnAI = GameObject.Find("Spawn AI").GetComponent<script_spawnAI>();

		emptyCostume = Resources.Load<CostumeType>("Costumes/0. costume_empty");
		for(int i = 0; i < 4; i++)
		{
			player_health[i] = default_player_health;
			player_speed[i] = default_player_speed;
			player_jumpSpeed[i] = default_jumpSpeed;
			player_jumpTime[i] = default_jumpTime;
			player_knockback[i] = 0;
			player_knockbackDirection[i] = Vector3.zero;
			player_cash[i] = default_playerCash;
			player_timeBetweenShots[i] = 0;

			player_touchingWeapon[i] = false;

			store_catagorySelected[i] = 0;

			for(int j = 0; j < 4; j++)
			{
				player_weaponInventory[i,j] = default_weapon;
				// Every clip is filled to the default weapon's clip size, and every reserve pool
				// starts empty.
				player_ammoInClip[i,j] = player_weaponInventory[i,j].clipSize;
				if(j < 3){player_ammo[i,j] = 0;}
			}
			player_weaponInventory[i,0] = lib_weapons[21];
		}

		playerSpawn = GameObject.Find("Player Spawn");

		
		// This must run before the hub branch and before the first Update. closeEnoughToStore and
		// awake_hub both use objects that it finds.
		hud_start();

		// The hub neither loads a save nor calls spawnPlayers. Players there join through
		// update_hub.
		if(hub_inHub){awake_hub();return;}

		// The save is restored only when the round was flagged as loaded and the file exists.
		// Otherwise the defaults set above stand.
		if(playerAssignment.gameLoaded && File.Exists(Application.dataPath + "/lastGame_gameInfo"))
		{
			string loadedGameInfo = File.ReadAllText(Application.dataPath + "/lastGame_gameInfo");
			SaveInfo saveInfo = JsonUtility.FromJson<SaveInfo>(loadedGameInfo);

			// These arrays are replaced by the deserialised ones, so their lengths now follow the
			// saved data.
			player_health = saveInfo.player_health;
			player_cash = saveInfo.player_cash;
			// A stored -1 maps back to null, matching the save path, where a weapon missing from
			// lib_weapons is stored as -1.
			player_weaponSelected = System.Array.ConvertAll(saveInfo.player_weaponSelected, w => w < 0 ? null : lib_weapons[w]);
			player_weaponInventorySelected = saveInfo.player_weaponInventorySelected;
			player_costume = System.Array.ConvertAll(saveInfo.player_costume, c => Resources.Load<CostumeType>("Costumes/" + c));

			int[] loadedWeaponInventory = saveInfo.player_weaponInventory;
			int[] loadedAmmoInClip = saveInfo.player_ammoInClip;
			int[] loadedAmmo = saveInfo.player_ammo;

			for(int p = 0; p < 4; p++)
			{
				for(int i = 0; i < 4; i++)
				{
					// Row-major flattening: player 2, slot 3 reads entry 3 + 4 * 2 = 11.
					int coord = i + 4 * p;
					player_weaponInventory[p,i] = lib_weapons[loadedWeaponInventory[coord]];
					player_ammoInClip[p,i] = loadedAmmoInClip[coord];
				}
				for(int i = 0; i < 3; i++)
				{
					// Reserve pools use a stride of 3: player 2, pool 1 reads entry 1 + 3 * 2 = 7.
					int coord = i + 3 * p;
					player_ammo[p,i] = loadedAmmo[coord];
				}
			}

			for(int i = 0; i < 4; i++)
			{
				for(int j = 0; j < 2; j++)
				{
					// The stride is 2: player 3, column 1 reads entry 1 + 3 * 2 = 7.
					int coord = j + i * 2;
					player_weaponUpgrades_damage[i, j] = saveInfo.weaponUpgrades_damage[coord];
					player_weaponUpgrades_reloadSpeed[i, j] = saveInfo.weaponUpgrades_reloadSpeed[coord];
					player_weaponUpgrades_timeBetweenShots[i, j] = saveInfo.weaponUpgrades_timeBetweenShots[coord];
					player_weaponUpgrades_bulletSpeed[i, j] = saveInfo.weaponUpgrades_bulletSpeed[coord];
					player_weaponUpgrades_ricochet[i, j] = saveInfo.weaponUpgrades_ricochet[coord];
					player_weaponUpgrades_slotCount[i, j] = saveInfo.weaponUpgrades_slotCount[coord];
				}
			}

			loaded_currentWave = saveInfo.currentWave;
			// Applying the wave 0.1 seconds later through Invoke makes the assignment land after
			// scene objects' Start methods have run.
			Invoke("LoadCurrentWave", 0.1f);
		}

		spawnPlayers();

		for(int i = 0; i < 4; i++)
		{
			// GameObject.Find only returns active objects, so these four menus must be active in
			// game scenes when Awake reaches this point.
			GameObject.Find("Hero Select Player " + (i+1).ToString()).SetActive(false);
		}

		track_damageDealt = new float[4];
		
		GameObject bakingObject = GameObject.Find("For Baking");
		if(bakingObject != null){bakingObject.SetActive(false);}
	}

	

	/// <summary>
	/// Called once through Invoke from Awake, and only after a save has been restored.
	/// </summary>
	private void LoadCurrentWave()
	{
		spawnAI.currentWave = loaded_currentWave;
		Debug.Log("Setting Wave To " + loaded_currentWave);
	}

	/// <summary>
	/// Finds the HUD objects shared by both scene kinds before the hub returns early. The game-only
	/// setup follows after that return.
	/// </summary>
	void Start()
	{
		Debug.Log("Remaining Attempts " + boss_remainingAttempts);
		hudCanvas = GameObject.Find("HUD");
		hudGameRunning = GameObject.Find("Game Running");
		hudPauseMenu = GameObject.Find("Pause Menu");
		gameOverText = GameObject.Find("Game Over");
		hud_store_buttonDisplay = GameObject.Find("Store Button Mapping");
		hud_flawlessVictoryOverlay = GameObject.Find("Flawless Victory");
		if(hub_inHub){start_hub();return;}
		hud_waveCounterObject = GameObject.Find("Wave Counter");
		hud_waveCounter = hud_waveCounterObject.GetComponent<TMPro.TextMeshProUGUI>();

		gameOverText.SetActive(false);
		hud_flawlessVictoryOverlay.SetActive(false);


		// Needs lib_weapons, which Awake has already loaded.
		sortWeaponsIntoCatagories();
		
		hudPauseMenu.SetActive(false);

		// Pops at most one queued cash drop every 0.05 seconds, which is 20 per second.
		InvokeRepeating("spawnCash", 0.0f, 0.05f);

		// The map name is read from a file beside the data folder and posted as JSON of the form
		// {"map": name}.
		GameSession gameSession = new GameSession();
		gameSession.map = File.ReadAllText(Application.dataPath + "/map_name.txt");

		gameObject.GetComponent<script_apiHandler>().post_gameStart(JsonUtility.ToJson(gameSession));
	}

	// Update is called once per frame
	void Update()
	{
		// The debug keys are only read in development builds.
		if(Debug.isDebugBuild){Debugging();}
		numberSafety();
		pauseGameUpdate();
		hud_updatePauseMenu();
		// The hub skips the death checks and store proximity checks. Those rely on spawned players
		// and intermission state.
		if(hub_inHub){update_hub();return;}
		checkIfAllPlayersDead();
		closeEnoughToStore();

		// The first dead slot found calls spawnDeadPlayers, which revives every dead slot at once.
		// Later iterations then see those players as alive.
		if(intermission)
		{
			for(int i = 0; i < playerCount; i++)
			{
				if(!playerAlive[i])
				{spawnDeadPlayers();}
			}
		}
	}

	private void Debugging()
	{
		// The Return key grants 99999 cash to each active player and permanently sets cheated for
		// this scene. Holding LeftShift starts the fade to character select only once, because
		// tryingToLoadCharacterSelect guards it.
		if(Input.GetKeyDown(KeyCode.Return)){cheated = true; for(int i = 0; i < playerCount; i++){player_cash[i] += 99999;}}
		if(Input.GetKey(KeyCode.LeftShift) && !tryingToLoadCharacterSelect){tryingToLoadCharacterSelect = true; FadeToBlack();}
		int spawnCount = 1;
		if(Input.GetKey(KeyCode.LeftShift))spawnCount = 100;

		if(Input.GetKeyDown(KeyCode.Alpha1)){debug_spawnObject(debugSpawnObject[0], spawnCount);}
		if(Input.GetKeyDown(KeyCode.Alpha2)){debug_spawnObject(debugSpawnObject[1], spawnCount);}
		if(Input.GetKeyDown(KeyCode.Alpha3)){debug_spawnObject(debugSpawnObject[2], spawnCount);}
		if(Input.GetKeyDown(KeyCode.Alpha4)){debug_spawnObject(debugSpawnObject[3], spawnCount);}
		if(Input.GetKeyDown(KeyCode.Alpha5)){debug_spawnObject(debugSpawnObject[4], spawnCount);}
		if(Input.GetKeyDown(KeyCode.E)){postAllWeapons();}

		if(Input.GetKeyDown(KeyCode.R)){ResetPlayerProgression();}
	}

	/// <summary>
	/// Clamps the clip count of each slot's selected inventory position back to 0 every frame,
	/// across all four player slots.
	/// </summary>
	private void numberSafety()
	{
		for(int i = 0; i < 4; i++)
		{
			if(player_ammoInClip[i, player_weaponInventorySelected[i]] < 0)
			{
				player_ammoInClip[i, player_weaponInventorySelected[i]] = 0;
			}
		}
	}

	
	public void addCameraShake(float amount)
	{
		camera_cameraShake += amount;
	}
	/// <summary>
	/// Negative sentinels pick fractions of camera_maxShake: -1 gives the full value, -2 half and
	/// -3 a third. With a maximum of 6, -3 gives 2. Any other value is used as given.
	/// </summary>
	public void setCameraShake(float amount)
	{
		if(amount == -1)
		{
			amount = camera_maxShake;
		}
		if(amount == -2)
		{
			amount = camera_maxShake / 2;
		}
		if(amount == -3)
		{
			amount = camera_maxShake / 3;
		}
		camera_cameraShake = amount;
	}

	/// <summary>
	/// Places every copy at player 0's position with no rotation, so at least one spawned player is
	/// needed.
	/// </summary>
	private void debug_spawnObject(GameObject spawnObject, int count)
	{
		for(int i = 0; i < count; i++)
		{
			Vector3 randomSpawn = player[0].transform.position;
			Instantiate(spawnObject, randomSpawn, Quaternion.Euler(Vector3.zero));
		}
	}


	/// <summary>
	/// A storeID of 0 shows the weapon store, and any other value shows the upgrade panel. The
	/// shared controls panel is shown in both cases.
	/// </summary>
	public void hud_store_open(int id, int storeID)
	{
		if(storeID == 0)
		{
			store_object[id].SetActive(true);
		}else
		{
			weaponUpgradeUI_object[id].SetActive(true);
		}
		store_open[id] = true;
		store_controls.SetActive(true);
	}

	/// <summary>
	/// Hides both panels for this player and clears the input progress. It hides the shared
	/// controls only once no active player has a store open.
	/// </summary>
	public void hud_store_close(int id)
	{
		store_object[id].SetActive(false);
		weaponUpgradeUI_object[id].SetActive(false);
		store_open[id] = false;
		store_inputPercent[id] = 0;

		int openStoreCount = 0;
		for(int i = 0; i < playerCount; i++)
		{
			if(store_open[i]){openStoreCount++;}
		}

		if(openStoreCount == 0){store_controls.SetActive(false);}
	}

	/// <summary>
	/// Used when pausing. It hides every player's panels and clears store_open, but it leaves
	/// store_controls and store_inputPercent as they are.
	/// </summary>
	public void hud_store_closeAll()
	{
		for(int i = 0; i < 4; i++)
		{
			if(store_object[i] != null){store_object[i].SetActive(false);}
			if(store_object[i] != null){weaponUpgradeUI_object[i].SetActive(false);}
			store_open[i] = false;
		}
	}

	/// <summary>
	/// Deducts the price, hands the weapon over through the player's controller, and clears the
	/// upgrade counters of the currently selected inventory position. It then appends a purchase
	/// record. wave_purchased is recorded as currentWave + 1.
	/// </summary>
	public void store_buyPlayerWeapon(int playerID, WeaponType weapon)
	{
		
		player_cash[playerID] -= weapon.price;
		playerController[playerID].recieveWeapon(weapon);
		playerController[playerID].audioSource_purchaseWeapon.Play();

		resetPlayerWeaponUpgrades(playerID, player_weaponInventorySelected[playerID]);

		NetworkWeaponPurchase purchase = new NetworkWeaponPurchase();
		purchase.name = weapon.name;
		purchase.wave_purchased = spawnAI.currentWave+1;
		purchase.cheated = cheated;

		// Records are comma-separated. The first purchase sees the untouched opening text and adds
		// no comma, and every later purchase is prefixed with a comma.
		string seperator = "";
		if(network_weaponPurchases_json != "{\"weapons\":[")
			seperator = ",";

		network_weaponPurchases_json += seperator + JsonUtility.ToJson(purchase);
		Debug.Log(network_weaponPurchases_json);
	}

	/// <summary>
	/// Zeroes all six upgrade counters for one [player, column] pair.
	/// </summary>
	private void resetPlayerWeaponUpgrades(int playerID, int slot)
	{
		//reset all player weapon upgrades
		player_weaponUpgrades_damage[playerID, slot] = 0;
		player_weaponUpgrades_reloadSpeed[playerID, slot] = 0;
		player_weaponUpgrades_timeBetweenShots[playerID, slot] = 0;
		player_weaponUpgrades_bulletSpeed[playerID, slot] = 0;
		player_weaponUpgrades_ricochet[playerID, slot] = 0;
		player_weaponUpgrades_slotCount[playerID, slot] = 0;
	}

	/// <summary>
	/// Refunds price / storeWeaponCashBackMultiplier and replaces the weapon with lib_weapons[0],
	/// the same filler used in the store table.
	/// </summary>
	public void store_sellPlayerWeapon(int playerID, WeaponType weapon)
	{
		//on sell refund 
		player_cash[playerID] += weapon.price/storeWeaponCashBackMultiplier;
		playerController[playerID].recieveWeapon(lib_weapons[0]);
		playerController[playerID].audioSource_sellWeapon.Play();
	}

	/// <summary>
	/// First fills all 4×100 places with lib_weapons[0]. Then each weapon from position 1 onward is
	/// appended to its category's row. For example, three category-2 weapons land in [2,0], [2,1]
	/// and [2,2], and store_catagoryLength[2] becomes 3. Each weapon's catagory must lie in 0–3.
	/// </summary>
	void sortWeaponsIntoCatagories()
	{
		for(int p = 0; p < store_weaponList.GetLength(0); p++)
		{
			for(int i = 0; i < store_weaponList.GetLength(1); i++)
			{
				store_weaponList[p,i] = lib_weapons[0];//Set default weapon
			}
		}
		
		int[] catagoryCount = new int[4];
		for(int p = 1; p < lib_weapons.Length; p++)
		{
			int weaponCatagory = lib_weapons[p].catagory;
			store_weaponList[weaponCatagory, catagoryCount[weaponCatagory]] = lib_weapons[p];
			catagoryCount[weaponCatagory]++;
		}

		for(int i = 0; i < 4; i++)
		{
			store_catagoryLength[i] = catagoryCount[i];
		}
	}

	/// <summary>
	/// The ammo panel shows only during a wave, and only while at least one player's controller
	/// reports being close enough to the store.
	/// </summary>
	void closeEnoughToStore()
	{
		bool playerCloseEnough = false;
		foreach(script_playerController controller in playerController)
		{
			if(controller.store_closeEnough)playerCloseEnough = true;
		}
		bool showAmmoPanel = false;
		if(!intermission && playerCloseEnough)showAmmoPanel = true;
		hud_purchaseAmmoDuringWave.SetActive(showAmmoPanel);
	}

	/// <summary>
	/// manualSlowMotion stops pauseGameUpdate from easing the time scale back to 1 until
	/// deactivateSlowMotion clears it.
	/// </summary>
	public void activateSlowMotion()
	{
		Time.timeScale = 0.05f;
		manualSlowMotion = true;
	}

	public void deactivateSlowMotion()
	{
		Time.timeScale = 1;
		manualSlowMotion = false;
	}


	
	public void hud_displayWaveCount(int count)
	{
		hud_waveCounter.text = "Wave: " + count;
	}
	public void hud_displayIntermissionTime(int timeLeft)
	{
		// Shows the next wave as currentWave + 1. At currentWave 4 the text reads "Up Next: 5".
		hud_waveCounter.text = "Intermission: " + timeLeft + "\n" + "Up Next: " + (spawnAI.currentWave+1);
	}
	public void hud_removeWaveCount()
	{
		waveCounter.text = "";
	}

	public void hud_displayIntermissionCounter(int time)
	{
		intermissionCounter.text = "Intermission: " + time;
	}

	public void hud_removeIntermissionCounter()
	{
		intermissionCounter.text = "";
	}

	/// <summary>
	/// GameObject.Find only sees active objects, so every panel looked up here must start active in
	/// the scene. Each one is then hidden or shown as its starting state. All four player slots are
	/// looked up regardless of playerCount.
	/// </summary>
	void hud_start()
	{
		store_openControls = new GameObject[4];

		store_controls = GameObject.Find("Store Controls");
		store_controls.SetActive(false);

		hud_purchaseAmmoDuringWave = GameObject.Find("Purchase Ammo During Wave");
		hud_purchaseAmmoDuringWave.SetActive(false);
		for(int i = 0; i < 4; i++)
		{
			hud_gameRunning[i] = GameObject.Find("Player " + (i+1));
			store_object[i] = GameObject.Find("Store HUD " + (i+1));
			store_openControls[i] = GameObject.Find("Store Controls Player " + (i+1));
			weaponUpgradeUI_object[i] = GameObject.Find("Weapon Upgrade HUD " + (i+1));

			hud_gameRunning[i].SetActive(true);
			store_object[i].SetActive(false);
			store_openControls[i].SetActive(false);
			weaponUpgradeUI_object[i].SetActive(false);
		}

		// The boss health bar starts hidden. hud_displayBossHealthbar shows it and hides the wave
		// counter, and hud_closeBossHealthbar reverses both.
		boss_healthBarScript = GameObject.Find("Boss Healthbar").GetComponent<script_hud_bossHealthbar>();
		boss_healthBarScript.gameObject.SetActive(false);
	}
	
	public void hud_displayTrackedStats(string information)
	{
	}
	public void hud_resetTrackedStats()
	{
	}

	/// <summary>
	/// Runs every frame, so the pause menu and the running HUD always mirror world_gamePaused.
	/// </summary>
	void hud_updatePauseMenu()
	{
		hudGameRunning.SetActive(!world_gamePaused);
		hudPauseMenu.SetActive(world_gamePaused);
	}

	public void flawlessVictory()
	{
		// The overlay closes itself after 5 seconds of scaled time.
		Invoke("closeFlawlessVictory", 5.0f);
		hud_flawlessVictoryOverlay.SetActive(true);
	}

	void closeFlawlessVictory()
	{
		hud_flawlessVictoryOverlay.SetActive(false);
	}

	public void hud_displayBossHealthbar(string bossName)
	{
		boss_healthBarScript.gameObject.SetActive(true);
		boss_healthBarScript.SetBossName(bossName);
		hud_waveCounterObject.SetActive(false);
	}

	public void hud_updateBossHealthbarColor(Color color)
	{
		boss_healthBarScript.SetColor(color);
	}

	public void hud_updateBossHealthbar(float health)
	{
		boss_healthBarScript.UpdateBossHealth(health);
	}

	public void hud_closeBossHealthbar()
	{
		boss_healthBarScript.gameObject.SetActive(false);
		Debug.Log("Closing Healthbar");
		hud_waveCounterObject.SetActive(true);
	}

	public void resetPlayerReady()
	{
		for(int i = 0; i < playerCount;i++)
		{
			player_readyForWave[i] = false;
		}
	}



	/// <summary>
	/// Resizes the player arrays to the assigned count and creates every player at the single spawn
	/// point. It copies the controller, hero and costume choices from playerAssignment. The store
	/// reference is passed on only if one has already been set.
	/// </summary>
	void spawnPlayers()
	{
		int count = playerAssignment.playerCount;
		playerCount = count;
		player = new GameObject[count];
		playerController = new script_playerController[count];
		controllerAssigned = new int[count];
		player_readyForWave = new bool[count];

		for(int i = 0; i < count; i++)
		{
			controllerAssigned[i] = playerAssignment.playerControllerID[i];
			playerAlive[i] = true;

			GameObject thisPlayer = Instantiate(playerObject, playerSpawn.transform.position, playerSpawn.transform.rotation);

			player[i] = thisPlayer;
        	playerController[i] = thisPlayer.GetComponent<script_playerController>();
			playerController[i].usingController = playerAssignment.playerUsingController[i];
			playerController[i].controllerID = controllerAssigned[i];
			playerController[i].playerID = i;
			player_hero[i] = playerAssignment.playerHero[i];
			player_costume[i] = playerAssignment.playerCostume[i];

			if(reference_store != null)
			{
				playerController[i].storeReference = reference_store;
			}
		}
	}

	/// <summary>
	/// Recreates only dead slots. Their health is reset to the default, while cash, inventory and
	/// ammo arrays are left as they are. The new instance replaces the slot's entries in player and
	/// playerController.
	/// </summary>
	public void spawnDeadPlayers()
	{
		for(int i = 0; i < playerAssignment.playerCount; i++)
		{
			if(!playerAlive[i])
			{
				playerAlive[i] = true;
				player_health[i] = default_player_health;

				GameObject thisPlayer = Instantiate(playerObject, playerSpawn.transform.position, playerSpawn.transform.rotation);

				player[i] = thisPlayer;
				playerController[i] = thisPlayer.GetComponent<script_playerController>();

				playerController[i].usingController = playerAssignment.playerUsingController[i];
				playerController[i].controllerID = controllerAssigned[i];
				playerController[i].playerID = i;

				if(reference_store != null)
				{
					playerController[i].storeReference = reference_store;
				}
			}
			
		}
	}


	/// <summary>
	/// Runs every frame. In a boss fight with attempts left it uses up an attempt and restarts
	/// through WaveRestart(14). It then shows the overlay indexed by the attempts remaining, so 2
	/// becomes 1 and overlay[1] is shown. Otherwise the game-over branch slows time to 0.25 and
	/// starts the fade once at 1.5 times the speed, so 0.75 becomes 1.125.
	/// </summary>
	void checkIfAllPlayersDead()
	{
		int playerDeadCount = 0;
		for(int i = 0; i < playerCount; i++)
		{
			if(!playerAlive[i])
			{
				playerDeadCount++;
			}
		}
		if(playerDeadCount == playerCount && !intermission)
		{
			if(boss_inBossFight && boss_remainingAttempts > 0)
			{
				boss_remainingAttempts--;
				spawnAI.WaveRestart(14);
				Debug.Log("From Boss: " + boss_remainingAttempts);
				Instantiate(boss_uiTriesRemainingOverlay[boss_remainingAttempts], Vector3.zero, transform.rotation);
				return;
			}
			//game over state here
			if(!audio_gameOverPlayed)
			{
				audio_gameOver.Play();
				audio_gameOverPlayed = true;
			}
			Time.timeScale = 0.25f;
			gameOverText.SetActive(true);

			if(!tryingToLoadCharacterSelect)
			{
				fadeToBlack_speed *= 1.5f;
				FadeToBlack();
			}
			tryingToLoadCharacterSelect = true;
		}
	}

	public void soundControl_playExplosion_mid()
	{
		soundController_explosion.playExplosionMid();
	}

	public void soundControl_playExplosion_tiny()
	{
		soundController_explosion.playExplosionTiny();
	}


	public void pauseGameSwitch()
	{
		world_gamePausedT = true;
	}

	/// <summary>
	/// On unpause the time scale jumps to the minimum first. While it is 0, Time.deltaTime is also
	/// 0 and the ramp-up below would never move. Pausing also closes every open store.
	/// </summary>
	void pauseGameUpdate()
	{
		if(world_gamePausedT)
		{
			world_gamePaused = !world_gamePaused;
			world_gamePausedT = false;

			if(!world_gamePaused)Time.timeScale = world_gamePauseMinGameSpeed;
			if(world_gamePaused)hud_store_closeAll();
		}

		float timeScale = Time.timeScale;

		// Time.deltaTime is scaled, so each step shrinks as time slows. Once the scale falls below
		// world_gamePauseMinGameSpeed it snaps to 0.
		if(world_gamePaused && timeScale > 0)
		{
			Time.timeScale -= world_gamePauseTransitionSpeed * Time.deltaTime;
			if(Time.timeScale < world_gamePauseMinGameSpeed)
			{
				Time.timeScale = 0;
			}
		}else
		{
			// Eases back toward normal speed and caps at 1. This is skipped while manual slow
			// motion is active.
			if(!world_gamePaused && timeScale < 1 && manualSlowMotion == false){
				Time.timeScale += world_gamePauseTransitionSpeed * Time.deltaTime;
				if(Time.timeScale > 1)
				{
					Time.timeScale = 1;
				}
			}
		}
	}

	//Bomb 
	public void playerPickedUpBomb(int playerID)
	{
		// Only one player is marked as holding the bomb. Every active slot is cleared before the
		// new holder is set.
		bombHeld = true;
		playerHoldingBomb = player[playerID];

		for(int i = 0; i < playerCount; i++)
		{
			player_holdingBomb[i] = false;
		}
		player_holdingBomb[playerID] = true;
	}

	public void playerDroppedBomb()
	{
		bombHeld = false;
		for(int i = 0; i < playerCount; i++)
		{
			player_holdingBomb[i] = false;
		}
	}




	int cashQueueBalance;

	/// <summary>
	/// Drops one cash object at a random player's position per call. Random.Range with int
	/// arguments excludes the upper bound, so any index from 0 to player.Length - 1 can be chosen.
	/// A queue of 10 drains in half a second.
	/// </summary>
	void spawnCash()
	{
		if(cashQueueBalance > 0)
		{
			cashQueueBalance--;
			int randPlayer = Random.Range(0, player.Length);
			Vector3 spawnVector = player[randPlayer].transform.position;
			Instantiate(cashObject, spawnVector, transform.rotation);
		}
	}

	public void addMoneyToQueue(int count)
	{
		cashQueueBalance += count;
	}

	/// <summary>
	/// Each active player gets the full amount, but the tracked total rises only once. Giving 50 to
	/// three players adds 50 to each and 50 to the total.
	/// </summary>
	public void giveMoneyToAll(float amount)
	{
		for(int i = 0; i < playerCount; i++)
		{
			player_cash[i]+=amount;
		}
		track_totalMoneyEarned += amount;
	}

	/// <summary>
	/// Unlike giveMoneyToAll, this does not add to track_totalMoneyEarned.
	/// </summary>
	public void giveMoneyToPlayer(float amount, int playerID)
	{
		player_cash[playerID] += amount;
	}

	//Scene Management
	//SceneManage Functions
	public void sceneManage_goToCharacterSelect()
	{
		// Posts the round data, restores normal time and awards hero experience before loading
		// scene index 1.
		networkSubmitEndOfRound();
		Time.timeScale = 1;
		EndOfRoundExperience();
		SceneManager.LoadScene(1);
	}

	public void sceneManage_exitAndSave()
	{
		// Time is restored first so that the fade and the following scene run at normal speed.
		Time.timeScale = 1;
		//Save Game
		//save game state
		int[] saveWeaponInventory = new int[16];
		int[] saveAmmoInClip = new int[16];
		int[] saveAmmo = new int[12];

		for(int p = 0; p < 4; p++)
		{
			for(int i = 0; i < 4; i++)
			{
				int coord = i + 4 * p;
				// Array.IndexOf returns -1 when the weapon is not in lib_weapons, and loading maps
				// -1 back to null.
				saveWeaponInventory[coord] = System.Array.IndexOf(lib_weapons, player_weaponInventory[p,i]);
				saveAmmoInClip[coord] = player_ammoInClip[p,i];
			}
			for(int i = 0; i < 3; i++)
			{
				int coord = i + 3 * p;
				saveAmmo[coord] = player_ammo[p,i];
			}
		}


		int[] savePlayer_weaponUpgrades_damage = new int[8];
		int[] savePlayer_weaponUpgrades_reloadSpeed = new int[8];
		int[] savePlayer_weaponUpgrades_timeBetweenShots = new int[8];
		int[] savePlayer_weaponUpgrades_bulletSpeed = new int[8];
		int[] savePlayer_weaponUpgrades_ricochet = new int[8];
		int[] savePlayer_weaponUpgrades_slotCount = new int[8];

		for(int i = 0; i < 4; i++)
		{
			for(int j = 0; j < 2; j++)
			{
				int coord = j + i * 2;
				savePlayer_weaponUpgrades_damage[coord] = player_weaponUpgrades_damage[i, j];
				savePlayer_weaponUpgrades_reloadSpeed[coord] = player_weaponUpgrades_reloadSpeed[i, j];
				savePlayer_weaponUpgrades_timeBetweenShots[coord] = player_weaponUpgrades_timeBetweenShots[i, j];
				savePlayer_weaponUpgrades_bulletSpeed[coord] = player_weaponUpgrades_bulletSpeed[i, j];
				savePlayer_weaponUpgrades_ricochet[coord] = player_weaponUpgrades_ricochet[i, j];
				savePlayer_weaponUpgrades_slotCount[coord] = player_weaponUpgrades_slotCount[i, j];
			}
		}
		//store game level save
		SaveInfo saveInfo = new SaveInfo();
		saveInfo.player_health = player_health;
        saveInfo.player_cash = player_cash;
		saveInfo.player_weaponInventory = saveWeaponInventory;
		saveInfo.player_ammoInClip = saveAmmoInClip;
		saveInfo.player_ammo = saveAmmo;
		saveInfo.player_weaponInventorySelected = player_weaponInventorySelected;
		saveInfo.player_weaponSelected = System.Array.ConvertAll(player_weaponSelected, w => System.Array.IndexOf(lib_weapons, w));
		saveInfo.player_costume = System.Array.ConvertAll(player_costume, c => c ? c.name : "");

		saveInfo.weaponUpgrades_damage = savePlayer_weaponUpgrades_damage;
		saveInfo.weaponUpgrades_reloadSpeed = savePlayer_weaponUpgrades_reloadSpeed;
		saveInfo.weaponUpgrades_timeBetweenShots = savePlayer_weaponUpgrades_timeBetweenShots;
		saveInfo.weaponUpgrades_bulletSpeed = savePlayer_weaponUpgrades_bulletSpeed;
		saveInfo.weaponUpgrades_ricochet = savePlayer_weaponUpgrades_ricochet;
		saveInfo.weaponUpgrades_slotCount = savePlayer_weaponUpgrades_slotCount;

		saveInfo.currentWave = spawnAI.currentWave;
		if(spawnAI.state == "WaveRun")
		{
			//if we are in the middle of a wave we want to start a wave back at the beginning of the wave.
			saveInfo.currentWave--;
		}

		// Written to the same path that Awake checks when playerAssignment.gameLoaded is set.
		string json = JsonUtility.ToJson(saveInfo);
		File.WriteAllText(Application.dataPath + "/lastGame_gameInfo", json);


		// The fade target is left as set, which is "Character Select" unless changed. On
		// completion that path also posts the round and awards experience.
		FadeToBlack();
	}

	private void networkSubmitEndOfRound()
	{
		// The purchase list is closed with "]}" only here. The session ID is read from a file and
		// sent as-is.
		Debug.Log("Beginning post end of match requests.");
		//send session json
		gameObject.GetComponent<script_apiHandler>().post_weaponPurchases(network_weaponPurchases_json + "]}");
		//send end
		string session_id = File.ReadAllText(Application.dataPath + "/session_id.txt");
		gameObject.GetComponent<script_apiHandler>().post_gameEnd(session_id);
	}


	//for development only
	private void postAllWeapons()
	{
	}

	public class NetworkWeaponFormat
	{
		public string name;
		public int category;
	}

	public class NetworkWeaponPurchase
	{
		/// <summary>
		/// Serialised with JsonUtility, so these field names are the JSON keys that get posted.
		/// </summary>
		public string name;
		public int wave_purchased;
		public bool cheated;
	}

	public class GameSession
	{
		public string map;
	}


	public void ActivatePostProcessing(bool on)
	{
		globalVolume.SetActive(on);
	}


	public void SetStoreReferenceForAllPlayers()
	{
		// Assigns reference_store to every existing controller. Players spawned later receive it
		// in spawnPlayers or spawnDeadPlayers when it is not null.
		foreach(script_playerController controller in playerController)
		{
			controller.storeReference = reference_store;
			Debug.Log("Setting store reference to " + reference_store.name);
		}
	}

	//reference
	[HideInInspector] public GameObject reference_store;
	//HUB VARIABLES
	//NOTICE CLASS FOR REPORTING CHANGES TO GAME
	public class Notice
	{
		public string title;
		public string description;
		public Image thumbnail;
	}

	//leveling system
	[HideInInspector] public List<Notice> noticeQueue = new List<Notice>();
	/// <summary>
	/// Refreshed from the rank save each time UpdateHeroLevelInfo or GiveHeroExperience runs.
	/// </summary>
	public HeroLevelInfo leveling_heroLevelInfo;
	public int leveling_experiencePool;

	/// <summary>
	/// Removes the spawnAI component and zeroes every slot's cash. It resets playerAssignment to no
	/// players, each with lib_heroes[0] and the empty costume, so update_hub can fill it in join
	/// order.
	/// </summary>
	void awake_hub()
	{
		Destroy(spawnAI);

		for(int i = 0; i < 4; i++)
		{
			player_weaponInventory[i,0] = lib_weapons[0];
			hud_gameRunning[i].SetActive(false);
			player_cash[i] = 0;
		}

		for(int i = 0; i < 4; i++)
		{
			hub_heroSelectMenu[i] = GameObject.Find("Hero Select Player " + (i+1));
		}

		playerAssignment.playerCount = 0;
		playerCount = 0;
		for(int i = 0; i < 4; i++)
		{
			playerAssignment.playerControllerID[i] = 0;
			playerAssignment.playerUsingController[i] = false;
			playerAssignment.playerHero[i] = lib_heroes[0];
			playerAssignment.playerCostume[i] = emptyCostume;
		}

		hub_mapSelect_hologram = GameObject.Find("Hologram");
	}

	void start_hub()
	{
		// The arrays start empty so that spawnPlayer can append one entry per joining controller.
		player = new GameObject[0];
		playerController = new script_playerController[0];
		GameObject.Find("Wave Counter Background").SetActive(false);
		hud_flawlessVictoryOverlay.SetActive(false);
		gameOverText.SetActive(false);
	}

	void update_hub()
	{
		//add player to game
		for(int i = 1; i <= 4; i++)
		{
            // Buttons "A 1" to "A 4" stand for four controllers. Each controller joins only once,
            // and the current player count becomes the new slot p.
            if(Input.GetButtonDown("A " + i))
			{
				int p = playerAssignment.playerCount;
				if(!hub_controllerActive[i - 1])
				{
					hub_controllerActive[i - 1] = true;
					//add a player
					playerAssignment.playerCount++;
					playerAssignment.playerUsingController[p] = true;
					playerAssignment.playerControllerID[p] = i;
					// Random.Range(0, 0) returns 0, so every joining player starts as
					// lib_heroes[0].
					playerAssignment.playerHero[p] = lib_heroes[UnityEngine.Random.Range(0, 0)];
					spawnPlayer(p);
				}
			}
		}

		for(int i = 0; i < 4; i++)
		{
			hub_heroSelectMenu[i].SetActive(hub_heroSelectOpen[i]);
		}
		 
		// The hologram shows only when every flag is true. Unjoined slots keep their initial true
		// and each join sets its slot to false, so with nobody joined the hologram is shown.
		for(int i = 0; i < 4; i++)
		{
			if(hub_closeEnoughToMapSelect[i] == false)
			{
				hub_mapSelect_hologram.SetActive(false);
				return;
			}
		}
		
		hub_mapSelect_hologram.SetActive(true);
	}

	public bool[] hub_closeEnoughToMapSelect = new bool[]{true,true,true,true};
	public void hub_to_mapSelect()
	{
		// These assign array references, so playerAssignment now shares these arrays with this
		// object.
		playerAssignment.playerHero = player_hero;
		playerAssignment.playerCostume = player_costume;

		fadeToBlack_whereTo = "Map Select";
		FadeToBlack();
	}

	/// <summary>
	/// Grows both arrays by one, copying the old entries. The playerID is playerCount - 1, read
	/// after update_hub's increment, so it equals the slot id passed in.
	/// </summary>
	void spawnPlayer(int id)
	{
		GameObject[] playerNew = new GameObject[player.Length + 1];
		script_playerController[] playerControllerNew = new script_playerController[player.Length + 1];

		for(int i = 0; i < player.Length; i++)
		{
			playerNew[i] = player[i];
			playerControllerNew[i] = playerController[i];
		}
		GameObject thisPlayer = Instantiate(playerObject, playerSpawn.transform.position, playerSpawn.transform.rotation);
		thisPlayer.GetComponent<script_playerController>().usingController = playerAssignment.playerUsingController[id];
		thisPlayer.GetComponent<script_playerController>().controllerID = playerAssignment.playerControllerID[id];
		thisPlayer.GetComponent<script_playerController>().playerID = playerAssignment.playerCount-1;

		playerNew[playerNew.Length - 1] = thisPlayer;
		playerControllerNew[playerControllerNew.Length - 1] = thisPlayer.GetComponent<script_playerController>();

		player = playerNew;
		playerController = playerControllerNew;
		player_hero[id] = playerAssignment.playerHero[id];
		player_costume[id] = playerAssignment.playerCostume[id];
		playerAlive[id] = true;
		hub_heroSelected[id] = playerAssignment.playerHero[id].heroID;
		hub_closeEnoughToMapSelect[id] = false;
		playerCount++;

		// The camera is reset after each join.
		GameObject.Find("Camera").GetComponent<script_camera>().Reset();
	}


	//FADE TO BLACK
	void FadeToBlack()
	{
		// Reschedules itself roughly once per frame, raising the alpha by deltaTime × speed until
		// it reaches 1 and then calling FadeToBlackComplete. Forcing the time scale to 1 and
		// unpausing on every step keeps the fade moving after a game over or a pause.
		fadeToBlack_value += Time.deltaTime * fadeToBlack_speed;
		if(fadeToBlack_value < 1)
		{
			Invoke("FadeToBlack", Time.deltaTime);
		}else
		{
			fadeToBlack_value = 1;
			FadeToBlackComplete();
		}
		fadeToBlack_color.a = fadeToBlack_value;
		fadeToBlack.color = fadeToBlack_color;
		//prevents game from "freezing" at end screen
		world_gamePaused = false;
		Time.timeScale = 1;
	}

	void FadeToBlackComplete()
	{
		// Only these two destination strings lead anywhere. Any other value leaves the screen
		// black.
		if(fadeToBlack_whereTo == "Character Select"){sceneManage_goToCharacterSelect();}
		if(fadeToBlack_whereTo == "Map Select"){SceneManager.LoadScene("map_mapSelect");}
	}

	void FadeFromBlack()
	{
		// fadeToBlack_startDelay defaults to 0, so the first call skips the delay and starts
		// lowering the alpha from 1 right away.
		fadeToBlack_startDelay -= Time.deltaTime;
		if(fadeToBlack_startDelay > 0)
		{
			Invoke("FadeFromBlack", Time.deltaTime);
			return;
		}
		fadeToBlack_value -= Time.deltaTime * fadeToBlack_speed;
		if(fadeToBlack_value > 0)
		{
			Invoke("FadeFromBlack", Time.deltaTime);
		}else
		{
			fadeToBlack_value = 0;
		}
		fadeToBlack_color.a = fadeToBlack_value;
		fadeToBlack.color = fadeToBlack_color;
	}

	//HERO LEVELING SYSTEM
	void UpdateHeroLevelInfo()
	{
		// Reads the rank save and walks each hero's thresholds from its current rank up to index
		// 4, so requiredToRankUp needs at least five entries. Each threshold met sets the rank to
		// j + 1. For example, rank 1 with 600 experience and thresholds 100, 300, 500, 800 and
		// 1200 meets 300 and 500, giving rank 3.
		string saveString = File.ReadAllText(Application.dataPath + "/gameSave_heroRank.json");
		HeroLevelInfo heroLevelInfo = JsonUtility.FromJson<HeroLevelInfo>(saveString);

		//check if heroes have leveled up
		for(int i = 0; i < heroLevelInfo.heroExperience.Length; i++)
		{
			int rankCached = heroLevelInfo.heroRank[i];
			for(int j = rankCached; j < 5; j++)
			{
				if(heroLevelInfo.heroExperience[i] >= heroLevelInfo.requiredToRankUp[j])
				{
					heroLevelInfo.heroRank[i] = j+1;
				}
			}

			// A notice is queued only when the rank actually changed during this pass.
			if(rankCached != heroLevelInfo.heroRank[i])
			{
				HeroType hero = GetHeroTypeFromID(i);
				AddNotice("<color=green>"+ hero.name +"</color> ranked up!","New costume unlocked!");
			}
		}

		leveling_heroLevelInfo = heroLevelInfo;

		string json = JsonUtility.ToJson(heroLevelInfo);
		File.WriteAllText(Application.dataPath + "/gameSave_heroRank.json", json);

		//unlock using boollist
		LockedHeroes list = JsonUtility.FromJson<LockedHeroes>(File.ReadAllText(Application.dataPath + "/gameSave_lockedHeroes.json"));

		// All costume flags are cleared first, so unlocks are rebuilt purely from the current
		// ranks.
		for(int i = 0; i < list.costumeList.Length; i++)
		{
			list.costumeList[i] = false;
		}

		for(int i = 0; i < heroLevelInfo.heroExperience.Length; i++)
		{
			//technically 6, but intial variable is already unlocked.
			int costumeCount = heroLevelInfo.heroRank[i] + i * 10;

			// Each hero owns indexes i*10+1 to i*10+10. For example, hero 1 at rank 3 has a
			// costumeCount of 13, so indexes 11 and 12 unlock. costumeList must have at least
			// heroCount*10 + 1 entries.
			int start_costumeIndex = (i * 10) + 1;
			for(int j = start_costumeIndex; j < (start_costumeIndex+10); j++)
			{
				list.costumeList[j] = j < costumeCount;
			}
		}

		string jsonHero = JsonUtility.ToJson(list);
		File.WriteAllText(Application.dataPath + "/gameSave_lockedHeroes.json", jsonHero);
	}

	class LockedHeroes
	{
		/// <summary>
		/// heroList is carried through the load and save here unchanged.
		/// </summary>
		public bool[] heroList;
		public bool[] costumeList;
	}

	void EndOfRoundExperience()
	{
		//reward for leveling in every hero
		for(int i = 0; i < playerAssignment.playerCount; i++)
		{
			// Each player adds the full pool to their hero. Two players on the same hero give that
			// hero the pool twice.
			GiveHeroExperience(playerAssignment.playerHero[i].heroID, leveling_experiencePool);
		}
	}

	public void GiveHeroExperience(int heroID, int amount)
	{
		// Reads and rewrites the whole rank file on every call. Ranks are not re-evaluated here,
		// and that happens the next time UpdateHeroLevelInfo runs in Awake.
		string saveString = File.ReadAllText(Application.dataPath + "/gameSave_heroRank.json");
		HeroLevelInfo heroLevelInfo = JsonUtility.FromJson<HeroLevelInfo>(saveString);

		heroLevelInfo.heroExperience[heroID] += amount;
		Debug.Log("EXP: " + heroLevelInfo.heroExperience[heroID]);
		string json = JsonUtility.ToJson(heroLevelInfo);
		leveling_heroLevelInfo = heroLevelInfo;
		File.WriteAllText(Application.dataPath + "/gameSave_heroRank.json", json);
	}

	void ResetPlayerProgression()
	{
		// Copies both reset files over the live save files, then leaves the scene through the
		// character select path.
		string saveStringL = File.ReadAllText(Application.dataPath + "/resetSave_lockedHeroes.json");
		string saveStringH = File.ReadAllText(Application.dataPath + "/resetSave_heroRank.json");
		File.WriteAllText(Application.dataPath + "/gameSave_lockedHeroes.json", saveStringL);
		File.WriteAllText(Application.dataPath + "/gameSave_heroRank.json", saveStringH);
		sceneManage_goToCharacterSelect();
	}

	public void AddNotice(string title, string description)
	{
		// The thumbnail is left unset. Notices pile up in noticeQueue for other code to read.
		Notice newNotice = new Notice();
		newNotice.title = title;
		newNotice.description = description;
		Debug.Log("-----NOTICE-----");
		Debug.Log(title + " : " + description);
		noticeQueue.Add(newNotice);
	}

	public HeroType GetHeroTypeFromID(int id)
	{
		// The ID is treated directly as a position in lib_heroes.
		return lib_heroes[id];
	}

	private script_hud_bossHealthbar boss_healthBarScript;
	[SerializeField] private GameObject[] boss_uiTriesRemainingOverlay;
	/// <summary>
	/// Each all-dead boss restart uses one attempt and shows boss_uiTriesRemainingOverlay at the
	/// remaining count. Starting at 2 means entries 0 and 1 are used.
	/// </summary>
	[HideInInspector] public int boss_remainingAttempts = 2;
	[HideInInspector] public bool boss_inBossFight;
}
