/*
 * Runs one player each frame. It reads the keyboard and mouse or one numbered controller, then
 * moves, aims, shoots and reloads, and handles the store, hub, bomb and intermission interactions.
 * Nearly all game state it reads and writes lives in per-player arrays on the shared Globals
 * object, indexed by playerID. Update takes a fixed order: timers and reload completion first,
 * then input (which drives aim, movement, shooting, weapon switching, buying and dashing), then
 * knockback decay, sprites and the death check, and then either hub or match interactions. A
 * reload spans three calls: ReloadTriggered sets a timer and a bullet count, countdowns runs the
 * timer down, and Reload moves ammo from the pool into the clip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//controls all basic functions of the player for mostly gameplay related moments.
//This includes ALL input

public class script_playerController : MonoBehaviour
{
	#region Setup
	// References =========
	// public
	[HideInInspector] public new Camera camera;
	/// <summary>
	/// Index into every per-player array in Globals, so it must be a valid player slot before Start
	/// runs.
	/// </summary>
	[HideInInspector] public int playerID;
	/// <summary>
	/// Appended after a space to every controller button and axis name, such as "A " +
	/// controllerID. A value of 0 also makes skipIntermission switch scenes.
	/// </summary>
	[HideInInspector] public int controllerID;
	public GameObject playerObject; // container object of all sprites
	public GameObject playerWeapon; // object
	public GameObject playerSprite; // object
	public Animator playerAnimator; 
	public SpriteRenderer playerReloadingSprite;
	public SpriteRenderer playerWeaponRenderer;
	public GameObject playerReadyObject;
	public GameObject playerMarkerObject;
	private SpriteRenderer playerSpriteRenderer;
    [SerializeField] SpriteRenderer playerCostumeSpriteRenderer;
	private Material playerMarkerMaterial;
	public GameObject weaponDropPrefab;
	/// <summary>
	/// Four shot channels, filled in Awake from the first four AudioSources. Rapid shots can
	/// overlap on them without cutting each other off.
	/// </summary>
	AudioSource[] audioSource_shoot = new AudioSource[4];
	AudioSource audioSource_reload;
	AudioSource audioSource_dryShot;
	AudioSource audioSource_outOfAmmo;
	AudioSource audioSource_purchaseAmmo;
	AudioSource audioSource_switchWeapon;
    [SerializeField] private AudioClip breakSound;
    private bool breakSoundSwitch;
	/// <summary>
	/// Channel last taken over when all four shot channels were busy. PlayShootSound moves on from
	/// it in round-robin order.
	/// </summary>
	int audio_lastForcedChannel = 0;
	// private
	Globals global;
	
	// functionality
	[HideInInspector] public bool usingController = false;

	Color playerCostume_hidden = new Color(1f,1f,1f,0f);
	Color playerCostume_show = new Color(1f,1f,1f,1f);

    /// <summary>
    /// Raw y component of the aim quaternion. updatePlayerFacingDirection picks the back sprite
    /// while it lies in [-0.6, 0.6).
    /// </summary>
    public float directionLooking;
	
	// controls
	bool control_a;
	bool control_b;
	bool control_x;
	bool control_y;
	/// <summary>
	/// The Held flags are true every frame a button is down, and the plain flags only on the frame
	/// it went down. On the keyboard path only a, b and y are written, so the others keep their
	/// last value.
	/// </summary>
	bool control_aHeld;
	bool control_bHeld;
	bool control_xHeld;
	bool control_yHeld;
	bool control_up;
	bool control_down;
	bool control_left;
	bool control_right;
	/// <summary>
	/// Level flags from the d-pad axes: true while the axis reads exactly 1 or -1.
	/// </summary>
	bool control_dUp;
	bool control_dDown;
	bool control_dLeft;
	bool control_dRight;
	bool control_start;
	/// <summary>
	/// Edge latch for the right trigger used by ShootAttempt. It turns the analog trigger into a
	/// single press per pull.
	/// </summary>
	bool control_rTriggerPulled;
	bool control_rTriggerHeld;
	bool control_rightStickIn;
	bool control_leftStickIn;
	bool control_dpad_down = false;
	bool control_dpad_up = false;
	bool control_dpad_left = false;
	bool control_dpad_right = false;
	/// <summary>
	/// Latches that stay true while a d-pad direction is held. The _pressed flags are only raised
	/// when the latch was clear.
	/// </summary>
	bool control_dpad_downT = false;
	bool control_dpad_upT = false;
	bool control_dpad_leftT = false;
	bool control_dpad_rightT = false;
	/// <summary>
	/// Set true on the first frame a d-pad direction reaches its end, and false on later frames it
	/// stays held. The release branch clears only the level and latch flags.
	/// </summary>
	bool control_dpad_down_pressed = false;
	bool control_dpad_up_pressed = false;
	bool control_dpad_left_pressed = false;
	bool control_dpad_right_pressed = false;
	/// <summary>
	/// control_rb is read with GetButtonDown, so it is true only on the frame the bumper goes down.
	/// It is what triggers an ammo purchase.
	/// </summary>
	bool control_rb;
	bool control_lb;
	bool control_rbHeld;
	bool control_lbHeld;
	
	// storage
	Vector3 aimingDirection;
	/// <summary>
	/// Last movement input, in the player's local axes. dash() uses it as the knockback direction.
	/// </summary>
	Vector3 walkingDirection;
	/// <summary>
	/// Per-direction latches for menu navigation. A held stick moves the selection once and must
	/// return to centre before it moves again.
	/// </summary>
	bool store_upT;
	bool store_downT;
	bool store_rightT;
	bool store_leftT;
	/// <summary>
	/// Blocks the A and X buy or sell fill until the button is released. It is set when a store
	/// opens and when the fill reaches its end.
	/// </summary>
	bool store_aLock;
	bool store_xLock;
	float store_dpadTimer;
	float store_dpadTimeHeld;

	float store_dpadTimerMax = 0.33f;

	/// <summary>
	/// True from ReloadTriggered until Reload completes or ReloadCanceled clears it. countdowns
	/// also forces it true while the reload timer is positive.
	/// </summary>
	bool reloading = false;
	/// <summary>
	/// Number of rounds the clip will hold once the current reload completes.
	/// </summary>
	int reload_bulletCount = 0;

	/// <summary>
	/// Shooting animation state. Shoot starts it, and updateWeaponSprite advances one frame each
	/// time animation_shooting_time runs out.
	/// </summary>
	bool animation_shooting = false;
	int animation_shooting_frame = 0;
	float animation_shooting_time = 0f;
	/// <summary>
	/// Seconds per weapon animation frame. For example, a four-frame animation takes about 0.12 s.
	/// </summary>
	float animation_shooting_speedMax = 0.03f;
		
	// objects
	public GameObject bulletSpawnPoint;
	
	// variables
	public float waitTime;
	/// <summary>
	/// Counted down in countdowns. While it is above zero, the hero's hit material replaces every
	/// other sprite state.
	/// </summary>
	public float hitTime;

	// References =========
	[HideInInspector] public GameObject storeReference;
	GameObject lastMinuteAmmo;
	GameObject healthyU;
	AudioSource audioSource_changeSlot;
	AudioSource audioSource_changeCatagory;
	[HideInInspector] public AudioSource audioSource_purchaseWeapon;
	[HideInInspector] public AudioSource audioSource_sellWeapon;
	/// <summary>
	/// Set by storeInteraction when this player is within 1 unit of storeReference. It gates ammo
	/// buying, health buying and opening the store.
	/// </summary>
	[HideInInspector] public bool store_closeEnough;
	/// <summary>
	/// Spawned at the player's position by deathCheck.
	/// </summary>
	public GameObject bloodSplatter;

	// Laser Sight
	[SerializeField] private GameObject laserSightObject;
	private bool aimBlocked;

	// Dash
	[Header("Dashing")]
	public float dash_knockback; // This let's you define the dash strength
	public float dash_timeBetweenDash; // This is the cooldown before you can do another dash
	float dash_cooldownTime; // This is more of a counter for when to fire the dash
	float controllerBreakTime = 10f;
	float gameBreakTime = 15f;

	// Dance
	bool dancing;
	/// <summary>
	/// Seconds each dance frame is shown before advancing.
	/// </summary>
	float danceFrameTimeMax = 0.1f;
	/// <summary>
	/// Current index into the hero's danceFrames. It wraps to 0 after the last frame.
	/// </summary>
	int danceFrame;
	float danceFrameTime;

    // DEBUG
    [Header("Debug")]
    public GameObject debug_spawnObject; // The object to spawn in during the debug session to test

    // Hub
    GameObject hub_characterSelect;
    /// <summary>
    /// Found by name in hub_start only, so both hub references stay null outside the hub.
    /// </summary>
    GameObject hub_mapSelect;
	#endregion
	#region Awake
	/// <summary>
	/// Caches scene objects found by name and assigns thirteen AudioSources by their position in
	/// GetComponents. The order of AudioSource components on this GameObject therefore decides
	/// which sound each field plays, and fewer than thirteen throws an index exception.
	/// </summary>
	void Awake () 
	{	
		// Get References
		// ===============
		// objects
		camera = GameObject.Find("Camera").GetComponent<Camera>();
		global = GameObject.Find("Globals").GetComponent<Globals>();
		audioSource_shoot[0] = GetComponents<AudioSource>()[0];
		audioSource_shoot[1] = GetComponents<AudioSource>()[1];
		audioSource_shoot[2] = GetComponents<AudioSource>()[2];
		audioSource_shoot[3] = GetComponents<AudioSource>()[3];
		audioSource_reload = GetComponents<AudioSource>()[4];
		audioSource_dryShot = GetComponents<AudioSource>()[5];
		audioSource_changeSlot = GetComponents<AudioSource>()[6];
		audioSource_changeCatagory = GetComponents<AudioSource>()[7];
		audioSource_purchaseWeapon = GetComponents<AudioSource>()[8];
		audioSource_purchaseAmmo = GetComponents<AudioSource>()[9];
		audioSource_outOfAmmo = GetComponents<AudioSource>()[10];
		audioSource_switchWeapon = GetComponents<AudioSource>()[11];
		audioSource_sellWeapon = GetComponents<AudioSource>()[12];
		// Cached here because Start and every Update toggle or retexture this renderer.
		playerSpriteRenderer = playerSprite.GetComponent<SpriteRenderer>();
	}
	#endregion
	#region Start
	// Use this for initialization
	void Start () 
	{
        // Initiate player weapon
        updatePlayerWeapon();

		// Laser Sight light color
		Color laserLightColor = global.player_hero[playerID].color;
		// Scales the hero colour by 80 before using it as emission. For example, a channel of 0.5
		// becomes 40.
		laserLightColor = laserLightColor * 80;
		Material material = laserSightObject.GetComponent<Renderer>().material;
		material.SetColor("_EmissionColor", laserLightColor);
		laserSightObject.GetComponent<Renderer>().material = material;

		// The cooldown starts full, so the player cannot dash until dash_timeBetweenDash seconds
		// after spawning.
		dash_cooldownTime = dash_timeBetweenDash;

        // hub_start is only needed in the hub, where hub_interaction later uses the two objects it
        // finds.
        if (global.hub_inHub)
        {
            hub_start();
        }
	}
	#endregion
	#region Update
	// Update is called once per frame
	void Update () 
	{
        // Hide objects if we are not ready for launch
        if (!global.launchSequence_playersShowing || global.hidePlayer)
        {
            // While players are hidden, every visual is switched off and the method returns.
            // Input, timers, the death check and the weapon animation block at the end are all
            // skipped.
            playerSpriteRenderer.enabled = false;
            playerCostumeSpriteRenderer.enabled = false;
            playerWeapon.SetActive(false);
            playerReloadingSprite.enabled = false;
            playerMarkerObject.SetActive(false);
            laserSightObject.SetActive(false);
            return;
        }
        else
        {
            // Visuals are re-enabled each visible frame. Later calls such as
            // updatePlayerFacingDirection and updatePlayerInput may turn the costume or laser off
            // again in the same frame.
            playerSpriteRenderer.enabled = true;
            playerCostumeSpriteRenderer.enabled = true;
            playerWeapon.SetActive(true);
            playerReloadingSprite.enabled = true;
            playerMarkerObject.SetActive(true);
            laserSightObject.SetActive(true);
            //Debug
            debug();

            // Countdowns
            countdowns();

            // Player input features
            updatePlayerInput();

            // Update player marker
            updatePlayerMarker();

            // Update knockback
            decayKnockback();

            // If the game is NOT paused, please move the player with facing towards aiming
            if (!global.world_gamePaused)
            {
                //Move player and point them in the direction of their aim
                updatePlayerFacingDirection();
            }

            // Update visual sprites (IE render or not)
            updateVisualSprites();

            // Death Check
            deathCheck();

            // Hub frames run only hub_interaction. Match frames run ready, skip, bomb and store
            // handling.
            if (!global.hub_inHub)
            {
                // Update playerReady, the invisible hands over their head
                if (global.intermission)
                {
                    // Ready hands are shown only during intermission and are forced off otherwise.
                    playerReady();
                }
                else
                {
                    playerReadyObject.SetActive(false);
                }

                // The intermission skip
                if (global.intermission)
                {
                    // Runs every intermission frame. See skipIntermission for the controllerID 0
                    // case.
                    skipIntermission();
                }

                // Update bomb interaction
                if (global.bombExists)
                {
                    // bombInteraction runs only while Globals reports that a bomb exists.
                    bombInteraction();
                }

                // Update Store Interaction
                if (global.reference_store != null)
                {
                    // storeInteraction measures the distance to this script's own storeReference,
                    // so that field must be assigned whenever the global store exists.
                    storeInteraction();
                }
            }
            else { // Hub Exclusive
                hub_interaction();
            }
        }
		// This draws the gun sprite's shooting animation
        if (global.player_weaponSelected[playerID] != global.lib_weapons[0]) //ignore if the default weapon is being held
        {
            // The default weapon (lib_weapons[0]) is skipped because its sprite is hidden and it
            // has no shooting frames in use.
            if (animation_shooting)
            {
                // updateWeaponSprite clears animation_shooting when the animation ends, and the
                // next frame then falls to the idle material.
                updateWeaponSprite();
            }
            else
            {
                // When not animating, the first animation frame is the idle look of the gun.
                playerWeaponRenderer.material = global.player_weaponSelected[playerID].matFrames[0];
            }
        }
	}
    #endregion
    #region Hub Functions

    // Called in Start()
    void hub_start()
    {
        // The ready hands are never used in the hub.
        playerReadyObject.SetActive(false);
        hub_characterSelect = GameObject.Find("Character Select");
        hub_mapSelect = GameObject.Find("Map Select");
    }

    // Called in update only if the scene is the hub
    void hub_interaction()
    {
        // An A press within 1 unit of character select opens hero selection and returns. The
        // return stops the same A press from confirming a hero further down this frame.
        if (control_a)
        {
            if (Vector3.Distance(this.transform.position, hub_characterSelect.transform.position) < 1f)
            {
                if (!global.hub_heroSelectOpen[playerID])
                {
                    global.hub_heroSelectOpen[playerID] = true;
                    return;
                }
            }
        }
        // Each player writes only its own closeness flag. Every player's script then counts all
        // four flags.
        if (Vector3.Distance(this.gameObject.transform.position, hub_mapSelect.transform.position) <= 3.5f)
        {
            global.hub_closeEnoughToMapSelect[playerID] = true;
        } else
        {
            global.hub_closeEnoughToMapSelect[playerID] = false;
        }
        // The scene moves to map select only when all four flags are true and this player presses
        // A. Fewer than four true flags never advance.
        int count = 0;
        for (int i = 0; i < 4; i++)
        {
            if (global.hub_closeEnoughToMapSelect[i])
            {
                count++;
            }
        }
        if (count == 4)
        {
            if (control_a)
            { 
                global.hub_to_mapSelect();
            }
        }

        // Hero selection navigation is only handled on the controller path.
        if (global.hub_heroSelectOpen[playerID])
        {
            // Same edge-latch scheme as the store: a direction counts once per push, and the latch
            // clears when both stick and d-pad are released.
            if (usingController)
            {
                bool moveUpSelect = false;
                bool moveDownSelect = false;
                bool moveLeftSelect = false;
                bool moveRightSelect = false;

                //unlock
                if (!control_up && !control_dUp) { store_upT = false; }
                if (!control_down && !control_dDown) { store_downT = false; }
                if (!control_left && !control_dLeft) { store_leftT = false; }
                if (!control_right && !control_dRight) { store_rightT = false; }
                if (control_up || control_dUp)
                {
                    if (!store_upT)
                    {
                        moveUpSelect = true;
                        store_upT = true;
                    }
                }
                if (control_down || control_dDown)
                {
                    if (!store_downT)
                    {
                        moveDownSelect = true;
                        store_downT = true;
                    }
                }
                if (control_left || control_dLeft)
                {
                    if (!store_leftT)
                    {
                        moveLeftSelect = true;
                        store_leftT = true;
                    }
                }
                if (control_right || control_dRight)
                {
                    if (!store_rightT)
                    {
                        moveRightSelect = true;
                        store_rightT = true;
                    }
                }

                // Left and right step the costume index by one. Unlike the hero index below, it is
                // not wrapped here.
                if (moveRightSelect && store_rightT)
                {
                    global.hub_costumeSelected[playerID] += 1;
                    audioSource_changeCatagory.Play();
                }
                if (moveLeftSelect && store_leftT)
                {
                    global.hub_costumeSelected[playerID] -= 1;
                    audioSource_changeCatagory.Play();
                }
                
                if (moveUpSelect && store_upT)
                {
                    // Up and down cycle through the hero library with wraparound. With 3 heroes,
                    // up from 2 gives 0 and down from 0 gives 2.
                    if (global.hub_heroSelected[playerID] < global.lib_heroes.Length - 1)
                    {
                        global.hub_heroSelected[playerID]++;
                    }
                    else { global.hub_heroSelected[playerID] = 0; }
                    audioSource_changeSlot.Play();
                }
                if (moveDownSelect && store_downT)
                {
                    if (global.hub_heroSelected[playerID] > 0)
                    {
                        global.hub_heroSelected[playerID]--;
                    }
                    else { global.hub_heroSelected[playerID] = global.lib_heroes.Length - 1; }
                    audioSource_changeSlot.Play();
                }

                // B closes hero selection without applying the current choice.
                if (control_b)
                {
                    global.hub_heroSelectOpen[playerID] = false;
                }

                // A applies the highlighted hero and costume, unless this player's selection is
                // locked.
                if (control_a)
                {
                    if (!global.hub_heroSelectedLocked[playerID])
                    {
                        // The costume applied comes from hub_costumeSelectedType, not from the
                        // stepped hub_costumeSelected index.
                        global.player_hero[playerID] = global.lib_heroes[global.hub_heroSelected[playerID]];
                        global.player_costume[playerID] = global.hub_costumeSelectedType[playerID];
                        global.hub_heroSelectOpen[playerID] = false;
                    }
                }
            }
        }
    }

    #endregion
    #region Debug
    /// <summary>
    /// Debug hook run every visible frame.
    /// </summary>
    void debug()
    {
        // T zeroes both slot-count upgrade entries for all four players.
        if (Input.GetKeyDown(KeyCode.T))
        {
            for (int i = 0; i < 4; i++)
            {
                global.player_weaponUpgrades_slotCount[i,0] = 0;
                global.player_weaponUpgrades_slotCount[i,1] = 0;
            }
        }
        // Clamps the equipped slot's damage upgrade at zero, so Shoot never multiplies damage by
        // less than 1.
        if (global.player_weaponUpgrades_damage[playerID, global.player_weaponInventorySelected[playerID]] < 0)
        {
            global.player_weaponUpgrades_damage[playerID, global.player_weaponInventorySelected[playerID]] = 0;
        }
    }
	#endregion
    #region Update Functions and Control
    /// <summary>
    /// Refreshes the control flags, then drives aim, movement, shooting, weapon switching, reloads,
    /// store purchases, cash throwing and dashing. Most later checks read the flags set at the top
    /// of this method.
    /// </summary>
    void updatePlayerInput() 
	{
		// control_start is tested before it is refreshed below, so a Start press takes effect one
		// frame later. The keyboard path never sets it.
		if (control_start) 
		{
			global.pauseGameSwitch();
		}
		// Are we using a controller?
		if (!usingController)
		{
			// If NO then
			// get input on keyboard
			control_y = (Input.GetKeyDown( KeyCode.Tab ));
			// On the keyboard, E stands in for A and Escape for B. Middle mouse stands in for the
			// right stick click (marker), and left shift for the left stick click (dash).
			control_a = Input.GetKeyDown(KeyCode.E);
			control_b = Input.GetKeyDown(KeyCode.Escape);
			control_rightStickIn = Input.GetMouseButton( 2 );
			control_leftStickIn = Input.GetKey( KeyCode.LeftShift );

			// get input on Mouse
			if ( Input.mouseScrollDelta.y != 0 ) 
			{ // Are we scrolling the mousewheel?
				// Any scroll in either direction counts as Y, which switches the weapon slot.
				control_y = true;
			}
		} else {
			// if YES then
			//get input on controller
			
			control_x = Input.GetButtonDown("X " + controllerID.ToString());
			// Controller input names are a label, a space and the controllerID, so the input
			// settings need an entry such as "A 1" for every controller.
			control_a = Input.GetButtonDown("A " + controllerID.ToString());
			control_b = Input.GetButtonDown("B " + controllerID.ToString());
			control_y = Input.GetButtonDown("Y " + controllerID.ToString());

			control_aHeld = Input.GetButton("A " + controllerID.ToString());
			control_bHeld = Input.GetButton("B " + controllerID.ToString());
			control_xHeld = Input.GetButton("X " + controllerID.ToString());
			control_yHeld = Input.GetButton("Y " + controllerID.ToString());

			control_rb = Input.GetButtonDown("Right Bumper " + controllerID.ToString());
			control_rbHeld = Input.GetButtonDown("Right Bumper " + controllerID.ToString());
			control_lb = Input.GetButton("Left Bumper " + controllerID.ToString());
			control_lbHeld= Input.GetButton("Left Bumper " + controllerID.ToString());

			control_start = Input.GetButtonDown("Start " + controllerID.ToString());

			control_rightStickIn = Input.GetButton("Right Stick " + controllerID.ToString());
			control_leftStickIn = Input.GetButton("Left Stick " + controllerID.ToString());
			

			// The raw d-pad axis must be exactly 1 or -1 to count, so a partial value counts as no
			// press.
			if (Input.GetAxisRaw("Dpad Vertical " + controllerID.ToString()) == 1f) {
				control_dUp = true;
				if (!control_dpad_upT) {					
						control_dpad_up_pressed = true;
						control_dpad_upT = true;
				} else 
				{
					control_dpad_up_pressed = false;
				}
			} else 
			{ 
				control_dUp = false;
				control_dpad_upT = false;
			}
			if (Input.GetAxisRaw("Dpad Vertical " + controllerID.ToString()) == -1f)
			{
				control_dDown = true;
				if (!control_dpad_downT)
				{
						control_dpad_down_pressed = true;
						control_dpad_downT = true;
				} else 
				{
					control_dpad_down_pressed = false;
				}
			} else 
			{ 
				control_dDown = false;
				control_dpad_downT = false;
			}
			if (Input.GetAxisRaw("Dpad Horizontal " + controllerID.ToString()) == -1f)
			{
				control_dLeft = true;
				if (!control_dpad_leftT)
				{
						control_dpad_left_pressed = true;
						control_dpad_leftT = true;
				} else { 
					control_dpad_left_pressed = false;
				}
			} else 
			{ 
				control_dLeft = false;
				control_dpad_leftT = false;
			}
			if (Input.GetAxisRaw("Dpad Horizontal " + controllerID.ToString()) == 1f)
			{
				control_dRight = true;
				if (!control_dpad_rightT)
				{
						control_dpad_right_pressed = true;
						control_dpad_rightT = true;
				} else 
				{
					control_dpad_right_pressed = false;
				}
			} else 
			{ 
				control_dRight = false;
				control_dpad_rightT = false;
			}

			// The analog stick is turned into digital directions at a 0.5 threshold. These flags
			// drive menu navigation, not walking.
			if (Input.GetAxis("Vertical " + controllerID.ToString()) > 0.5f) {
				control_up = true;
			} else { 
				control_up = false;
			}
			if (Input.GetAxis("Vertical " + controllerID.ToString()) < -0.5f) {
				control_down = true;
			} else { 
				control_down = false;
			}
			if (Input.GetAxis("Horizontal " + controllerID.ToString()) < -0.5f) {
				control_left = true;
			} else { 
				control_left = false;
			}
			if (Input.GetAxis("Horizontal " + controllerID.ToString()) > 0.5f) {
				control_right = true;
			} else { 
				control_right = false;
			}
		}
		
		// Player Aiming
		// If the game is NOT paused, get aim input
		if (global.world_gamePaused) 
		{
			// While paused, the laser is hidden and the method returns. Movement, shooting,
			// switching, reload, store actions, cash throwing and dash are all skipped.
			laserSightObject.SetActive(false);
			return;
		} else {
			if ( !usingController ) 
			{
				updatePlayerAimMouse();
			} else {
				updatePlayerAimController();
			} 
			// Laser Sight aim
			if (global.player_weaponSelected[playerID] != global.lib_weapons[0])
            {
                // The laser shows for any weapon except the default, while the right mouse button
                // or the left trigger (above 0.5) is held.
                if (!usingController)
                {
                    if (Input.GetMouseButton(1))
                    {
                        laserSightObject.SetActive(true);
                    }
                    else
                    {
                        laserSightObject.SetActive(false);
                    }
                }
                else if (Input.GetAxisRaw("Left Trigger " + controllerID.ToString()) > 0.5f)
                {
                    laserSightObject.SetActive(true);
                }
                else
                {
                    laserSightObject.SetActive(false);
                }
            }
			else {
				laserSightObject.SetActive(false);
			}
		}
		

		// Player Movement
		// If store is NOT open, update walking direction
		if (!global.store_open[playerID] && !global.hub_heroSelectOpen[playerID])
		{			
			// Walking is frozen while this player's store or hero select is open.
			updatePlayerMovement();
		}

		// Player Shoot
		
		// If the game is not paused and the store is not open
		if ( global.player_weaponSelected[ playerID ] != global.lib_weapons[0] && // is not a gun
			!global.store_open[ playerID ] &&
			!global.world_gamePaused) 
		{
			// The default weapon never reaches ShootAttempt, and neither does any weapon while the
			// store is open.
			ShootAttempt();
		}

		// Dance
		if (control_dDown) {
			// Dancing starts from the d-pad. updatePlayerMovement stops it again once there is
			// movement input.
			dancing = true;
		}

		// Change Weapons
		if ( control_y ) 
		{
			// Y toggles between slots 0 and 1. Any value other than 1 goes to 1.
			// updatePlayerWeapon then re-equips and cancels any reload.
			if ( global.player_weaponInventorySelected[ playerID ] == 1) 
			{
				global.player_weaponInventorySelected[ playerID ] = 0;
			} else 
			{
				global.player_weaponInventorySelected[ playerID ] = 1;
			}
			audioSource_switchWeapon.Play();
			updatePlayerWeapon();
		}
		
		//- SHOOT -
		// Reload input
		if ( control_x && 
			!global.store_open[playerID] &&
			!reloading && 
			global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] < 
			global.player_weaponSelected[playerID].clipSize) 
		{
			// Category 0 weapons have no ammo pool. Other categories draw from pool index category
			// - 1, and a reload starts only if that pool has ammo.
			if ( global.player_weaponSelected[ playerID ].catagory == 0 ||
				global.player_ammo[playerID, global.player_weaponSelected[playerID].catagory-1] > 0 ) {
				// The amount is the new clip total, because Reload first returns the current clip
				// to the pool. For example: clip size 8, 3 in the clip and 2 in the pool gives 3 +
				// 2 < 8, so the reload amount is 5.
				int reloadAmount =
					global.player_weaponSelected[playerID].clipSize;
				// we need to adjust this amount to not over reload if we are using dedicated ammo
				if (global.player_weaponSelected[playerID].catagory != 0 && // <- Is this a dedicated ammo?
					global.player_ammo[playerID, global.player_weaponSelected[playerID].catagory-1] + global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] < 
					global.player_weaponSelected[playerID].clipSize) 
				{ // if we don't have enough to fill the clip, don't try.
					reloadAmount = 
						global.player_ammo[playerID, global.player_weaponSelected[playerID].catagory-1] + global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]];
				}
				
				ReloadTriggered(reloadAmount);
			}
		}
		
		// - STORE -
		
		// Buying Ammo
		if (store_closeEnough && !global.store_open[playerID] &&
			control_rb) 
		{
			// Ammo can only be bought for a pooled weapon. The purchase adds to the pool for the
			// equipped weapon's category.
			if ( global.player_weaponSelected[ playerID ].catagory != 0) // our weapon is NOT the starting one
			{
				int storeIndex = global.player_weaponSelected[playerID].catagory - 1;
				// Ammo costs double outside intermission. For example, a listed cost of 50 costs
				// 100 mid-wave.
				int intermissionRate = 1;
				if (!global.intermission) {
					intermissionRate = 2;
				}
				int cost = global.store_ammoPurchase_cost[storeIndex] * intermissionRate;
				if (global.player_cash[playerID]>= cost) { // and if we can afford it
					global.player_ammo[playerID, storeIndex] +=
						global.store_ammoPurchase_quantities[storeIndex]; // purchase ammo,
					global.player_cash[playerID] -= cost; // and purchase cost,
					audioSource_purchaseAmmo.Play(); // and play purchase sound
				}
			}
		}

        // Buying health
        if (store_closeEnough && global.intermission && !global.store_open[playerID] &&
            control_y) 
        {
            // Only during intermission, and only when below default health: a full refill costs
            // 100 cash. The same Y press has already toggled the weapon slot above.
            if (global.player_health[playerID] < global.default_player_health)
            {
                int cost = 100;
				if (global.player_cash[playerID] >= cost)
				{
					global.player_health[playerID] = global.default_player_health;
					global.player_cash[playerID] -= cost;
					audioSource_purchaseAmmo.Play();
				}
            }
        }
		
		// Store opening/closing
		if (!global.store_open[playerID] && // If the store is closed
			store_closeEnough && // and we are close to a store
			global.intermission && // and we are in the intermission
			control_a) // The button to open the store with
		{
			// A near the store during intermission opens the ammo and weapon store at category 0,
			// slot 0.
			global.store_selected[playerID] = 0; // Ammo and Weapon
			
			global.store_open[playerID] = true; // open the store
			global.store_catagorySelected[playerID] = 0; // set the slot to 0 - weapons
			global.store_slotSelected[playerID] = 0; // set the slot to 0 - box
			global.hud_store_open(playerID, 0); // set which store we are using in the info display
			// Without this lock, the A press that opened the store would also start filling a
			// purchase in storeInteraction.
			store_aLock = true; // disable selecting of a store item for one frame to forbid buying 
								// made unlocked after release
		}
		//weapon upgrades
		if (!global.store_open[playerID] && // If the store is closed
			store_closeEnough && // and we are close to a store
			global.intermission && // and we are in the intermission
			control_x) // The button to open the store with
		{
			// X opens the upgrade store. The reload check above ran while the store was still
			// closed, so the same X press can also start a reload.
			global.store_selected[playerID] = 1; // weapon upgrades
			
			global.store_open[playerID] = true; // open
			global.store_catagorySelected[playerID] = 0; // set the slot to 0 - damage
			global.store_slotSelected[playerID] = 0; // set the slot to 0 - slot 1
			global.hud_store_open(playerID, 1); // set which store we are using in the info display
			store_xLock = true; // disable selecting of a store item for one frame to forbid buying 
								// made unlocked after release
		}
		
		// B closes whichever store is open and hides its HUD.
		if (global.store_open[playerID] && // if the store is open
			control_b) // The button to close the store with
		{
			global.store_open[playerID] = false; // Close the store
			global.hud_store_close(playerID); // Hide the store HUD
		}

		// Instant Disposal of cash
		if (control_dpad_up_pressed && 
			global.player_cash[playerID] > 0f && // If we have cash
			!global.store_open[playerID]) // and the store is NOT open
		{
			// Throws at most 10 cash per press as a pickup. For example, with 4 cash left, exactly
			// 4 is thrown.
			float throwCashAmount = 10f;
			if (global.player_cash[playerID] < throwCashAmount) {
				throwCashAmount = global.player_cash[playerID];
			}
			// The thrown pickup takes its value from the amount computed above and is flagged as
			// traded by a player.
			script_cashMoney cashThrown = Instantiate(global.cashObject, transform.position, transform.rotation).GetComponent<script_cashMoney>();
			cashThrown.value = throwCashAmount;
			cashThrown.playerTraded = true;
			global.player_cash[playerID] -= throwCashAmount;
		}

        // Dash runs after movement, so a dash's knockback is first applied on the next frame.
        dashUpdate();
	}

	#endregion
	#region Update Player Marker
	/// <summary>
	/// The marker is visible only while the right stick (or middle mouse) is held. Its emission is
	/// reset to 80 times the hero colour each frame it shows.
	/// </summary>
	void updatePlayerMarker()
	{
		playerMarkerObject.SetActive(control_rightStickIn);
		if (control_rightStickIn)
		{
			Color lightColor = global.player_hero[playerID].color;
			lightColor = lightColor * 80;
			playerMarkerMaterial = playerMarkerObject.GetComponent<Renderer>().material;
			playerMarkerMaterial.SetColor("_EmissionColor", lightColor);
		}
	}
    #endregion
    #region Update Dash
    /// <summary>
    /// The cooldown counts down only while it is positive. Once it reaches zero it waits there
    /// until the dash input arrives.
    /// </summary>
    void dashUpdate()
    {
        // Dash requires no knockback to initiate
        if (dash_cooldownTime <= 0f)
        {
            if (control_leftStickIn)
            {
                dash();
            }
        }
        else
        {
            dash_cooldownTime -= Time.deltaTime;
        }
    }
    #endregion
    void dash()
    {
        // A dash reuses the knockback system: the direction becomes the last walking input and the
        // dash strength is added to knockback. Standing still gives a zero direction, so the dash
        // moves nothing but still uses the cooldown.
        global.player_knockbackDirection[playerID] = walkingDirection;
        global.player_knockback[playerID] += dash_knockback;
        dash_cooldownTime = dash_timeBetweenDash;
    }
	#region Death
	void deathCheck() {
        // At zero or less health, the player is marked dead, blood is spawned and this GameObject
        // is destroyed. Destroy is deferred, so the rest of this Update still runs.
        if (global.player_health[playerID] <= 0f)
        {
            global.playerAlive[playerID] = false;
            Instantiate(bloodSplatter, transform.position, transform.rotation);
            Destroy(gameObject);
        }
	}
	#endregion
	#region PlayerReady
	void playerReady() 
	{
		bool activateObject = false;
		// Ready hands appear only when this player has readied and more than one player is in the
		// game.
		if (global.player_readyForWave[playerID] && global.playerCount > 1) {
			activateObject = true;
		}
		playerReadyObject.SetActive( activateObject );
	}
	#endregion
	#region StoreInteraction

	void storeInteraction() 
	{
		// Find how close the player is to a store
		float distance = Vector3.Distance( transform.position, storeReference.transform.position );
		
		// Outside the intermission, only note that the player is near the store
		if (!global.intermission && distance <= 1f) 
		{
			// Outside intermission, being near the store is only recorded, for ammo buying. The
			// open prompt and store controls are skipped.
			store_closeEnough = true;
		} else {
			// During intermission, closeness also requires the game to be unpaused. The prompt
			// shows only while the store is closed.
			if ( distance <= 1f && !global.world_gamePaused)
			{ 
				store_closeEnough = true;
				// If player is close to store -> turn on 'press to open' HUD
				if ( global.store_open[ playerID ] ) {
					global.store_openControls[ playerID ].SetActive( false );
				} else {
					global.store_openControls[ playerID ].SetActive( true );
				}
			} else 
			{ 
				store_closeEnough = false;
				// If player is NOT close to store -> turn off 'press to open' HUD
				global.store_openControls[ playerID ].SetActive( false );
			}
			
			// Store code
			// If the store is open
			if (global.store_open[ playerID ]) 
			{
				// STORE CONTROL UPDATE
				if (global.store_selected[ playerID ] == 0 && // The ammo and weapon store
					usingController) // We are using controller
				{
					// Store navigation and buying with a held button exist only on the controller
					// path.
					bool moveUpSelect = false;
					bool moveDownSelect = false;
					bool moveLeftSelect = false;
					bool moveRightSelect = false;

					//unlock
					if (!control_up && !control_dUp) { store_upT = false; }
					if (!control_down && !control_dDown) { store_downT = false; }
					if (!control_left && !control_dLeft) { store_leftT = false; }
					if (!control_right && !control_dRight) { store_rightT = false; }
					// Buy and sell locks clear only once their button is released. This makes one
					// hold equal one transaction.
					if (!control_aHeld) { store_aLock = false; }
					if (!control_xHeld) { store_xLock = false; }

					if (control_up || control_dUp)
					{
						if (!store_upT)
						{
							moveUpSelect = true;
							store_upT = true;
						}
					}
					if (control_down || control_dDown)
					{
						if (!store_downT)
						{
							moveDownSelect = true;
							store_downT = true;
						}
					}
					if (control_left || control_dLeft)
					{
						if (!store_leftT)
						{
							moveLeftSelect = true;
							store_leftT = true;
						}
					}
					if (control_right || control_dRight)
					{
						if (!store_rightT)
						{
							moveRightSelect = true;
							store_rightT = true;
						}
					}

					// Categories are clamped to 0..3. The category sound plays even when already
					// at the edge. Changing category resets the fill.
					if (moveRightSelect && store_rightT)
					{
						if (global.store_catagorySelected[playerID] < 3)
						{
							global.store_catagorySelected[ playerID ] += 1;
							global.store_inputPercent[playerID] = 0;
						}
						audioSource_changeCatagory.Play();
					}
					if (moveLeftSelect && store_leftT)
					{
						if (global.store_catagorySelected[playerID] > 0)
						{
							global.store_catagorySelected[ playerID ] -= 1;
							global.store_inputPercent[playerID] = 0;
						}
						audioSource_changeCatagory.Play();
					}

                    // Here, we set the slot selected to the limit of the catagory if it's longer than the catagory length
                    int maxSlot = global.store_catagoryLength[global.store_catagorySelected[playerID]] - 1; // define the max slot count
                    // Switching to a shorter category pulls the slot back inside it. For example,
                    // slot 4 in a category of length 3 becomes slot 2.
                    if (global.store_slotSelected[playerID] > maxSlot)
                    {
                        global.store_slotSelected[playerID] = maxSlot; // set it it we are outside the limit
                    }
                    
					// Up and down move within the category without wrapping. Each move resets the
					// fill and plays a sound.
					if ( moveUpSelect && store_upT &&
						 global.store_slotSelected[ playerID ] > 0) 
					{
						global.store_slotSelected[ playerID ] -= 1;
						global.store_inputPercent[playerID] = 0;
						audioSource_changeSlot.Play();
					} 
					if ( moveDownSelect && store_downT &&
						 global.store_slotSelected[ playerID ] < 
						global.store_catagoryLength[global.store_catagorySelected[playerID]] - 1) 
					{
						global.store_slotSelected[ playerID ] += 1; 
						global.store_inputPercent[playerID] = 0;
						audioSource_changeSlot.Play();
					} 
					// Y cancels any fill in progress.
					if (control_y) {
						global.store_inputPercent[playerID] = 0;
					}
					// Holding A fills store_inputPercent toward 1 at 0.5 per second, so a full buy
					// takes 2 seconds. Holding X drains it toward -1 at the same rate.
					float buySellSpeed = 0.5f * Time.deltaTime;
					// A takes priority over X. Reaching either end clamps the value and sets that
					// button's lock until release.
					if (control_aHeld && !store_aLock) 
					{
						global.store_inputPercent[playerID] += buySellSpeed;
						if (global.store_inputPercent[ playerID ] > 1) 
						{
							global.store_inputPercent[playerID] = 1;
							store_aLock = true;
						}
					} else if (control_xHeld && !store_xLock) 
					{
						global.store_inputPercent[playerID] -= buySellSpeed;
						if (global.store_inputPercent[playerID] < -1) 
						{
							global.store_inputPercent[playerID] = -1;
							store_xLock = true;
						}
					}else if (global.store_inputPercent[playerID] < -0.01f ||
							 global.store_inputPercent[playerID] > 0.01f ) {
						// With neither button held, the fill decays by 3 times deltaTime of itself
						// each frame. For example, 0.6 at dt 0.016 loses 0.0288. Inside ±0.01 it
						// snaps to 0.
						float value = global.store_inputPercent[playerID] * -3f * Time.deltaTime;
						global.store_inputPercent[playerID] += value;
					} else 
					{
						global.store_inputPercent[playerID] = 0f;
					}
				}

				if ( global.store_selected[playerID] == 1 && // The weapon upgrades store
					 usingController) // We are using a controller
				{
					bool moveUpSelect = false;
					bool moveDownSelect = false;
					bool moveLeftSelect = false;
					bool moveRightSelect = false;

					//unlock
					if (!control_up && !control_dUp) { store_upT = false; }
					if (!control_down && !control_dDown) { store_downT = false; }
					if (!control_left && !control_dLeft) { store_leftT = false; }
					if (!control_right && !control_dRight) { store_rightT = false; }
					if (!control_aHeld) { store_aLock = false; }
					if (!control_xHeld) { store_xLock = false; }

					if (control_up || control_dUp)
					{
						if (!store_upT)
						{
							moveUpSelect = true;
							store_upT = true;
						}
					}
					if (control_down || control_dDown)
					{
						if (!store_downT)
						{
							moveDownSelect = true;
							store_downT = true;
						}
					}
					if (control_left || control_dLeft)
					{
						if (!store_leftT)
						{
							moveLeftSelect = true;
							store_leftT = true;
						}
					}
					if (control_right || control_dRight)
					{
						if (!store_rightT)
						{
							moveRightSelect = true;
							store_rightT = true;
						}
					}

					if (moveRightSelect && store_rightT)
					{
						if (global.store_catagorySelected[playerID] < 3)
						{
							global.store_catagorySelected[ playerID ] += 1;
							global.store_inputPercent[playerID] = 0;
						}
						audioSource_changeCatagory.Play();
					}
					if (moveLeftSelect && store_leftT)
					{
						if (global.store_catagorySelected[playerID] > 0)
						{
							global.store_catagorySelected[ playerID ] -= 1;
							global.store_inputPercent[playerID] = 0;
						}
						audioSource_changeCatagory.Play();
					}

					// In the upgrade store, the slot count comes from weaponUpgrade_orderedString,
					// not from the category length.
					int maxSlot = (global.weaponUpgrade_orderedString.Length - 1);
                    // Here, we set the slot selected to the limit of the catagory if it's longer than the catagory length
                    if (global.store_slotSelected[playerID] > maxSlot)
                    {
                        global.store_slotSelected[playerID] = maxSlot; // set it it we are outside the limit
                    }

					
					if ( moveUpSelect && store_upT &&
						 global.store_slotSelected[ playerID ] > 0) 
					{
						global.store_slotSelected[ playerID ] -= 1;
						global.store_inputPercent[playerID] = 0;
						audioSource_changeSlot.Play();
					} 
					if ( moveDownSelect && store_downT &&
						 global.store_slotSelected[ playerID ] < maxSlot ) 
					{
						global.store_slotSelected[ playerID ] += 1; 
						global.store_inputPercent[playerID] = 0;
						audioSource_changeSlot.Play();
					} 

					if (control_y) {
						global.store_inputPercent[playerID] = 0;
					}

					// Upgrades fill four times faster (a full fill takes 0.5 s). There is no X
					// sell branch here.
					float buySellSpeed = 2f * Time.deltaTime;
					if (control_aHeld && !store_aLock) 
					{
						global.store_inputPercent[playerID] += buySellSpeed;
						if (global.store_inputPercent[ playerID ] > 1) 
						{
							global.store_inputPercent[playerID] = 1;
							store_aLock = true;
						}
					} else 
					{
						// Same decay toward zero as the ammo store whenever A is not filling.
						if (global.store_inputPercent[playerID] < -0.01f ||
							 global.store_inputPercent[playerID] > 0.01f ) {
							float value = global.store_inputPercent[playerID] * -3f * Time.deltaTime;
							global.store_inputPercent[playerID] += value;
						} else 
						{
							global.store_inputPercent[playerID] = 0f;
						}
					}
				}
			} // (end) SEE ABOVE THIS IF STATMENT FOR THE RESULT OF THIS CONDITIONAL

		}	// (end) SEE ABOVE THIS IF STATMENT FOR THE RESULT OF THIS CONDITIONAL
	}
	#endregion
	#region Player Movement
	void updatePlayerAimMouse() 
	{
		// Intersects the mouse ray with a horizontal plane at the player's height, so the aim
		// target is always level with the player.
		Plane plane = new Plane(Vector3.up, this.transform.position);
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);

        float rayDistance = 0f;

        // When the ray misses the plane (for example when parallel to it), the rotation is left
        // unchanged this frame.
        if (plane.Raycast(ray, out rayDistance))
        {
            Vector3 target = ray.GetPoint(rayDistance);
            Quaternion rotation = Quaternion.LookRotation(target - transform.position);
            // Only y and w are kept, which keeps the rotation about the vertical axis alone.
            rotation.x = 0;
            rotation.z = 0;
            // Aiming straight along +z gives the identity rotation, so y is 0 and the back-facing
            // sprite is chosen.
            directionLooking = rotation.y;

            // The player eases toward the target rotation by 7 times deltaTime of the gap each
            // frame instead of snapping.
            playerObject.transform.rotation = Quaternion.Slerp(playerObject.transform.rotation, rotation, 7f * Time.deltaTime);
        }
	}

	void updatePlayerAimController() {
		// set aimingDirection
		bool rightStickIdle = false;
		// The right stick sets aim. Because LookRotation below uses the negation, the final look
		// direction is (RHorizontal, 0, -RVertical).
		aimingDirection = new Vector3( -Input.GetAxisRaw("RHorizontal " + controllerID.ToString()), 
										0f, 
										Input.GetAxisRaw("RVertical " + controllerID.ToString()));
		if (aimingDirection == Vector3.zero) 
		{
			rightStickIdle = true;
		}
		if (rightStickIdle) 
		{
			// With the right stick idle, the left stick aims instead, with a final look direction
			// of (Horizontal, 0, Vertical).
			aimingDirection = new Vector3( -Input.GetAxisRaw("Horizontal " + controllerID.ToString()), 
										0f, 
										-Input.GetAxisRaw("Vertical " + controllerID.ToString()));
		}

		// With both sticks idle, the last rotation is kept.
		if (aimingDirection != Vector3.zero) 
		{
			Quaternion direction = Quaternion.LookRotation(-aimingDirection - Vector3.zero);
			direction.x = 0;
			direction.z = 0;
            directionLooking = direction.y;
			// The controller turns faster than the mouse: 20 times deltaTime per frame against 7.
			playerObject.transform.rotation = Quaternion.Slerp(playerObject.transform.rotation, direction, 20f * Time.deltaTime);
		}
	}

    void updatePlayerFacingDirection()
    {
		// Priority order: hit flash, then dancing, then normal front or back facing. The costume
		// is hidden in the first two.
		if (hitTime > 0f)
		{
			playerSpriteRenderer.material = global.player_hero[playerID].hit;
			dancing = false;
			playerCostumeSpriteRenderer.enabled = false;
		} else if (dancing) {
			playerCostumeSpriteRenderer.enabled = false;
			// Dance frames advance every danceFrameTimeMax seconds and wrap at the end of the
			// hero's danceFrames.
			if (danceFrameTime > 0)
			{
				danceFrameTime -= Time.deltaTime;
			}
			else {
				danceFrame++;
				danceFrameTime = danceFrameTimeMax;
				if (danceFrame >= global.player_hero[playerID].danceFrames.Length)
				{
					danceFrame = 0;
				}
				playerSpriteRenderer.material = global.player_hero[playerID].danceFrames[danceFrame];
			}
		} else {
			playerCostumeSpriteRenderer.enabled = true;
			// A directionLooking in [-0.6, 0.6) uses the back sprites, and anything else uses the
			// front sprites.
			if (directionLooking >= -0.6 && directionLooking < 0.6)
			{
				playerSpriteRenderer.material = global.player_hero[playerID].facingBack;
				playerCostumeSpriteRenderer.material = global.player_costume[playerID].back;
			}
			else {
				playerSpriteRenderer.material = global.player_hero[playerID].facingFront;
				playerCostumeSpriteRenderer.material = global.player_costume[playerID].front;
			}
		}
	}

	void updatePlayerMovement() 
	{
		// Tracks whether any movement happened this frame. It decides the Animator's Walking flag
		// at the end.
		bool isWalking = false;

		// Keyboard
		if (!usingController) {
			// Keyboard movement is digital. Each key translates along the player's local axis at
			// full speed.
			bool moveUp = false;
			bool moveDown = false;
			bool moveLeft = false; 
			bool moveRight = false;
			//WASD
			if (Input.GetKey(KeyCode.D)) {
				moveRight = true;
			} else {
				moveRight = false;
			}
			if (Input.GetKey(KeyCode.A)) {
				moveLeft = true;
			} else {
				moveLeft = false;
			}
			if (Input.GetKey(KeyCode.W)) {
				moveUp = true;
			} else {
				moveUp = false;
			}
			if (Input.GetKey(KeyCode.S)) {
				moveDown = true;
			} else {
				moveDown = false;
			}
			

			// Keys add up, so a diagonal moves on both axes. At a speed of 5, the diagonal covers
			// about 7.07 units per second.
			if (moveUp) {
				transform.Translate(Vector3.forward * global.player_speed[playerID] * Time.deltaTime);
				isWalking = true;
			} 
			if (moveLeft) {
				transform.Translate(Vector3.left * global.player_speed[playerID] * Time.deltaTime);
				isWalking = true;
			} 
			if (moveDown) {
				transform.Translate(Vector3.back * global.player_speed[playerID] * Time.deltaTime);
				isWalking = true;
			} 
			if (moveRight) {
				transform.Translate(Vector3.right * global.player_speed[playerID] * Time.deltaTime);
				isWalking = true;
			} 
			// The keyboard path clears dancing unless the down arrow is held.
			if (!Input.GetKey(KeyCode.DownArrow)) {
				dancing = false;
			}
			// Walking direction is a unit step per held key. For example, W and D give (1, 0, 1).
			walkingDirection = new Vector3( (moveRight ? 1f : 0f) - (moveLeft ? 1f : 0f), 0f, (moveUp ? 1f : 0f) - (moveDown ? 1f : 0f) );
			// Keyboard knockback is applied without the wall checks used on the controller path.
			transform.Translate( new Vector3( global.player_knockbackDirection[playerID].x, 0f, global.player_knockbackDirection[playerID].z ) * global.player_knockback[ playerID ] * Time.deltaTime );
		} else {
			// The controller path casts four rays from the player's centre along its local axes. A
			// Wall- or Rail-tagged hit within 0.2 units blocks motion toward it.
			float wallBuffer = 0.2f;
			Ray raycastLeft = new Ray(transform.position, transform.TransformDirection(Vector3.left));
			Ray raycastRight = new Ray(transform.position, transform.TransformDirection(Vector3.right));
			Ray raycastForward = new Ray(transform.position, transform.TransformDirection(Vector3.forward));
			Ray raycastBack = new Ray(transform.position, transform.TransformDirection(Vector3.back));
			RaycastHit playerHitLeft;
			RaycastHit playerHitRight;
			RaycastHit playerHitForward;
			RaycastHit playerHitBack;
			// These raycasts have no distance limit. The 0.2 buffer is applied afterwards to the
			// hit distance.
			bool hitLeft = Physics.Raycast(raycastLeft, out playerHitLeft);
			bool hitRight = Physics.Raycast(raycastRight, out playerHitRight);
			bool hitForward = Physics.Raycast(raycastForward, out playerHitForward);	
			bool hitBack = Physics.Raycast(raycastBack, out playerHitBack);	
			bool blockLeft = false;
			bool blockRight = false;
			bool blockForward = false;
			bool blockBack = false;
			// Walls
			if (hitLeft && playerHitLeft.distance <= wallBuffer)
			{
				if (playerHitLeft.collider.tag == "Wall" || playerHitLeft.collider.tag == "Rail")
				{
					blockLeft = true;
				}
			}
			if (hitRight && playerHitRight.distance <= wallBuffer)
			{
				if (playerHitRight.collider.tag == "Wall" || playerHitRight.collider.tag == "Rail")
				{
					blockRight = true;
				}
			}
			if (hitForward && playerHitForward.distance <= wallBuffer)
			{
				if (playerHitForward.collider.tag == "Wall" || playerHitForward.collider.tag == "Rail")
				{
					blockForward = true;
				}
			}
			if (hitBack && playerHitBack.distance <= wallBuffer)
			{
				if (playerHitBack.collider.tag == "Wall" || playerHitBack.collider.tag == "Rail")
				{
					blockBack = true;
				}
			}

			// Analog stick values scale speed. A half-tilted stick moves at half speed.
			float moveHorizontal = Input.GetAxis ( "Horizontal " + controllerID.ToString() );
			float moveVertical = Input.GetAxis ( "Vertical " + controllerID.ToString() );
			// Any stick input, even if a wall then blocks it, stops dancing.
			if (moveHorizontal != 0 || moveVertical != 0) {
				dancing = false;
			}

			// Only motion toward a blocking wall is cancelled. Moving away from it stays allowed.
			if (blockLeft && moveHorizontal < 0)
			{
				moveHorizontal = 0;
			}
			if (blockRight && moveHorizontal > 0)
			{
				moveHorizontal = 0;
			}
			if (blockForward && moveVertical > 0)
			{
				moveVertical = 0;
			}
			if (blockBack && moveVertical < 0)
			{
				moveVertical = 0;
			}
			
			// Left Stick	
			if (moveHorizontal != 0) 
			{
				transform.Translate( Vector3.right * global.player_speed[ playerID ] * moveHorizontal * Time.deltaTime );
				isWalking = true;
			}
			
			if (moveVertical != 0)
			{
				transform.Translate( Vector3.forward * global.player_speed[ playerID ] * moveVertical * Time.deltaTime );
				isWalking = true;
			}
			// Records the stick input after wall blocking, so a dash into a wall has no component
			// toward it.
			walkingDirection = new Vector3( moveHorizontal, 0f, moveVertical );

			// Knockback
			float moveKnockbackX = global.player_knockbackDirection[playerID].x;
			// Knockback is blocked per axis against the same walls as the stick input.
			float moveKnockbackZ = global.player_knockbackDirection[playerID].z;
			// get info to stop
			if (blockLeft && moveKnockbackX < 0)
			{
				moveKnockbackX = 0;
			}
			if (blockRight && moveKnockbackX > 0)
			{
				moveKnockbackX = 0;
			}
			if (blockForward && moveKnockbackZ > 0)
			{
				moveKnockbackZ = 0;
			}
			if (blockBack && moveKnockbackZ < 0)
			{
				moveKnockbackZ = 0;
			}
			// move
			if (moveKnockbackX != 0)
			{
				// Knockback moves at the knockback magnitude times each direction component,
				// scaled by deltaTime.
				transform.Translate( Vector3.right * global.player_knockback[ playerID ] * moveKnockbackX * Time.deltaTime );
			}
			if (moveKnockbackZ != 0)
			{
				transform.Translate( Vector3.forward * global.player_knockback[ playerID ] * moveKnockbackZ * Time.deltaTime );
			}
		}

		// Animations
		// Walking? walk
		// No? dont walk
		if (isWalking) 
		{
			// The Animator's Walking flag follows whether any walking translation happened this
			// frame. Knockback alone does not count.
			playerAnimator.SetBool("Walking", true);
		} else {
			playerAnimator.SetBool("Walking", false);
		}
	}
	#endregion
	#region Player Weapon Stuff
	/// <summary>
	/// Equips the weapon in the selected slot. It cancels any reload first, so a reload started for
	/// the previous weapon can't finish into this one. It also resets the shot timer, so a switch
	/// allows an immediate shot.
	/// </summary>
	void updatePlayerWeapon() 
	{
        // Cancel Reload for player
        ReloadCanceled();

		// Make a switch to currently equipped weapon
		global.player_weaponSelected[playerID] = 
			global.player_weaponInventory[playerID, global.player_weaponInventorySelected[playerID]];
		
		// check if the clip holds more than the new weapon's clip size
		if (global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] >
			 global.player_weaponSelected[playerID].clipSize)
		{ // if so, cut it down to the clip size
			// Cuts clip ammo down to the new weapon's size. For example, 30 rounds with a clip of
			// 8 become 8.
			global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] =
				global.player_weaponSelected[playerID].clipSize;
		}

		// Set Sprite visual
		playerWeapon.GetComponent<SpriteRenderer>().material = global.player_weaponSelected[playerID].spriteMat;
        // The default weapon's sprite is hidden, which matches the skips for lib_weapons[0] in
        // Update, the laser and shooting.
        if (global.player_weaponSelected[playerID] == global.lib_weapons[0]) // Default weapon is invisible
        {
            playerWeapon.GetComponent<SpriteRenderer>().enabled = false;
        }
        else {
            playerWeapon.GetComponent<SpriteRenderer>().enabled = true;
        }

		// Reset time between shots forcefuly
		global.player_timeBetweenShots[playerID] = 0f;
	}

	void updateWeaponSprite() 
	{
		// Number of animation frames available for the equipped weapon.
		int max = global.player_weaponSelected[playerID].matFrames.Length;
		
		// One-shot mode: the animation plays once from frame 0 after each shot and ends past the
		// last frame.
		if (!global.player_weaponSelected[playerID].animationStopsWhenReleased) {
			// Timing
			if (animation_shooting_time > 0) {
				animation_shooting_time -= Time.deltaTime;	
			} else {
				// When the frame time runs out, the frame advances and the time is reset to
				// animation_shooting_speedMax.
				animation_shooting_frame += 1;
				animation_shooting_time = animation_shooting_speedMax;
			}
			
			// End check
			if (animation_shooting_frame < max) {
				// Frames are drawn only while the index is in range, which avoids reading past
				// matFrames.
				playerWeaponRenderer.material = global.player_weaponSelected[playerID].matFrames[animation_shooting_frame];
			} else {
				// Ending here lets Update show frame 0 as the idle look from the next frame on.
				animation_shooting = false;
			}
		} else {
			// Looping mode: frames cycle while the trigger is held and the clip has ammo.
			// control_rTriggerHeld is only written on the controller path of ShootAttempt.
			if (control_rTriggerHeld && global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] > 0) {
				// Timing
				if (animation_shooting_time > 0) {
					animation_shooting_time -= Time.deltaTime;	
				} else {
					animation_shooting_frame += 1;
					animation_shooting_time = animation_shooting_speedMax;
				}
				
				// End check
				if (animation_shooting_frame >= max) {
					// Wraps to the first frame to keep looping while firing continues.
					animation_shooting_frame = 0;
				}// Sprite apply
				playerWeaponRenderer.material = global.player_weaponSelected[playerID].matFrames[animation_shooting_frame];
			} else {
				// On release or an empty clip, the animation resets to frame 0 at once.
				animation_shooting = false;
				animation_shooting_frame = 0;
				animation_shooting_time = 0f;
				playerWeaponRenderer.material = global.player_weaponSelected[playerID].matFrames[animation_shooting_frame];
			}
		}

	}

	// Deploy this to the shot bullet for upgrading weapons
	public void recieveWeapon(WeaponType weapon) 
	{
		// Slot a weapon into the currently selected slot
		global.player_weaponInventory[playerID, global.player_weaponInventorySelected[playerID]] = weapon;
		// Make the newly purchased weapon full ammo
		global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] = weapon.clipSize;
		// Update what weapon is equipped
		updatePlayerWeapon();
		// Clears reload state after the new weapon's clip has been filled to capacity.
		ReloadCanceled();
	}
	#endregion
	#region Player Weapon Functions
	/// <summary>
	/// Runs the per-frame timers before input is read. Shot, hit and reload timers count down by
	/// deltaTime and are floored at zero.
	/// </summary>
	void countdowns() 
	{
		// Shot between shot timer
		if (global.player_timeBetweenShots[playerID] > 0f) 
		{
			global.player_timeBetweenShots[playerID] -= Time.deltaTime;
		} else {
			global.player_timeBetweenShots[playerID] = 0f;
		}
		// Hit from bullet timer
		if (hitTime > 0) 
		{
			hitTime -= Time.deltaTime;
		} else {
			hitTime = 0;
		}
		
		// Reload timer
		if (global.player_reloadTime[playerID] > 0f) 
		{
			global.player_reloadTime[playerID] -= Time.deltaTime;
			// Keeps reloading true for as long as the timer runs.
			reloading = true;
		} else {
			global.player_reloadTime[playerID] = 0f;
			// The reload completes once, on the first frame the timer is at zero while reloading
			// is still set. ReloadCanceled clears both, so a cancelled reload never reaches
			// Reload.
			if (reloading)
			{
				Reload();
			}
		}
	}

	/// <summary>
	/// Starts a reload that will leave amountToPutInClip rounds in the clip, and shortens the timer
	/// by reload-speed upgrades.
	/// </summary>
	void ReloadTriggered(int amountToPutInClip) // This function call initiates the reload call with amount reload
	{
		reloading = true;
		reload_bulletCount = amountToPutInClip;
        WeaponType weaponSelected = global.player_weaponSelected[playerID];
        // Now timer
        float reloadSpeedUpgradeAmount = global.player_weaponUpgrades_reloadSpeed[playerID, global.player_weaponInventorySelected[playerID]];
        // Time saved = base time × upgrades × percent per upgrade. For example: base 2 s, 2
        // upgrades at 0.1 saves 0.4 s, leaving 1.6 s.
        float adjustmentTime = weaponSelected.reloadTime * (reloadSpeedUpgradeAmount * global.weaponUpgradePercent_reloadSpeed);          
        // If upgrades × percent reaches 1 or more, the timer is zero or negative. countdowns then
        // finishes the reload on the next frame.
        global.player_reloadTime[playerID] = weaponSelected.reloadTime - adjustmentTime;
        // The reload sound is muted while the launch sequence plays.
        if (!global.launchSequence_playing)
		{
			audioSource_reload.Play();
		}		
	}

    /// <summary>
    /// Clearing the timer and the flag together stops countdowns from calling Reload for this
    /// reload.
    /// </summary>
    void ReloadCanceled() // Cancel call to reload, and reset all the variables associated
    {
        reloading = false;
        reload_bulletCount = 0;
        global.player_reloadTime[playerID] = 0; // No, timer
    }
	
	/// <summary>
	/// Completes a reload by moving ammo between the pool and the clip for the equipped weapon.
	/// </summary>
	void Reload() 
	{
		// Pooled weapons return the clip to the pool, then take reload_bulletCount out. For
		// example: clip size 8, 3 in the clip and 20 in the pool becomes a pool of 23, then 15,
		// with a clip of 8.
		WeaponType weapon = global.player_weaponSelected[playerID];
		// check if weapon is from pool
		if (weapon.catagory != 0) { // it is from the pool
			// set the amount of ammo in the pool to what was in the clip
			global.player_ammo[playerID, weapon.catagory - 1] +=
				global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]];
			// subract the amount to put in the new clip from the pool
			global.player_ammo[playerID, weapon.catagory - 1] -=
				reload_bulletCount;
			// set the new clip ammo to that amount left
			global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] = 
				reload_bulletCount;
			reloading = false;
			reload_bulletCount = 0;
		} else {
			// set the new clip ammo to the maximum
			global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] = 
				weapon.clipSize;
			// Category 0 weapons refill straight to clip size without touching any pool.
			reloading = false;
		}
	}
	
	/// <summary>
	/// Decides whether to fire this frame. It also plays empty and dry-fire sounds and can start an
	/// automatic reload.
	/// </summary>
	void ShootAttempt() 
	{
		// pass means the rate-of-fire check passed, check that the right input is present, and
		// ammoValidation that the clip has rounds.
		bool pass = false;
		bool check = false;
		bool ammoValidation = false;
		bool rapidFire = global.player_weaponSelected[playerID].automatic;
		
		bool controlMouseDown = false;
		bool controlOther = false;

		int catagory = global.player_weaponSelected[playerID].catagory;
			// controlMouseDown is a new press this frame, and controlOther means the fire button
			// is held.
			if (!usingController) {
				controlMouseDown = Input.GetMouseButtonDown( 0 );
				controlOther = Input.GetMouseButton( 0 );
				
			} else {
				// rTrigger
				if (Input.GetAxisRaw("Right Trigger " + controllerID.ToString()) > 0.5f) {
					// The trigger latch makes a held trigger produce only one press edge until the
					// trigger drops back to 0.5 or below.
					if (!control_rTriggerPulled) {
						controlMouseDown = true;
						control_rTriggerPulled = true;
					}
					controlOther = true;
					control_rTriggerHeld = true;
				} else {
					control_rTriggerPulled = false;
					control_rTriggerHeld = false;
				}
            }
            // ReloadTriggered lock
            if (controlMouseDown && global.player_weaponSelected[playerID].catagory != 0 && // if this is not the default pistol
                global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] <= 0 && // and we have no ammo in our clip
                global.player_ammo[playerID, global.player_weaponSelected[playerID].catagory - 1] <= 0) // and we have none in our pool
            {
                 // then play this tick sound
                audioSource_outOfAmmo.Play();
            }
			// Automatic weapons fire while held, and others fire only on a new press.
			if (rapidFire) {
				
				check = controlOther;
			} else  {
					
				// For non-automatic weapons pass is already true here, so timeBetweenShots limits
				// only automatic fire. Semi-automatic fire is limited by how fast the trigger is
				// pressed.
				pass = true;
				check = controlMouseDown;
			}
			// Pressing fire during a reload plays the dry-fire click.
			if (controlMouseDown && reloading) {
                
				audioSource_dryShot.Play();
			}

		// Any positive clip count allows a shot, whatever the weapon's ammoCostPerShot.
		if ( global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] > 0 ) 
		{
			ammoValidation = true;
		}
		if ( global.player_timeBetweenShots[playerID] <= 0 ) {
			pass = true;
		}
		// if user attempted to shoot without ammo and we aren't reloading, reload
		if ( controlOther &&
			global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] <= 0 && 
			!reloading ) 
		{
			// Holding fire on an empty clip starts a reload with the same amount rule as the
			// manual X reload in updatePlayerInput.
			if ( global.player_weaponSelected[ playerID ].catagory == 0 ||
				global.player_ammo[playerID, global.player_weaponSelected[playerID].catagory-1] > 0 ) {
				int reloadAmount =
					global.player_weaponSelected[playerID].clipSize;
				// we need to adjust this amount to not over reload if we are using dedicated ammo
				if (global.player_weaponSelected[playerID].catagory != 0 && // <- Is this a dedicated ammo?
					global.player_ammo[playerID, global.player_weaponSelected[playerID].catagory-1] + global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] < 
					global.player_weaponSelected[playerID].clipSize) 
				{ // if we don't have enough to fill the clip, don't try.
					reloadAmount = 
						global.player_ammo[playerID, global.player_weaponSelected[playerID].catagory-1] + global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]];
				}
				
				// ReloadTriggered sets reloading, so the shot check below fails on this same
				// frame.
				ReloadTriggered(reloadAmount);
			}
		}
		if (pass && check && ammoValidation && !reloading) 
		{
			Shoot();
		}
	}
	
	/// <summary>
	/// Fires one shot. It spends ammo, spawns bulletsPerShot bullets with spread and upgrades
	/// applied, sets the shot timer, adds recoil knockback and plays a sound.
	/// </summary>
	void Shoot() 
	{
		// One-shot animations restart from frame 0 on each shot. Looping ones keep their current
		// frame.
		if (!global.player_weaponSelected[ playerID ].animationStopsWhenReleased) {
			animation_shooting_frame = 0;
			animation_shooting_time = animation_shooting_speedMax;
		}
		animation_shooting = true;

		// Calculate ammo consumption for the current weapon
		global.player_ammoInClip[playerID, global.player_weaponInventorySelected[playerID]] -= 
			global.player_weaponSelected[playerID].ammoCostPerShot;

		WeaponType weaponInUse = global.player_weaponSelected[playerID];
		// Get bullet object
		GameObject bullet = weaponInUse.bulletType.bulletObject;

		// Spawn Bullets
		for (int i = weaponInUse.bulletsPerShot; i > 0; i--) 
		{
			// Each bullet gets its own random yaw within ±accuracyOffset degrees around the spawn
			// point's rotation.
			float randomValue = Random.Range(-weaponInUse.accuracyOffset, weaponInUse.accuracyOffset);
			
			Quaternion rotationQuaternion = bulletSpawnPoint.transform.rotation * Quaternion.Euler(new Vector3(0f, randomValue, 0f));
			
			GameObject shootBullet = Instantiate( bullet, bulletSpawnPoint.transform.position, 
				rotationQuaternion); 
			
			// Variety
			float minimum = 0.7f;
			float maximum = 1.4f;
			float randomSizeAdjustment = Random.Range(minimum, maximum);
			// Lifetime is scaled by a random factor between 0.7 and 1.4, so bullet range varies
			// from shot to shot.
			float varietyTimeAlive = weaponInUse.bulletTimeAlive * randomSizeAdjustment;
			
			// Modifcation
			float modifiedDamage = weaponInUse.damage;
			// The bullet speed upgrade count for the equipped slot, used below as a fraction of
			// base speed.
			float modifiedBulletSpeed = global.player_weaponUpgrades_bulletSpeed[playerID,global.player_weaponInventorySelected[playerID]];
            float damageUpgrade = global.player_weaponUpgrades_damage[playerID, global.player_weaponInventorySelected[playerID]];
            int modifiedRicochet = global.player_weaponUpgrades_ricochet[playerID, global.player_weaponInventorySelected[playerID]];
			// Damage upgrades scale linearly. For example: base 10 with 3 upgrades at 0.1 gives 10
			// × 1.3 = 13.
			modifiedDamage *= 1f + (damageUpgrade * global.weaponUpgradePercent_damage); // Add damage upgradess

			// Extra speed = base speed × percent × upgrades, which is added to the base below. For
			// example: base 20 with 2 upgrades at 0.1 gives 20 + 4 = 24.
			float modifiedBulletSpeedFloat = weaponInUse.bulletSpeed * (global.weaponUpgradePercent_bulletSpeed * modifiedBulletSpeed);


			// convert shooting speed into dps in real time
			if (weaponInUse.damageInDPS) 
			{	
				// For DPS weapons, damage is spread over the fire rate. For example: 13 at 0.1 s
				// between shots is 10 shots per second, so 1.3 per bullet.
				float shotsPerSecond = (1 / weaponInUse.timeBetweenShots);
				modifiedDamage = modifiedDamage / shotsPerSecond;
			}

			// A per-category multiplier from Globals is applied last. Categories above 3 get none.
			if (weaponInUse.catagory == 0)
			{
				modifiedDamage = modifiedDamage * global.quickMod_pistolDamage;
			} else if (weaponInUse.catagory == 1)
			{
				modifiedDamage = modifiedDamage * global.quickMod_shotgunDamage;
			} else if (weaponInUse.catagory == 2)
			{
				modifiedDamage = modifiedDamage * global.quickMod_machineGunDamage;
			} else if (weaponInUse.catagory == 3)
			{
				modifiedDamage = modifiedDamage * global.quickMod_hitechDamage;
			}

			// Mods
			script_bullet shootBullet_script = shootBullet.GetComponent<script_bullet>();
			shootBullet_script.damage = modifiedDamage;
			shootBullet_script.timeAlive =  varietyTimeAlive;
			// Passes the base speed plus the upgrade bonus computed above.
			shootBullet_script.bulletSpeed = weaponInUse.bulletSpeed + modifiedBulletSpeedFloat;
			shootBullet_script.knockbackAmount = weaponInUse.bulletKnockback;
			// Knockback direction is the spawn point's forward, without the random spread applied
			// to the bullet.
			shootBullet_script.knockbackDirection = bulletSpawnPoint.transform.forward;
			shootBullet_script.weaponType = weaponInUse;
			shootBullet_script.bulletType = weaponInUse.bulletType;
			// The shooter's position and ID are handed to the bullet for its own use.
			shootBullet_script.positionOfPlayerWhoShotMe = base.gameObject.transform.position;
			shootBullet_script.idOfPlayerWhoShotMe = this.playerID;
			shootBullet_script.weaponUpgrades_ricochet = modifiedRicochet;
		}

        // Adding time for the time between shots upgrade
        // Gather upgrade
        float upgradeAmount = global.player_weaponUpgrades_timeBetweenShots[playerID, global.player_weaponInventorySelected[playerID]];
        // The shot cooldown is shortened by the same formula used for reload time.
        float adjustmentTime = weaponInUse.timeBetweenShots * (global.weaponUpgradePercent_timeBetweenShots * upgradeAmount);
        global.player_timeBetweenShots[playerID] = weaponInUse.timeBetweenShots - adjustmentTime;
		// Recoil is added after the bullets spawn, then the shot sound plays.
		addKnockback(weaponInUse.knockbackAmount);
		PlayShootSound();
	}

	/// <summary>
	/// Adds recoil. The direction is read from the right stick as (-RHorizontal, 0, RVertical), the
	/// opposite of the look direction used for right-stick aiming.
	/// </summary>
	void addKnockback(float amount) 
	{
		Vector3 moveForceAdjust = new Vector3( -Input.GetAxisRaw("RHorizontal " + controllerID.ToString()), 
									0f, 
									Input.GetAxisRaw("RVertical " + controllerID.ToString()));
		// The magnitude adds to any existing knockback, while the direction is replaced.
		global.player_knockback[playerID] += amount;
		global.player_knockbackDirection[playerID] = moveForceAdjust;
	}

	/// <summary>
	/// Knockback decays exponentially each frame. For example: 10 with a decay of 5 at dt 0.02
	/// loses 1, leaving 9.
	/// </summary>
	void decayKnockback() 
	{
		global.player_knockback[playerID] -= (global.player_knockback[playerID] * 
											  global.world_knockbackDecay * 
											  Time.deltaTime);
		// Below 0.075, knockback snaps to zero and the direction is cleared, ending the slide.
		if (global.player_knockback[playerID] <= 0.075f) 
		{
			global.player_knockback[playerID] = 0f;
			global.player_knockbackDirection[playerID] = Vector3.zero;
		}
	}

	/// <summary>
	/// The reload icon shows while reloading. Its frame follows the share of reload time left.
	/// </summary>
	void updateVisualSprites() 
	{
        // Draw reload sprite for player 
        playerReloadingSprite.enabled = reloading;
        // The default weapon never updates the reload frame, though the icon's visibility still
        // follows reloading.
        if (global.player_weaponSelected[playerID] != global.lib_weapons[0])
        {
            // get the length of reload animation 
            int animationIndexLength = global.animationLib_reloading.Length - 1;
            // calculate which to display
            int animationLookUp = 
				Mathf.FloorToInt(global.player_reloadTime[playerID] / global.player_weaponSelected[playerID].reloadTime * animationIndexLength);
            // The frame is floor(remaining / reloadTime × (frames - 1)). For example: 9 frames, 2
            // s reload and 1.5 s left gives floor(0.75 × 8) = 6. Values out of range, such as a
            // negative ratio, are skipped.
            if (animationLookUp >= 0 && animationLookUp <= animationIndexLength) // don't draw if outside the animation's range (no error)
            {
                playerReloadingSprite.sprite = global.animationLib_reloading[animationLookUp];
			}
        }
        
    }

    /// <summary>
    /// Plays the weapon's shot sound on the first idle channel, with a random pitch from 0.8 to
    /// 1.2.
    /// </summary>
    void PlayShootSound() 
	{
		for(int i = 0; i < audioSource_shoot.Length; i++) {
			if (audioSource_shoot[i].isPlaying == false) {
				audioSource_shoot[i].clip = global.player_weaponSelected[playerID].sound_shoot;
				audioSource_shoot[i].pitch = Random.Range(0.8f, 1.2f);
				audioSource_shoot[i].Play();
				return;
			}
		}
		
		// When all channels are busy, the channel after the last one taken over is reused,
		// wrapping at 4. The first takeover uses channel 1 because the counter starts at 0.
		int oldest_channel_index = audio_lastForcedChannel + 1;
		if (oldest_channel_index >= audioSource_shoot.Length)
		{
			oldest_channel_index = 0;
		}
		// A channel that is taken over keeps whatever pitch it last had.
		audioSource_shoot[oldest_channel_index].clip = global.player_weaponSelected[playerID].sound_shoot;
		audioSource_shoot[oldest_channel_index].Play();
		audio_lastForcedChannel = oldest_channel_index;
	}
	#endregion
	#region Bomb Functions
	/// <summary>
	/// Lets A pick up or drop the bomb, reading the controller's A button directly whether or not a
	/// controller is in use.
	/// </summary>
	void bombInteraction()
	{
		float distance = Vector3.Distance(global.bombLocation, transform.position);
		bool control_bomb = Input.GetButtonDown("A " + controllerID.ToString());

		// Within 1 unit and not holding the bomb, A picks it up. If another player holds it, it is
		// dropped first and then picked up.
		if (distance <= 1f & control_bomb & !global.player_holdingBomb[playerID])
		{
			
			if (!global.bombHeld)
			{
				global.playerPickedUpBomb(playerID);
			}
			else 
			{
				global.playerDroppedBomb();
				global.playerPickedUpBomb(playerID);
			}
			
		}
		else 
		if (global.player_holdingBomb[playerID] & control_bomb)
		{
			// A held player's A press drops the bomb wherever they are.
			global.playerDroppedBomb();
		}
		
	}
	#endregion
	#region Skip Intermission
	void skipIntermission()
	{
		// With controllerID 0, the scene change to character select is requested on every
		// intermission frame, without input.
		if (controllerID == 0)
		{
			Debug.Log("The controller id is 0 so let's go to the character select.");
			global.sceneManage_goToCharacterSelect();
		} else {
			// Back toggles this player's ready flag, which playerReady uses for the ready hands.
			if (Input.GetButtonDown( "Back " + controllerID.ToString())) 
			{
				global.player_readyForWave[playerID] = !global.player_readyForWave[playerID];
			}
		}
	}
	#endregion

    private void OnTriggerEnter(Collider other)
    {
        // Touching a Weapon-tagged trigger records the flag, the weapon and the object in Globals
        // for this player.
        if (other.tag == "Weapon")
        {
            global.player_touchingWeapon[playerID] = true;
            global.player_touchingWeaponID[playerID] = other.GetComponent<script_weaponObject>().weapon;
            global.player_touchingWeaponInstanceID[playerID] = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Weapon")
        {
            // Leaving clears only the touching flag. The last weapon and object references stay
            // set.
            global.player_touchingWeapon[playerID] = false;
        }
    }
}
