/*
 * Drives one player in a minigame: Awake wires up the sound channels and removes the player when
 * the score manager marks its slot inactive, and Update then runs timers, input, aiming, movement,
 * reloading, shooting and sprite updates in a fixed order each frame. Input comes from either
 * mouse and keyboard or a numbered controller, chosen by usingController. Shooting spawns bullets
 * that carry a script_minigame_bullet with damage and the shooter's id. Recoil and dashing share
 * the knockback and knockbackDirection state, which decayKnockback eases back to zero. Reloading
 * is timed: countdowns runs reloadTime down, and Reload moves rounds between ammo and ammoInClip
 * when it reaches zero.
 */
using UnityEngine;

public class script_playerController_minigame : MonoBehaviour
{
    /// <summary>
    /// Four shoot channels let overlapping shots sound at once; PlayShootSound picks among them,
    /// and Awake fills them from the first four AudioSources on this object.
    /// </summary>
    AudioSource[] audioSource_shoot = new AudioSource[4];
    
    
    [Header("Info")]
    public RoundGlobalType matchInfo;

    [Header("Special Switches")]
    public int playerID;
    public GameObject[] objectsToDestroyWith;
    public HeroType heroSelected;
    
    /// <summary>
    /// Read by deathCheck, which removes the player at zero or below, but only while switch_canDie
    /// is set.
    /// </summary>
    public float health;
    public float walkSpeed;
    public bool usingController;
    /// <summary>
    /// Suffix appended to every controller axis and button name, as in "Horizontal 1"; Awake
    /// overwrites it with playerID + 1.
    /// </summary>
    public int controllerID;

    [SerializeField]
    private bool switch_canDie;
    [SerializeField]
    public bool switch_friendlyFire;
    [SerializeField]
    private bool switch_faceForward;
    [SerializeField]
    private bool switch_lockX;
    [SerializeField]
    private bool switch_lockZ;
    [SerializeField]
    private bool switch_canJump;
    [SerializeField]
    private bool switch_canAim;
    [SerializeField]
    private bool switch_canDash;
    [SerializeField]
    private bool switch_canHighlight;
    [SerializeField]
    private bool switch_weaponsActive;
    [SerializeField]
    private WeaponType switch_weaponSelected;
    /// <summary>
    /// Reserve rounds outside the clip; Reload draws from it, and the out-of-ammo sound plays when
    /// both it and ammoInClip are empty.
    /// </summary>
    [SerializeField]
    public int ammo;
    
    /// <summary>
    /// When set, category 0 weapons reload to a full clip without touching ammo.
    /// </summary>
    [SerializeField]
    private bool doPistolsHaveInfiniteAmmo;
    /// <summary>
    /// Weapon asset meaning no weapon; comparing switch_weaponSelected with it gates shooting, the
    /// laser sight and the weapon sprites.
    /// </summary>
    [SerializeField]
    private WeaponType reference_weaponEmpty;
    [SerializeField]
    private Sprite[] animationLib_reloading;
    
    
    [HideInInspector]
    public float access_speedBoost;
    [HideInInspector]
    public bool minigameControl_a;
    [HideInInspector]
    public bool minigameControl_b;
    [HideInInspector]
    public bool minigameControl_x;
    [HideInInspector]
    public bool minigameControl_y;

    /// <summary>
    /// Speed of the push along knockbackDirection in units per second. Recoil from addKnockback and
    /// dash both add to it, and decayKnockback shrinks it every frame.
    /// </summary>
    [HideInInspector]
    public float knockback;
    [HideInInspector]
    public Vector3 knockbackDirection;

    [HideInInspector]
    public bool alive;
    /// <summary>
    /// Seconds left before an automatic weapon may fire again; Shoot sets it from the weapon and
    /// countdowns runs it down.
    /// </summary>
    private float timeBetweenShots;
    /// <summary>
    /// Seconds left in the current reload; countdowns runs it down and calls Reload when it reaches
    /// zero.
    /// </summary>
    private float reloadTime;
    [HideInInspector]
    public int ammoInClip;
    /// <summary>
    /// Seconds each frame of the firing animation stays on screen.
    /// </summary>
    private float animation_shooting_speedMax = .03f;
    private int animation_reloadingFrame;
    
    public GameObject playerObject;
    public GameObject playerWeapon;
    public GameObject playerSprite;
    public Animator playerAnimator;
    public SpriteRenderer playerReloadingSprite;
    public SpriteRenderer playerWeaponRenderer;
    public GameObject playerReadyObject;
    public GameObject playerMarkerObject;
    private Material playerMarkerMaterial;

    private AudioSource audioSource_reload;
    private AudioSource audioSource_dryShot;
    private AudioSource audioSource_outOfAmmo;
    private AudioSource audioSource_purchaseAmmo;
    private AudioSource audioSource_switchWeapon;
    /// <summary>
    /// Index of the last shoot channel that was cut off and reused, so that forced plays rotate
    /// through the channels.
    /// </summary>
    private int audio_lastForcedChannel;
    /// <summary>
    /// Y component of the yaw rotation toward the aim, between -1 and 1;
    /// updatePlayerFacingDirection uses it to choose the back or front sprite.
    /// </summary>
    public float directionLooking;
    
    /// <summary>
    /// Whether the right trigger was past 0.5 last frame, so a held trigger counts as a press only
    /// once.
    /// </summary>
    private bool control_rTriggerPulled;
    private bool control_rightStickIn;
    private bool control_leftStickIn;
    
    /// <summary>
    /// Both aim methods set this to point opposite to where the player aims, so addKnockback pushes
    /// the shooter backwards.
    /// </summary>
    private Vector3 aimingDirection;
    /// <summary>
    /// Last filtered controller stick input, used by dash as its direction; keyboard movement never
    /// sets it.
    /// </summary>
    private Vector3 walkingDirection;
    
    private bool reloading;
    /// <summary>
    /// Rounds the pending reload will leave in the clip, fixed when the reload starts.
    /// </summary>
    private int reload_bulletCount;
    
    private bool animation_shooting;
    private int animation_shooting_frame;
    private float animation_shooting_time;
    
    public GameObject bulletSpawnPoint;
    public float waitTime;
    public float hitTime;
    public GameObject bloodSplatter;
    
    
    [SerializeField]
    private GameObject laserSightObject;

    [Header("Dashing")]
    public float dash_knockback;
    public float dash_timeBetweenDash;
    /// <summary>
    /// Seconds until the next dash is allowed. It starts at dash_timeBetweenDash, so a dash is not
    /// available at spawn.
    /// </summary>
    private float dash_cooldownTime;
    private bool dancing;

    /// <summary>
    /// Expects at least seven AudioSources on this object, in this order: four shoot channels, then
    /// reload, dry shot and out of ammo. The score manager's arrays are indexed by playerID + 1,
    /// the same value given to controllerID. Destroy only takes effect at the end of the frame, so
    /// the rest of Awake still runs for a removed player.
    /// </summary>
    private void Awake()
    {
        //configure sounds
        audioSource_shoot[0] = GetComponents<AudioSource>()[0];
        audioSource_shoot[1] = GetComponents<AudioSource>()[1];
        audioSource_shoot[2] = GetComponents<AudioSource>()[2];
        audioSource_shoot[3] = GetComponents<AudioSource>()[3];
        audioSource_reload = GetComponents<AudioSource>()[4];
        audioSource_dryShot = GetComponents<AudioSource>()[5];
        audioSource_outOfAmmo = GetComponents<AudioSource>()[6];
        
        // Ready and marker objects start hidden; updatePlayerMarker shows the marker while the
        // right stick is pressed in.
        playerReadyObject.SetActive(false);
        playerMarkerObject.SetActive(false);
        
        script_minigame_scoremanager manager = GameObject.Find("Score Manager").GetComponent<script_minigame_scoremanager>();
        //Is this player active? If not, destroy all relevent objects.
        if (!manager.playerActive[playerID+1])
        {
            for (int i = 0; i < objectsToDestroyWith.Length; i++)
            {
                Destroy(objectsToDestroyWith[i]);
            }
            
            Destroy(this.gameObject);
        }
        
        controllerID = playerID + 1;
        heroSelected = manager.playerHeroes[playerID + 1];
        dash_cooldownTime = dash_timeBetweenDash;
    }

    /// <summary>
    /// Runs after Awake and readies the sprite and clip for the weapon set in the Inspector.
    /// </summary>
    private void Start()
    {
        updatePlayerWeapon();
    }

    /// <summary>
    /// Order matters: countdowns runs first, so a reload that ends this frame fills the clip before
    /// updatePlayerInput checks for a shot. Movement uses knockback before decayKnockback shrinks
    /// it.
    /// </summary>
    private void Update()
    {
        countdowns();

        updatePlayerInput();
        updatePlayerMarker();
        
        decayKnockback();
        updateVisualSprites();

        if (switch_canDie)
        {
            deathCheck();
        }

        updatePlayerFacingDirection();

        // While the firing animation runs it steps through matFrames; otherwise the weapon rests
        // on its first frame.
        if(switch_weaponSelected != reference_weaponEmpty)
        {
            if (animation_shooting)
            {
                updateWeaponSprite();
            }
            else
            {
                playerWeaponRenderer.material = switch_weaponSelected.matFrames[0];
            }
        }
    }

    /// <summary>
    /// Reads one frame of input in this order: aim, laser sight, movement, firing, reload and dash.
    /// It uses either mouse and keyboard or the controller named by controllerID.
    /// </summary>
    private void updatePlayerInput()
    {
        
        if(!usingController) { 
            updatePlayerAimMouse();
        }else {
            updatePlayerAimController();
        }

        //"if weapon, if weapon active, then if enabled = true"
        if (switch_weaponsActive && switch_weaponSelected != reference_weaponEmpty)
        {
            //Player Laser
            if (!usingController && Input.GetMouseButton(1))
            {
                laserSightObject.SetActive(true);
            }else if(!usingController)
            {
                laserSightObject.SetActive(false);
            }

            // For controller players, a left trigger past halfway shows the laser sight, as the
            // right mouse button does for mouse players.
            if(usingController && Input.GetAxisRaw("Left Trigger " + controllerID.ToString()) > 0.5)
            {
                laserSightObject.SetActive(true);
            }else if(usingController)
            {
                laserSightObject.SetActive(false);
            }
        }
        else
        {
            // Hidden whenever weapons are off or no weapon is held, whatever the input.
            laserSightObject.SetActive(false);
        }

        updatePlayerMovement();

        if (switch_weaponSelected != reference_weaponEmpty && switch_weaponsActive)
        {
            ShootAttempt();
        }

        bool buttonReload = false;
        if (!usingController) {
            buttonReload = Input.GetKeyDown(KeyCode.R);
        }else {
            // On a controller, one X press both reloads and sets minigameControl_x.
            buttonReload = Input.GetButtonDown("X " + controllerID.ToString());

            //special
            minigameControl_a = Input.GetButtonDown("A " + controllerID.ToString());
            minigameControl_b = Input.GetButtonDown("B " + controllerID.ToString());
            minigameControl_x = Input.GetButtonDown("X " + controllerID.ToString());
            minigameControl_y = Input.GetButtonDown("Y " + controllerID.ToString());
            
            // These are held states, not presses: the marker stays lit while the right stick is
            // held in, and a held left stick dashes as soon as the cooldown ends.
            control_rightStickIn = Input.GetButton("Right Stick " + controllerID.ToString());
            control_leftStickIn = Input.GetButton("Left Stick " + controllerID.ToString());
        }

        //begin reload if applicable
        if (switch_weaponsActive && buttonReload)
        {
            //check for outsufficient ammoInClip
            if(!reloading && ammoInClip < switch_weaponSelected.clipSize)
            {
                // Manual reload needs a clip that is not full, plus either infinite pistol ammo or
                // reserve rounds. The target is clipSize, or every round available when reserve
                // plus clip falls short. Example: clipSize 10, ammoInClip 3 and ammo 5 give max 8,
                // and Reload later leaves ammo 0 and ammoInClip 8.
                if((switch_weaponSelected.catagory == 0 && doPistolsHaveInfiniteAmmo) || ammo > 0)
                {
                    int max = switch_weaponSelected.clipSize;
                    //pistol fix
                    if(switch_weaponSelected.catagory == 0 && doPistolsHaveInfiniteAmmo)
                    {
                        //don't even bother calculating stuff.
                    }else
                    {
                        //Make sure there's enough ammo
                        if(ammo + ammoInClip < switch_weaponSelected.clipSize)
                        {
                            //This line states how much ammo we are putting back in the chamber.
                            max = ammo + ammoInClip;
                        }
                    }
                    
                    ReloadTriggered(max);
                }
            }
        }

        //Unique Running
        if(switch_canDash)
        {
            dashUpdate();
        }
    }

    /// <summary>
    /// Renderer.material gives the marker its own material instance, so the emission tint (hero
    /// color times 7) affects only this player's marker.
    /// </summary>
    private void updatePlayerMarker()
    {
        if (switch_canHighlight)
        {
            playerMarkerObject.SetActive(control_rightStickIn);

            if (control_rightStickIn)
            {
                Color emission = heroSelected.color;
                emission *= 7f;
                playerMarkerMaterial = playerMarkerObject.GetComponent<Renderer>().material;
                playerMarkerMaterial.SetColor("_EmissionColor", emission);
            }
        }
    }

    /// <summary>
    /// The cooldown counts down only while it is positive; once it reaches zero, the dash waits
    /// until the left stick is pressed in.
    /// </summary>
    private void dashUpdate()
    {
        if(dash_cooldownTime <= 0)
        {
            if (control_leftStickIn)
                dash();
        }
        else
        {
            dash_cooldownTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Reuses the knockback push. The direction becomes the last stick input, and dash_knockback is
    /// added on top of any recoil still decaying. A zero walkingDirection leaves the push with no
    /// direction.
    /// </summary>
    private void dash()
    {
        knockbackDirection = walkingDirection;
        knockback += dash_knockback;
        dash_cooldownTime = dash_timeBetweenDash;
    }

    /// <summary>
    /// Clears alive, leaves a blood splatter at the player's position and removes the player's
    /// object.
    /// </summary>
    private void deathCheck()
    {
        if (health <= 0)
        {
            alive = false;
            Instantiate(bloodSplatter, transform.position, transform.rotation);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Casts the mouse ray onto a horizontal plane through the player; if the ray misses the plane,
    /// aim and rotation stay as they were.
    /// </summary>
    private void updatePlayerAimMouse()
    {
        Camera cam = GameObject.Find("Camera").GetComponent<Camera>();
        Plane playerPlane = new Plane(Vector3.up, transform.position);

        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        float hitDistance = 0.0f;

        if (playerPlane.Raycast(ray, out hitDistance))
        {
            Vector3 targetPoint = ray.GetPoint(hitDistance);
            aimingDirection = (transform.position - targetPoint).normalized;
            // The target lies on the player's plane, so the rotation is pure yaw, and clearing x
            // and z keeps it that way. Slerp at 7 times deltaTime turns the body toward it
            // gradually.
            Quaternion targetQ = Quaternion.LookRotation(targetPoint - transform.position);
            targetQ.x = 0;
            targetQ.z = 0;

            directionLooking = targetQ.y;

            playerObject.transform.rotation = Quaternion.Slerp(playerObject.transform.rotation, targetQ, 7.0f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Uses the right stick, and falls back to the left stick only when the right stick reads
    /// exactly zero. With both sticks at rest nothing changes, so the player keeps its last facing.
    /// </summary>
    private void updatePlayerAimController()
    {
        bool rightStickIdle = false;
        
        // The sign flips on these axes set how the stick maps to world directions; LookRotation
        // below faces along -aimingDirection.
        aimingDirection = new Vector3(-Input.GetAxisRaw("RHorizontal " + controllerID.ToString())
            , 0, Input.GetAxisRaw("RVertical " + controllerID.ToString()));
        if(aimingDirection == Vector3.zero)
        {
            rightStickIdle = true;
        }

        if (rightStickIdle)
        {
            aimingDirection = new Vector3(-Input.GetAxisRaw("Horizontal " + controllerID.ToString())
                , 0, -Input.GetAxisRaw("Vertical " + controllerID.ToString()));
        }

        if (aimingDirection != Vector3.zero)
        {
            Quaternion targetQ = Quaternion.LookRotation(-aimingDirection - Vector3.zero);
            targetQ.x = 0;
            targetQ.z = 0;
            
            directionLooking = targetQ.y;
            
            playerObject.transform.rotation = Quaternion.Slerp(playerObject.transform.rotation, targetQ, 7.0f * Time.deltaTime);        
        }    
    }

    /// <summary>
    /// Chooses the sprite material: hit while hitTime is positive, back when directionLooking is
    /// within 0.6 of zero, otherwise front; switch_faceForward overrides all of these. Example:
    /// aiming along +Z gives y 0 and the back sprite, while aiming along -Z gives y of magnitude 1
    /// and the front sprite.
    /// </summary>
    private void updatePlayerFacingDirection()
    {
        //hurt
        if(hitTime > 0)
        {
            playerSprite.GetComponent<SpriteRenderer>().material = heroSelected.hit;    
        }//back
        else if(directionLooking >= -.6 && directionLooking < .6)
        {
            playerSprite.GetComponent<SpriteRenderer>().material = heroSelected.facingBack;    
        }//front
        else
        {
            playerSprite.GetComponent<SpriteRenderer>().material = heroSelected.facingFront;
        }

        if(switch_faceForward)
        {
            playerSprite.GetComponent<SpriteRenderer>().material = heroSelected.facingFront;
        }
    }

    /// <summary>
    /// Moves in local space with transform.Translate at walkSpeed plus access_speedBoost, then
    /// applies the knockback push. The Walking animator flag is set whenever any input moved the
    /// player this frame.
    /// </summary>
    private void updatePlayerMovement()
    {
        bool moving = false;
        float newSpeed = walkSpeed + access_speedBoost;
        
        if(!usingController) {
            bool w;
            bool s;
            bool a;
            bool d;
            if (Input.GetKey(KeyCode.D))
            {
                d = true;
            }
            else
            {
                d = false;
            }

            if (Input.GetKey(KeyCode.A))
            {
                a = true;
            }
            else
            {
                a = false;
            }

            if (Input.GetKey(KeyCode.W))
            {
                w = true;
            }

            else
            {
                w = false;
            }

            if (Input.GetKey(KeyCode.S))
            {
                s = true;
            }
            else
            {
                s = false;
            }

            //Hard locks the movement so players cannot move in any axis
            if (switch_lockX) { a = false; d = false; }
            if (switch_lockZ) { w = false; s = false; }
            
            //W
            if (w == true)
            {
                // Each key adds its own step, so W with D moves newSpeed along both axes in the
                // same frame.
                transform.Translate(Vector3.forward * newSpeed * Time.deltaTime);

                moving = true;
            }


            //A
            if (a == true)
            {
                transform.Translate(Vector3.left * newSpeed * Time.deltaTime);
                
                moving = true;
            }
            

            //S
            if (s == true)
            {
                transform.Translate(Vector3.back * newSpeed * Time.deltaTime);

                moving = true;
            }

            //D
            if (d == true)
            {
                transform.Translate(Vector3.right * newSpeed * Time.deltaTime);

                moving = true;
            }

            // Keyboard mode applies the knockback push with no wall check.
            transform.Translate(new Vector3(knockbackDirection.x, 0, knockbackDirection.z) * knockback * Time.deltaTime);
        }else {
            //raycasts to prevent clipping. 
            //0.2f is the length of the raycasts to the sides allowed to see if you where near a wall.
            float stopingDist = 0.2f;
            // Casts in the player's four local directions with no length limit, so only the
            // nearest collider on each ray is tested against stopingDist and the Wall tag.
            // Movement toward a close wall is zeroed per axis, while movement away from it is
            // still allowed.
            Ray ray_left = new Ray(transform.position, transform.TransformDirection(Vector3.left));
            Ray ray_right = new Ray(transform.position, transform.TransformDirection(Vector3.right));
            Ray ray_forward = new Ray(transform.position, transform.TransformDirection(Vector3.forward));
            Ray ray_back = new Ray(transform.position, transform.TransformDirection(Vector3.back));
            RaycastHit hit_left;
            bool hitBool_left = Physics.Raycast(ray_left, out hit_left);
            RaycastHit hit_right;
            bool hitBool_right = Physics.Raycast(ray_right, out hit_right);
            RaycastHit hit_forward;
            bool hitBool_forward = Physics.Raycast(ray_forward, out hit_forward);
            RaycastHit hit_back;
            bool hitBool_back = Physics.Raycast(ray_back, out hit_back);

            bool hitting_left = false;
            bool hitting_right = false;
            bool hitting_forward = false;
            bool hitting_back = false;
            if (hitBool_left && hit_left.distance <= stopingDist && hit_left.collider.tag == "Wall")
            {
                hitting_left = true;
            }

            if (hitBool_right && hit_right.distance <= stopingDist && hit_right.collider.tag == "Wall")
            {
                hitting_right = true;
            }

            if (hitBool_forward && hit_forward.distance <= stopingDist && hit_forward.collider.tag == "Wall")
            {
                hitting_forward = true;
            }

            if (hitBool_back && hit_back.distance <= stopingDist && hit_back.collider.tag == "Wall")
            {
                hitting_back = true;
            }

            //joystick deadzones
            float moveX = Input.GetAxis("Horizontal " + controllerID.ToString());
            // GetAxis returns the input manager's smoothed value, unlike the GetAxisRaw reads used
            // for aiming.
            float moveY = Input.GetAxis("Vertical " + controllerID.ToString());
            
            //"wall dectors"
            if(hitting_left && moveX < 0)
            {
                moveX = 0;
            }
            if(hitting_right && moveX > 0)
            {
                moveX = 0;
            }
            if(hitting_forward && moveY > 0)
            {
                moveY = 0;
            }
            if(hitting_back && moveY < 0)
            {
                moveY = 0;
            }

            //Hard locks the movement so players cannot move in any axis
            if (switch_lockX)
            {
                moveX = 0;
            }

            if (switch_lockZ)
            {
                moveY = 0;
            }

            //Move the player
            if(moveX != 0)
            {
                transform.Translate(Vector3.right * newSpeed * moveX * Time.deltaTime);

                moving = true;
            }
            
            if(moveY != 0)
            {
                transform.Translate(Vector3.forward * newSpeed * moveY * Time.deltaTime);

                moving = true;
            }

            // Recorded after wall and lock filtering, and used by dash as its direction.
            walkingDirection = new Vector3(moveX, 0, moveY);

            //update the knockback direction for walls
            float dX = knockbackDirection.x;
            float dY = knockbackDirection.z;
            if(hitting_left && dX < 0)
            {
                dX = 0;
            }
            if(hitting_right && dX > 0)
            {
                dX = 0;
            }
            if(hitting_forward && dY > 0)
            {
                dY = 0;
            }
            if(hitting_back && dY < 0)
            {
                dY = 0;
            }
            
            if(dX != 0)
            {
                transform.Translate(Vector3.right * knockback * dX * Time.deltaTime);
            }
            
            if(dY != 0)
            {
                transform.Translate(Vector3.forward * knockback * dY * Time.deltaTime);
            }
            
        }


        if (moving == true)
        {
            playerAnimator.SetBool("Walking", true);
        }
        else
        {
            playerAnimator.SetBool("Walking", false);
        }
    }

    /// <summary>
    /// Cancels any reload first, so a weapon change cannot finish a reload meant for the previous
    /// weapon. It then clamps the clip to the new clipSize, hides the sprite for the empty weapon
    /// and clears the shot cooldown.
    /// </summary>
    private void updatePlayerWeapon()
    {
        //becuase this method is called when we need it to heal up or switch weapons. I don't want a player to switch weapons in the middle of a reload.
        ReloadCanceled();
        
        if(ammoInClip > switch_weaponSelected.clipSize)
        {
            ammoInClip = switch_weaponSelected.clipSize;
        }

        playerWeapon.GetComponent<SpriteRenderer>().material = switch_weaponSelected.spriteMat;
        
        if(switch_weaponSelected == reference_weaponEmpty)
        {
            playerWeapon.GetComponent<SpriteRenderer>().enabled = false;
        }else
        {
            playerWeapon.GetComponent<SpriteRenderer>().enabled = true;
        }
        
        timeBetweenShots = 0;
    }
    
    /// <summary>
    /// Advances one frame each time animation_shooting_time runs out, about every 0.03 s. Example:
    /// with 4 frames it shows frames 0 to 3, then ends, and Update falls back to frame 0.
    /// </summary>
    private void updateWeaponSprite()
    {
        int totalFrames = switch_weaponSelected.matFrames.Length;

        if (animation_shooting_time > 0)
        {
            animation_shooting_time -= Time.deltaTime;
        }
        else
        {
            animation_shooting_frame += 1;
            animation_shooting_time = animation_shooting_speedMax;
        }

        //end animation
        if (animation_shooting_frame >= totalFrames)
        {
            animation_shooting = false;
        }
        else
        {
            playerWeaponRenderer.material = switch_weaponSelected.matFrames[animation_shooting_frame];
        }
    }

    /// <summary>
    /// Runs each timer toward zero and clamps it there. reloading is set again every frame that
    /// reloadTime is positive; on the frame reloadTime reaches zero with reloading still set,
    /// Reload runs once and clears it.
    /// </summary>
    private void countdowns()
    {
        if (timeBetweenShots > 0)
        {
            timeBetweenShots -= Time.deltaTime;
        }
        else
        {
            timeBetweenShots = 0;
        }

        if (hitTime > 0)
        {
            hitTime -= Time.deltaTime;
        }
        else
        {
            hitTime = 0;
        }

        if (reloadTime > 0)
        {
            reloadTime -= Time.deltaTime;
            reloading = true;
        }
        else
        {
            reloadTime = 0;
            if (reloading)
            {
                Reload();
            }

            
        }
    }

    /// <summary>
    /// Starts a reload that leaves amountToPutInClip rounds in the clip after the weapon's
    /// reloadTime; the count is fixed now, not when the reload ends.
    /// </summary>
    private void ReloadTriggered(int amountToPutInClip)
    {
        reloading = true;
        reload_bulletCount = amountToPutInClip;
        reloadTime = switch_weaponSelected.reloadTime;
        
        audioSource_reload.Play();
    }

    private void ReloadCanceled()
    {
        reloading = false;
        reload_bulletCount = 0;
        reloadTime = 0;
    }

    /// <summary>
    /// Returns the clip's leftovers to the reserve, then takes the planned count back out. Example:
    /// ammo 20, ammoInClip 2 and reload_bulletCount 10 give ammo 12 and ammoInClip 10. Infinite
    /// pistols skip the reserve and fill to clipSize.
    /// </summary>
    private void Reload()
    {
        if (switch_weaponSelected.catagory == 0 && doPistolsHaveInfiniteAmmo)
        {
            ammoInClip = switch_weaponSelected.clipSize;
            reloading = false;

            return;
        }

        
        ammo += ammoInClip;

        // this would be the total ammo amount of ammunition.
        ammo -= reload_bulletCount;

        //ammo in clip = total - reload bullet count
        ammoInClip = reload_bulletCount;


        //reset values for next reload
        reloading = false;
        reload_bulletCount = 0;
    }

    /// <summary>
    /// Turns fire input into a shot. Automatic weapons fire while the button is held and wait for
    /// timeBetweenShots. Other weapons fire once per press and ignore the cooldown, because
    /// cooldownPassed is forced true for them. A press with an empty clip starts a reload instead,
    /// and the reloading flag then blocks a shot this frame.
    /// </summary>
    private void ShootAttempt()
    {
        bool cooldownPassed = false;
        bool shootingBool = false;
        bool hasBullets = false;
        bool canHoldButtonToFire = switch_weaponSelected.automatic;

        //nOT AUTOMATIC
        bool buttonDown = false;
        //AUTOMATIC
        bool buttonHold = false;
        
        if(!usingController) {
            buttonDown = Input.GetMouseButtonDown(0);
            buttonHold = Input.GetMouseButton(0);
        }else {
            // Turns the analog trigger into a press on the frame it crosses 0.5, and into a hold
            // while it stays past that point.
            if (Input.GetAxisRaw("Right Trigger " + controllerID.ToString()) > 0.5f)
            {
                if(!control_rTriggerPulled)
                {
                    buttonDown = true;
                    control_rTriggerPulled = true;
                }
                buttonHold = true;
            }else {
                control_rTriggerPulled = false;
            }
        }

        // Category 0 weapons never play the out-of-ammo sound.
        if (buttonDown && switch_weaponSelected.catagory != 0)
        {
            if(ammoInClip <= 0 && ammo <= 0)
            {
                audioSource_outOfAmmo.Play();
            }
        }
        if (canHoldButtonToFire)
        {
            shootingBool = buttonHold;
        }
        else
        {
            cooldownPassed = true;
            shootingBool = buttonDown;
        }

        if (buttonDown && reloading)
        {
            audioSource_dryShot.Play();
        }
        
        //Do we have bullets?
        if(ammoInClip > 0)
        {
            hasBullets = true;
        }
            

        
        //is the gun ready to fire again?
        if(timeBetweenShots <= 0)
        {
            cooldownPassed = true;
        }
        
        // Automatic reload on a press with an empty clip: the target is clipSize, capped by the
        // reserve. Example: clipSize 6 and ammo 4 give max 4, and Reload then leaves ammo 0 and
        // ammoInClip 4.
        if (buttonDown && ammoInClip <= 0 && !reloading)
        {
            if (switch_weaponSelected.catagory == 0 && doPistolsHaveInfiniteAmmo || ammo > 0)
            {
                int max = switch_weaponSelected.clipSize;
                //pistol fix
                if (switch_weaponSelected.catagory == 0 && doPistolsHaveInfiniteAmmo)
                {
                    //don't even bother calculating stuff.
                }
                else
                {
                    //Make sure there's enough ammo
                    if (ammo < switch_weaponSelected.clipSize)
                    {
                        //This line states how much ammo we are putting back in the chamber.
                        max = ammo;
                    }
                }

                ReloadTriggered(max);
            }
        }

        if (cooldownPassed && shootingBool && hasBullets && !reloading)
        {
            Shoot();
        }
    }

    /// <summary>
    /// Spends one round and spawns bulletsPerShot bullets, each with its own spread and lifetime.
    /// It then sets the cooldown, applies recoil and plays the shot sound.
    /// </summary>
    private void Shoot()
    {
        animation_shooting = true;
        animation_shooting_time = animation_shooting_speedMax;
        animation_shooting_frame = 0;

        ammoInClip -= 1;
        
        WeaponType gun = switch_weaponSelected;
        GameObject bulletObject = gun.bulletType.bulletObject;
        
        //do bullet
        for(int i = gun.bulletsPerShot; i > 0; i--)
        {
            //bc we dont wanna shoot two bullets at the same time (executing the same code), we randomize it a little.
            float accuracyOff = UnityEngine.Random.Range(-gun.accuracyOffset, gun.accuracyOffset);
            //this is the vector for the accuracy
            Quaternion accuracyRotation = bulletSpawnPoint.transform.rotation * Quaternion.Euler(new Vector3(0f, accuracyOff, 0f));
            // Each bullet is turned by a random yaw of up to accuracyOffset degrees either way
            // from the spawn point's rotation. The prefab's script_bullet is switched off, and the
            // script_minigame_bullet added below carries the values instead.
            GameObject bullet = Instantiate(bulletObject, bulletSpawnPoint.transform.position, accuracyRotation);
            
            //clear scripts
            bullet.GetComponent<script_bullet>().enabled = false;
            
            // Lifetime is scaled by a random factor from 0.7 to 1.4, so range varies per bullet;
            // for example, bulletTimeAlive 1 gives 0.7 to 1.4 seconds.
            float randomRangeFloor = .7f;
            float randomRangeCeiling = 1.4f;
            float randomRange = UnityEngine.Random.Range(randomRangeFloor, randomRangeCeiling);
            
            float calculatedBulletTimeAlive = gun.bulletTimeAlive * randomRange;
            float bulletDamage = gun.damage;
            // Shotgun damage is split among the pellets: damage 40 over 8 pellets gives 5 each.
            if(gun.catagory == AmmunitionType.shotgun)
            {
                bulletDamage = bulletDamage / gun.bulletsPerShot;
            }

            if (gun.damageInDPS)
            {
                //enemies die in HP/second, so if we want the damage to be in the same HP, we need to divide it by the number of seconds it takes to shoot.
                float shotsPerSecond = 1 / gun.timeBetweenShots;
                // Dividing by shots per second is the same as multiplying by timeBetweenShots:
                // damage 10 with 0.1 s between shots gives 1 per bullet.
                bulletDamage = bulletDamage / shotsPerSecond;
            }
            
            //New script_bullet for updated components.
            script_minigame_bullet scriptBullet = bullet.AddComponent<script_minigame_bullet>();
            //Set components of that script.
            scriptBullet.damage = bulletDamage;
            scriptBullet.timeAlive = calculatedBulletTimeAlive;
            //the following values are NOT calculated like time alive.
            scriptBullet.bulletSpeed = gun.bulletSpeed;
            scriptBullet.knockbackAmount = gun.bulletKnockback;
            // The knockback direction uses the spawn point's forward, not the bullet's spread
            // rotation.
            scriptBullet.knockbackDirection = bulletSpawnPoint.transform.forward;
            //special Minigame references
            scriptBullet.weaponType = gun;
            scriptBullet.bulletType = gun.bulletType;
            // The shooter's position and playerID are captured at the moment of firing.
            scriptBullet.positionOfPlayerWhoShotMe = gameObject.transform.position;
            //played id relation.
            scriptBullet.idOfPlayerWhoShotMe = playerID;
        }
        // The cooldown is set once per shot, not once per pellet.
        timeBetweenShots = gun.timeBetweenShots;

        addKnockback(gun.knockbackAmount);
        PlayShootSound();
    }

    /// <summary>
    /// Adds to any push already active and replaces its direction with aimingDirection. That
    /// direction points away from the aim, so recoil pushes the shooter backwards.
    /// </summary>
    private void addKnockback(float amount)
    {
        knockback += amount;
        knockbackDirection = aimingDirection;
    }

    /// <summary>
    /// Each frame, knockback loses 7 times deltaTime of itself, about 12 percent at 60 frames per
    /// second. Once it falls to 0.075 or below, both knockback and its direction are zeroed; a
    /// frame longer than 1/7 s also zeroes them.
    /// </summary>
    private void decayKnockback()
    {
        knockback -= knockback * 7f * Time.deltaTime;
        if(knockback <= .075f)
        {
            knockback = 0;
            knockbackDirection = Vector3.zero;
        }
    }

    /// <summary>
    /// Shows the reload sprite only while reloading and picks its frame from the share of reload
    /// time left. Because reloadTime counts down, the frames run from the last one to 0. Example: 5
    /// sprites with 1 s left of a 2 s reload give floor(0.5 * 4) = 2.
    /// </summary>
    private void updateVisualSprites()
    {
        playerReloadingSprite.enabled = reloading;
        if(switch_weaponSelected != reference_weaponEmpty)
        {
            int totalFrames = animationLib_reloading.Length - 1;
            //we are diving by reload time so it automatically adjusts to any reload time.
            int frame = Mathf.FloorToInt((reloadTime / switch_weaponSelected.reloadTime) * totalFrames);

            if(frame >= 0)
            {
                if(frame <= totalFrames)
                {
                    playerReloadingSprite.sprite = animationLib_reloading[frame];
                }
            }
        }
    }

    /// <summary>
    /// Plays on the first idle shoot channel. When all four are busy, it cuts off and reuses the
    /// channel after the last forced one, wrapping to 0, so repeated overflow rotates through them.
    /// </summary>
    private void PlayShootSound()
    {
        //sound loop
        for (int i = 0; i < audioSource_shoot.Length; i++)
        {
            if (!audioSource_shoot[i].isPlaying)
            {
                //play in this channel
                audioSource_shoot[i].clip = switch_weaponSelected.sound_shoot;
                
                
                audioSource_shoot[i].Play();
                return;
            }
        }

        //force a channel play
        int channel = audio_lastForcedChannel + 1;
        if(channel >= audioSource_shoot.Length)
        {
            channel = 0;
        }
        
        audioSource_shoot[channel].clip = switch_weaponSelected.sound_shoot;
                
                
        audioSource_shoot[channel].Play();
        
        audio_lastForcedChannel = channel;
    }
}
