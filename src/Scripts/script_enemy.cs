/*
 * Drives one enemy each frame. Start reads tuning from the enemyType asset and the shared Globals
 * object. Each Update then retargets the nearest living player, raises the sprite out of the
 * ground, checks for death, and dispatches on the integer behavior code to a melee, blaster,
 * dumdum, charger, gunner or boss routine. Charger, gunner and boss routines are picked by
 * method-name strings passed to Invoke, so renaming those methods breaks their state machines.
 * Damage from triggers, bullets and burning all goes through recieveDamage, and deathCheck turns
 * health at or below zero into cash, experience, a death object or explosion, and destruction of
 * parent. Player health, knockback and stats live in Globals arrays indexed by player ID.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.VFX;

/// <summary>
/// Death destroys parent rather than this GameObject, so parent has to be the object whose removal
/// takes the whole enemy away.
/// </summary>
public class script_enemy : MonoBehaviour
{
    /// <summary>
    /// Looked up by GameObject name in Start; holds the player arrays, audio libraries and HUD
    /// calls that every method here reads or writes.
    /// </summary>
    Globals global;

    // ----------------
    // Variables        
    public GameObject parent;
    /// <summary>
    /// Holder whose children supply the SpriteRenderer and Animator. Every frame it is placed at
    /// the enemy position raised by spriteYOffset and lowered by whatever rise-from-ground depth
    /// remains.
    /// </summary>
    public GameObject spriteRenderer;   
    public GameObject bloodSplatter;    // The decal dropped on the ground when the enemy is hurt
    public float spriteYOffset;

    /// <summary>
    /// Replaced at the top of every Update by nearestPlayer. When no player is alive it becomes the
    /// Globals GameObject, so it is never null.
    /// </summary>
    GameObject target;
    /// <summary>
    /// Cached once per Update and read only by the gunner range checks, so it lags any movement
    /// made later in the same frame.
    /// </summary>
    private float distanceToTarget;
    NavMeshAgent agent;

    public EnemyType enemyType;
    Rigidbody rigidbody;
    SpriteRenderer spriteRendererActual;
    Animator spriteAnimator;

    /// <summary>
    /// Last destination handed to the NavMeshAgent by ResetGoal.
    /// </summary>
    Vector3 goalPosition;
    /// <summary>
    /// Copied from enemyType.behavior in Start. The values handled are 0 melee, 1 blaster, 2
    /// dumdum, 3 charger, 4 gunner and 10 boss; any other value only rises, flips and updates its
    /// sprite.
    /// </summary>
    int behavior;
    /// <summary>
    /// When true, Update skips spriteUpdate. The only write shown, in blasterExplode, sets it
    /// false.
    /// </summary>
    bool spriteOverride;
    
    [HideInInspector] public float health;
    float startingHealth;
    /// <summary>
    /// Countdown in seconds until the next melee hit. Start seeds it at a third of
    /// enemyType.attackSpeed so the first swing lands sooner; later swings reset it to the full
    /// value.
    /// </summary>
    float attackSpeed;
    /// <summary>
    /// Index chosen once in Start. It selects both the sprite material and the matching deathObject
    /// prefab, so both arrays need at least as many entries as spriteMat.
    /// </summary>
    int chosenVarient;
    /// <summary>
    /// Fraction added to health in Start for non-boss enemies only, e.g. 0.5 turns 100 into 150. It
    /// has to be set before Start runs to take effect.
    /// </summary>
    public float healthBonus;
    /// <summary>
    /// Fraction from 0 to 0.2 multiplied onto agent speed in ResetGoal; bosses reset it to zero.
    /// </summary>
    float randomSpeedIncrease;

    /// <summary>
    /// Shown only while a charger sits in chargerStun. Start hides it only for chargers.
    /// </summary>
    public GameObject stunnedObject;

    // Blaster Variables
    float blasterExplodeTime = 0.5f;
    /// <summary>
    /// Latches once the target comes within distanceBeforeAttack. From then on the blaster only
    /// counts down to detonation and never chases again, even if the player walks away.
    /// </summary>
    bool blasterTriggered;

    bool blasterHitByBlaster;   // Whather or not the blaster was killed by another blaster's explosion
    float blasterFlySpeed = 10f;    // magnitude of how fast the blaster flies
    float blasterFlyTime = 1.25f;   // How long the blaster will fly left

    float blasterDirection; // Which direction the blaster will fly in when hit by a blaster

    // Charger Variables
    string chargerState = "chargerWalkToPlayer";
    Vector3 chargerChargingPosition;    // Where the player was last spotted
    Vector3 chargerChargingDirection;   // What direction the enemy is walking
    float chargerCooldownTime;  // Cooldown before being able to charge again
    float chargerStunTime;      // Time before able to move again after chargin into something
    /// <summary>
    /// One flag per player slot, recreated at the start of each charge so every player can be hit
    /// at most once per charge.
    /// </summary>
    bool[] chargerHitList;
    /// <summary>
    /// Position the charger is pinned to every frame while stunned.
    /// </summary>
    Vector3 chargerStuckPosition;
    /// <summary>
    /// Seconds left in the current charge. It is refilled from charger_maxChargeTime on every
    /// walking frame.
    /// </summary>
    float chargerChargeTime;

    // Gunner Variables
    string gunnerState = "gunnerWalkToPlayer";
    float gunnerAimTime;    // Time to aim before shooting again
    /// <summary>
    /// Full aim countdown between gunner shots. Start makes the first aim take only half of it.
    /// </summary>
    float gunnerAimTimeMax;
    float gunnerRange;
    GameObject gunnerBulletObject;
        
    // Fancy Death
    public float knockbackedAmount;
    /// <summary>
    /// Start seeds each axis independently with -1, 0 or 1, and addKnockback overwrites it. A
    /// blaster sent flying by another blaster's explosion moves along it.
    /// </summary>
    public Vector3 knockbackedDirection;
    public Vector3 lastShotPosition;  // Saves the last shot position for when the enemy dies moments later.
    public bool lastShotExplosive;  // True if shot with an exploding bullet. Will then explode on death

    // Lag Fixes
    // Instead of chase being invoked every frame it happens on an interval
    float chaseInvokeTimeMax;
    float chaseInvokeTime;  // Current time until next invoke

    // Damage Flash
    float whiteFlashTimeMax = 0.1f;
    /// <summary>
    /// Seconds left showing the hit material; spriteUpdate counts it down.
    /// </summary>
    float whiteFlashTime;

    // Cash
    GameObject deathObject_select;
    public bool skipDeathObject;    // For bosses to spawn instead of this enemy
    /// <summary>
    /// Prefab instantiated cashNumberToSpawn times at the death position when spawnsCash is set.
    /// </summary>
    [SerializeField] GameObject cashObject;
    /// <summary>
    /// Roll from 1 to 100 inclusive. With cashChance 25, rolls 1 through 25 set spawnsCash, giving
    /// a 25% chance.
    /// </summary>
    int cashMoneyChance;
    /// <summary>
    /// Also cleared when a blaster detonates by its own countdown, so self-destructing blasters
    /// drop no cash.
    /// </summary>
    bool spawnsCash;

    //------------------------------
    // Rising from ground
    bool risenFromGround;
    /// <summary>
    /// Remaining depth below resting height. It starts at 1 and falls by 1.25 per second, so the
    /// rise takes 0.8 s, and it is subtracted from the sprite height each frame.
    /// </summary>
    float riseFromGround_maxYOffset = 1f;
    float riseFromGround_speed = 1.25f;

    // Boss
    Material boss_material;
    /// <summary>
    /// Boss health after player-count scaling. It is the denominator for both the health bar
    /// fraction and the phase thresholds.
    /// </summary>
    float boss_maxHealth;
    int boss_phaseCount;
    /// <summary>
    /// Derived each boss frame from health lost, never advanced directly. See bossGetPhase.
    /// </summary>
    int boss_currentPhase;
    /// <summary>
    /// Countdown between attack volleys in BossSingleShot and BossRapidFire.
    /// </summary>
    float boss_remainingAttackDelay;
    /// <summary>
    /// Countdown between individual shots inside one rapid-fire volley.
    /// </summary>
    float boss_remainingShootDelay;
    int boss_remainingShots;
    /// <summary>
    /// Fractional frame counter advancing 12 frames per second; it is floored to pick a texture
    /// index.
    /// </summary>
    float boss_animationFrame;
    float boss_animationSpeed = 12f;
    /// <summary>
    /// Compared as a string: "Walking", "Winding", "Attack Single" or "Attack Loop". Any change
    /// resets the frame counter to zero.
    /// </summary>
    string boss_animationState = "Walking";
    string boss_animationStatePrevious = "Walking";

    // Boss Side Item
    float[] boss_sideItemDelays;

    // Boss Phase
    AudioSource boss_newPhaseAudioSource;

    // Boss Intermission
    bool boss_intermission;
    /// <summary>
    /// Health captured at the phase change and restored every intermission frame, which makes the
    /// boss ignore damage while the intermission lasts.
    /// </summary>
    float boss_intermissionTimeHealth;
    /// <summary>
    /// Counts down from boss_intermissionTimeMax (3 s) and is rearmed when the intermission ends.
    /// </summary>
    float boss_intermissionTime;
    float boss_intermissionTimeMax = 3f;

    // Elementals
    public bool onFire;
    /// <summary>
    /// These flags are set from outside. updateElemental syncs the particles to them and clears
    /// each one when its timer runs out.
    /// </summary>
    public bool onIce;
    public bool onAcid;

    /// <summary>
    /// Remaining seconds for each effect, counted down only while the matching flag is set.
    /// </summary>
    public float time_onFire;
    public float time_onIce;
    public float time_onAcid;

    /// <summary>
    /// Fire damage per second, applied as damage_onFire * deltaTime each frame.
    /// </summary>
    public float damage_onFire;
    /// <summary>
    /// Fraction removed from speed, e.g. 0.3 gives 70% speed. The charger reads it every frame, but
    /// agent speed picks it up only at the next ResetGoal.
    /// </summary>
    public float percentSlowed_onIce;
    /// <summary>
    /// Fraction added to incoming damage, e.g. 0.5 makes hits deal 150%.
    /// </summary>
    public float percentWeakened_onAcid;

    float sprite_percentBurned;

    // Battle Perks
    public bool holy;

    /// <summary>
    /// Each of these flags multiplies incoming damage by 1.5, so having both gives 2.25.
    /// </summary>
    public bool hasHaircut;
    public bool hasMakeover;

    [Header("Particles")]
    [SerializeField] private VisualEffect particle_onFire;
    /// <summary>
    /// A particle component's enabled state doubles as the record of whether its effect's visuals
    /// are on; updateElemental compares it with the flags.
    /// </summary>
    [SerializeField] private VisualEffect particle_onIce;
    [SerializeField] private VisualEffect particle_onAcid;

    /// <summary>
    /// Overlays switched on by getMakeover and getHaircut alongside the matching damage flags.
    /// </summary>
    [SerializeField] private GameObject sprite_makeoverLips;
    [SerializeField] private GameObject sprite_haircut;

    /// <summary>
    /// First AudioSource on this GameObject. The shoot source is the second one and is fetched only
    /// for bosses, so only bosses need two.
    /// </summary>
    AudioSource audio_hitSound;
    AudioSource audio_shootSound;

    /// <summary>
    /// Runs before Start and needs at least one AudioSource on this GameObject.
    /// </summary>
    private void Awake()
    {
        // Random.value lies in [0, 1], so roughly 60% of enemies roll holy.
        if(UnityEngine.Random.value>0.4f){holy = true;}
        else{holy = false;}

        // The float overload includes both ends, so the boost lies between 0 and 0.2.
        randomSpeedIncrease = UnityEngine.Random.Range(-0f, 0.2f);

        audio_hitSound = GetComponents<AudioSource>()[0];
        audio_hitSound.volume = 0.5f;
    }

    /// <summary>
    /// The order matters: behavior is read before any branch uses it, base health is set before the
    /// bonus and boss scaling, and the boss-only tail returns early for everything else.
    /// </summary>
    void Start()
    {
        // Requires a scene object named exactly "Globals" carrying the Globals component.
        global = GameObject.Find("Globals").GetComponent<Globals>();
        agent = gameObject.GetComponent<NavMeshAgent>();
        rigidbody = gameObject.GetComponent<Rigidbody>();
        behavior = enemyType.behavior;

        // Only an initial value; Update replaces it every frame via nearestPlayer.
        target = GameObject.FindGameObjectWithTag("Player");

        // The int overload excludes the upper bound, so any index into spriteMat can be chosen.
        chosenVarient = UnityEngine.Random.Range(0, enemyType.spriteMat.Length);
        spriteRendererActual = spriteRenderer.GetComponentInChildren<SpriteRenderer>();
        spriteRendererActual.material = enemyType.spriteMat[chosenVarient];

        spriteAnimator = spriteRenderer.GetComponentInChildren<Animator>();

        health = enemyType.health;

        chaseInvokeTimeMax = enemyType.aiUpdateSpeed; // How often enemies check the new player position.

        // The agent halts at the attack distance. behaviorMelee and behaviorDumdum add a 0.1
        // margin so an agent stopping slightly short still counts as in range.
        agent.stoppingDistance = enemyType.distanceBeforeAttack;

        int[] spawnOffsetNumbers = new int[3] { -1, 0, 1 };
        // Nine possible combinations per axis pair, used as the flight direction if this enemy is
        // a blaster sent flying before any addKnockback call.
        knockbackedDirection = new Vector3(spawnOffsetNumbers[UnityEngine.Random.Range(0, 3)], 0, spawnOffsetNumbers[UnityEngine.Random.Range(0, 3)]);

        blasterDirection = UnityEngine.Random.Range(0, 360);

        attackSpeed = enemyType.attackSpeed / 3f;  // Start the enemy off slower, will speed up later

        blasterExplodeTime = enemyType.blaster_timeBeforeExplode;

        chargerStunTime = enemyType.charger_stunTime;
        chargerCooldownTime = enemyType.charger_chargeCooldownTime;

        gunnerAimTimeMax = enemyType.gunner_timeBetweenShots;
        // Example: with timeBetweenShots 2, the first shot comes 1 s after the gunner starts
        // aiming.
        gunnerAimTime = gunnerAimTimeMax / 2;
        gunnerRange = enemyType.gunner_range;

        cashMoneyChance = UnityEngine.Random.Range(1, 101);
        // Decided once at spawn, so cash is either always or never dropped for this instance.
        if (cashMoneyChance <= enemyType.cashChance) { spawnsCash = true; }

        Vector3 spriteRendererPosition = gameObject.transform.position;
        // The sprite starts one unit (the initial rise offset) below resting height, then climbs
        // as riseFromGround shrinks the offset.
        spriteRendererPosition.y += spriteYOffset - riseFromGround_maxYOffset;
        spriteRenderer.transform.position = spriteRendererPosition;

        // Only chargers hide this at spawn; other behaviors keep whatever state the prefab gives
        // it.
        if (behavior == 3) { stunnedObject.SetActive(false); }  // More for Charger Enemy Type

        if (behavior == 10)
        {
            randomSpeedIncrease = 0f;
            // Bosses need a second AudioSource, which boss_shootProjectile plays for every shot.
            audio_shootSound = GetComponents<AudioSource>()[1];
        }

        if (behavior != 10)
        {
            // Randomly Offset them a little bit so enemies do not stack on each other at spawn
            float randomnumberOffset = 2.5f;
            // Spreads spawns by up to 2.5 units on x and z so enemies from one spawn point do not
            // overlap.
            float offsetX = UnityEngine.Random.Range(-randomnumberOffset, randomnumberOffset);
            float offsetZ = UnityEngine.Random.Range(-randomnumberOffset, randomnumberOffset);

            Vector3 offsetPosition = transform.position;
            offsetPosition.x += offsetX;
            offsetPosition.z += offsetZ;
            transform.position = offsetPosition;

            // The health bonus applies only to non-boss enemies; bosses scale by player count
            // below instead.
            health *= 1f + healthBonus;
        }
        else
        {
            // Boss Stuff
            boss_phaseCount = enemyType.bossPhases.Length;
        }

        // Snapshot taken before boss player-count scaling.
        startingHealth = health;

        //---------------------------------------
        //-> Start only if Boss
        if (behavior != 10) { return; }

        global.hud_displayBossHealthbar(enemyType.name);

        // Health becomes base * (1 + 0.5 * (players - 1)). With base 1000 it stays 1000 for one
        // player, and becomes 2000 for three players and 2500 for four.
        health += enemyType.health * ((global.playerCount - 1) * 0.5f);
        boss_maxHealth = health;

        // Boss textures are written to this shared material asset, not to a per-renderer copy.
        boss_material = enemyType.spriteMat[0];

        // Example: an attackDelay of 4 s makes the first volley come after 1 s.
        boss_remainingAttackDelay = enemyType.bossPhases[0].attackDelay / 4f;  // Boss attacks quicker on first phase
        boss_remainingShootDelay = enemyType.bossPhases[0].shootDelay;
        boss_remainingShots = enemyType.bossPhases[0].shotCount;

        // Copies the delays so the countdowns do not change the phase asset's array.
        // boss_currentPhase is still 0 here, so both indexes refer to phase 0.
        boss_sideItemDelays = new float[enemyType.bossPhases[0].sideItemDelays.Length];
        for(int i =0; i< enemyType.bossPhases[0].sideItemDelays.Length; i++)
        {
            boss_sideItemDelays[i] = enemyType.bossPhases[boss_currentPhase].sideItemDelays[i];
        }

        //---------
        // Boss Phase
        boss_newPhaseAudioSource = gameObject.AddComponent<AudioSource>();
        // A separate source is used so the phase sound does not cut off the hit or shoot sounds.
        boss_newPhaseAudioSource.playOnAwake = false;
        boss_newPhaseAudioSource.loop = false;
        boss_newPhaseAudioSource.clip = enemyType.bossNewPhaseSound;

        // Boss Intermission
        boss_intermissionTime = boss_intermissionTimeMax;
    }

    /// <summary>
    /// The order each frame is: retarget, face, rise, death check, behavior, sprite material,
    /// elemental effects, sprite position. Everything after the death check is skipped on the frame
    /// health reaches zero.
    /// </summary>
    void Update()
    {
        target = nearestPlayer();   // Target may have died, so need to retarget

        distanceToTarget = Vector3.Distance(this.transform.position, target.transform.position);

        // Faces the sprite toward the target along x. The boss's attack animation may overwrite
        // this flip later in the same frame.
        if (target.transform.position.x > this.transform.position.x)
        {
            spriteRendererActual.flipX = false;
        }
        else
        {
            spriteRendererActual.flipX = true;
        }

        //--------------------------
        // Rise From Ground

        if (risenFromGround)
        {
            // Once risen, the height is pinned to 0.25 every frame, which cancels any vertical
            // drift from charging, flying or the agent.
            Vector3 moveBackToGround = this.transform.position;
            moveBackToGround.y = 0.25f;
            transform.position = moveBackToGround;
        }
        else
        {
            riseFromGround();
        }

        // Destroy is deferred by Unity until the end of the frame, so the early return is what
        // stops behaviors running on a dying enemy.
        deathCheck();
        if (health <= 0) { return; }

        // Enemy Types:
        // 0 - Melee
        // 1 - Blaster
        // 2 - Dumdum
        // 3 - Charger

        if (behavior == 0 && risenFromGround) // Melee
        {
            behaviorMelee();
        } else if (behavior == 1 && risenFromGround) // Blaster
        {
            // A blaster hit by another blaster's explosion stops chasing and flies until it hits
            // something or its flight time ends.
            if (!blasterHitByBlaster)
            {
                behaviorBlaster();
            }
            else
            {
                blasterGoesFlying();
            }
        }

        // This starts a second if-chain, but behavior holds a single value, so at most one routine
        // runs per frame and none run before the rise finishes.
        if (behavior == 2 && risenFromGround) // Dumdum
        {
            behaviorDumdum();
        }
        else if (behavior == 3 && risenFromGround)  // Charger
        {
            behaviorCharger();
        }
        else if (behavior == 4 && risenFromGround)  // Gunner
        {
            behaviorGunner();
        }
        else if (behavior == 10 && risenFromGround)   // Boss
        {
            behaviorBoss();
        }

        if (!spriteOverride) { spriteUpdate(); }

        // Runs after the behaviors, so fire damage taken this frame is caught by the next frame's
        // deathCheck.
        updateElemental();

        // Repositioned after all movement this frame so the sprite does not trail the collider by
        // one frame.
        Vector3 newSpritePosition = gameObject.transform.position;
        newSpritePosition.y += spriteYOffset - riseFromGround_maxYOffset;
        spriteRenderer.transform.position = newSpritePosition;
    }

    /// <summary>
    /// Out of range means repathing on the throttled timer. In range means counting down to a hit,
    /// so a melee enemy can strike at most once per attackSpeed seconds.
    /// </summary>
    private void behaviorMelee()
    {
        // Find distance from target, if away from target, chase
        if (Vector3.Distance(this.transform.position, target.transform.position) > enemyType.distanceBeforeAttack + 0.1f)
        {
            chasePlayer();
        }
        else
        {
            meleeAttackPlayer();
        }
    }

    /// <summary>
    /// The first in-range frame only sets the latch; the countdown starts on the following frame.
    /// </summary>
    private void behaviorBlaster()
    {
        if (!blasterTriggered)
        {
            // Find distance from target, if away from target, chase
            if (Vector3.Distance(this.transform.position, target.transform.position) > enemyType.distanceBeforeAttack)
            {
                chasePlayer();
            }
            else
            {
                blasterTriggered = true;
            }
        }
        else
        {
            blasterExplode();
        }
    }

    /// <summary>
    /// Unlike melee there is no cooldown: the first in-range frame calls hitPlayer, which also
    /// zeroes the dumdum's own health.
    /// </summary>
    private void behaviorDumdum()
    {
        // Find distance from target, if away from target, chase
        if (Vector3.Distance(this.transform.position, target.transform.position) > enemyType.distanceBeforeAttack + 0.1f)
        {
            chasePlayer();
        }
        else
        {
            hitPlayer();
        }
    }

    private void behaviorCharger()
    {
        // Invoke finds the method by name, so chargerState must always hold the exact name of one
        // of the charger methods below.
        Invoke(chargerState, 0f);
    }

    private void behaviorGunner()
    {
        // Same name-based dispatch; gunnerState must name gunnerWalkToPlayer, gunnerAim or
        // gunnerShoot.
        Invoke(gunnerState, 0f);
    }

    //---------------------------------
    // Boss

    private void behaviorBoss()
    {
        // The fraction uses scaled max health, e.g. 500 of 2000 reports 0.25.
        global.hud_updateBossHealthbar(health / boss_maxHealth);

        // Phase is recomputed before the intermission check, so a phase change enters the
        // intermission on the same frame.
        bossGetPhase();
        // Contact knockback runs even during the intermission.
        boss_knockbackClosePlayers();

        if (boss_intermission)
        {
            // The intermission skips animation, side items and attacks entirely.
            bossIntermission(); return;
        }

        bossAnimation();
        // Side items spawn only in "Attack Loop", which only BossRapidFire sets. After this, the
        // phase's action string names the attack method invoked by name, so it must match a method
        // in this class.
        if (boss_animationState == "Attack Loop") { BossSideItem(); }

        // Attack Actions
        // ------------------------------
        Invoke(enemyType.bossPhases[boss_currentPhase].action, 0f);
    }

    /// <summary>
    /// Phase = floor(health lost / (max health / phase count)). Example: max 1000 with 4 phases
    /// gives 250 per phase; health 600 means 400 lost, so phase 1.
    /// </summary>
    private void bossGetPhase()
    {
        int oldPhase = boss_currentPhase;

        int healthPerPhase = Mathf.FloorToInt(boss_maxHealth / boss_phaseCount);
        int healthLost = Mathf.FloorToInt((boss_maxHealth - health));

        // Health below zero would push the lost amount above max, so it is clamped first.
        if(healthLost > boss_maxHealth) { healthLost = Mathf.FloorToInt (boss_maxHealth); }

        // Integer division floors the result. At exactly zero health, 1000 / 250 = 4, which the
        // next line clamps to the last phase, 3.
        boss_currentPhase = Mathf.FloorToInt(healthLost / healthPerPhase);
        if(boss_currentPhase >= boss_phaseCount) { boss_currentPhase = boss_phaseCount - 1; }

        // The killing blow can cross a threshold, but a dead boss does not start a new phase or an
        // intermission.
        if(oldPhase != boss_currentPhase && health > 0)
        {
            bossNewPhase();
        }
    }

    private void bossNewPhase()
    {
        Debug.Log("<color=purple>Boss Phase Updated</color>");
        // The health bar turns white during the intermission; bossIntermission restores the phase
        // colour at the end.
        global.hud_updateBossHealthbarColor(new Color(1f, 1f, 1f, 1f));        

        // Pitch is phase * 1.25, e.g. 1.25 for phase 1 and 2.5 for phase 2.
        float newPhasePitch = boss_currentPhase + (boss_currentPhase * 0.25f);
        boss_newPhaseAudioSource.volume = 1f;
        boss_newPhaseAudioSource.pitch = newPhasePitch;
        boss_newPhaseAudioSource.Play();

        // Null player slots are skipped. Players within 2 units are pushed by the phase's
        // knockbackOnStart; a value of 0 there falls back to enemyType.knockback inside
        // knockbackPlayer.
        foreach (GameObject g in global.player)
        {
            if (g == null) { continue; }

            float distanceFromBoss = Vector3.Distance(g.transform.position, this.transform.position);

            if (distanceFromBoss <= 2f)
            {
                knockbackPlayer(g.GetComponent<script_playerController>().playerID, enemyType.bossPhases[boss_currentPhase].knockbackOnStart);
            }
        }

        // Freezes health at its current value for the intermission, which bossIntermission
        // enforces.
        boss_intermissionTimeHealth = health;
        boss_intermission = true;

        // Zeroing the delay makes the first attack of the new phase come right after the
        // intermission.
        boss_remainingAttackDelay = 0f;
        boss_remainingShootDelay = enemyType.bossPhases[boss_currentPhase].shootDelay;
        boss_remainingShots = enemyType.bossPhases[boss_currentPhase].shotCount;

        // Reallocated because the new phase may have a different number of side items.
        boss_sideItemDelays = new float[enemyType.bossPhases[boss_currentPhase].sideItemDelays.Length];
        for (int i = 0; i < enemyType.bossPhases[boss_currentPhase].sideItemDelays.Length; i++)
        {
            boss_sideItemDelays[i] = enemyType.bossPhases[boss_currentPhase].sideItemDelays[i];
        }
    }

    private void bossAnimation()
    {
        // Restarts the frame counter when the state changed since the last call.
        if (boss_animationState != boss_animationStatePrevious) { boss_animationFrame = 0; }

        Texture tWalking = enemyType.bossPhases[boss_currentPhase].animation_front;
        Texture tDown = enemyType.bossPhases[boss_currentPhase].animation_back;
        Texture[] aAttackFront = enemyType.bossPhases[boss_currentPhase].animation_attack_front;
        Texture[] aAttackSide = enemyType.bossPhases[boss_currentPhase].animation_attack_side;    // Flip if facing left
        Texture[] aAttackBack = enemyType.bossPhases[boss_currentPhase].animation_attack_back;

        // "Walking" shows one static texture. "Winding" and "Attack Single" change nothing, so the
        // last texture stays visible.
        if (boss_animationState == "Walking")
        {
            boss_material.mainTexture = tWalking;
        }
        else if (boss_animationState == "Winding")
        {
        } else if (boss_animationState == "Attack Single")
        {
        }
        else if (boss_animationState == "Attack Loop")
        {
            // Attack Animation
            int animationFrame = Mathf.FloorToInt(boss_animationFrame);
            // Wraps by the front array's length. The side and back arrays are indexed with the
            // same frame, so they need at least as many frames.
            if (animationFrame >= aAttackFront.Length) { boss_animationFrame = 0; animationFrame = 0; }

            // 0 means the target is ahead along +z and uses the back texture; 2 means behind and
            // uses the front. 1 and 3 are left and right, sharing the side frames with opposite
            // flips.
            switch (getDirectionToTarget())
            {
                case 0:
                    boss_material.mainTexture = aAttackBack[animationFrame];
                    break;

                case 1:
                    boss_material.mainTexture = aAttackSide[animationFrame];
                    // Overrides the flip set in Update for this frame.
                    spriteRendererActual.flipX = true;
                    break;

                case 2:
                    boss_material.mainTexture = aAttackFront[animationFrame];
                    break;

                case 3:
                    boss_material.mainTexture = aAttackSide[animationFrame];
                    spriteRendererActual.flipX = false;
                    break;

                default:
                    break;
            }
        }

        // At 12 frames per second, a 6-frame loop repeats every 0.5 s.
        boss_animationFrame += Time.deltaTime * boss_animationSpeed;
        boss_animationStatePrevious = boss_animationState;
    }

    private void bossIntermission()
    {
        // The boss stands still during the intermission.
        spriteAnimator.SetBool("standing", true);
        agent.speed = 0f;

        // Any damage taken since the last frame is undone, so the boss cannot be hurt while down.
        health = boss_intermissionTimeHealth;

        boss_material.mainTexture = enemyType.bossPhases[boss_currentPhase].animation_down;

        if (boss_intermissionTime > 0f)
        {
            boss_intermissionTime -= Time.deltaTime;
        }
        else
        {
            // Rearms the timer for the next phase change and restores the phase's health bar
            // colour.
            boss_intermissionTime = boss_intermissionTimeMax;
            boss_intermission = false;

            global.hud_updateBossHealthbarColor(enemyType.bossPhases[boss_currentPhase].healthbar_color);
        }        
    }

    private void boss_knockbackClosePlayers()
    {
        foreach (GameObject g in global.player)
        {
            if (g == null) { continue; }

            float distanceFromBoss = Vector3.Distance(g.transform.position, this.transform.position);

            // Players closer than 0.5 units get a fixed knockback of 2 every frame they stay that
            // close.
            if (distanceFromBoss <= 0.5f)
            {
                knockbackPlayer(g.GetComponent<script_playerController>().playerID, 2f);
            }
        }
    }

    private void BossSingleShot()
    {
        // Keeps walking toward the target every frame, including while the delay has expired.
        boss_walkToPlayer();

        // Attack Actions
        // ------------------------------
        if (boss_remainingAttackDelay > 0f)
        {
            boss_remainingAttackDelay -= Time.deltaTime;
        }
        else
        {
            // Without line of sight the delay stays at or below zero, so the shot fires on the
            // first frame sight returns.
            if (!isTargetInSight()) { return; }
            boss_shootProjectile();
            boss_remainingAttackDelay = enemyType.bossPhases[boss_currentPhase].attackDelay;
        }
    }

    /// <summary>
    /// Walks until the attack delay runs out, then stands and fires shotCount shots, each
    /// shootDelay apart. Example: 3 shots with a 0.2 s delay take 0.6 s, after which all three
    /// counters refill. No line-of-sight check is made here.
    /// </summary>
    private void BossRapidFire()
    {
        if (boss_remainingAttackDelay > 0f)
        {
            boss_walkToPlayer();
            boss_remainingAttackDelay -= Time.deltaTime;
        }
        else
        {
            // Setting "Attack Loop" here is what lets behaviorBoss spawn side items and loop the
            // attack frames.
            agent.speed = 0;
            spriteAnimator.SetBool("standing", true);
            boss_animationState = "Attack Loop";

            if (boss_remainingShots > 0)
            {
                if (boss_remainingShootDelay > 0f)
                {
                    boss_remainingShootDelay -= Time.deltaTime;
                }
                else
                {
                    boss_shootProjectile();
                    boss_remainingShootDelay = enemyType.bossPhases[boss_currentPhase].shootDelay;
                    boss_remainingShots--;
                }
            }
            else
            {
                // The state stays "Attack Loop" until the next frame's boss_walkToPlayer sets it
                // back to "Walking".
                boss_remainingAttackDelay = enemyType.bossPhases[boss_currentPhase].attackDelay;
                boss_remainingShootDelay = enemyType.bossPhases[boss_currentPhase].shootDelay;
                boss_remainingShots = enemyType.bossPhases[boss_currentPhase].shotCount;
            }
        }
    }

    private void BossSideItem()
    {
        // Loops over sideItems while indexing the delay arrays, so each phase needs as many
        // sideItemDelays as sideItems.
        for (int i = 0; i < enemyType.bossPhases[boss_currentPhase].sideItems.Length; i++)
        {
            boss_sideItemDelays[i] -= Time.deltaTime;
            if (boss_sideItemDelays[i] <= 0f)
            {
                // Each item respawns after its own delay, spawning at the boss's position and
                // rotation.
                Instantiate(enemyType.bossPhases[boss_currentPhase].sideItems[i], transform.position, transform.rotation);
                boss_sideItemDelays[i] = enemyType.bossPhases[boss_currentPhase].sideItemDelays[i];
            }
        }
    }

    /// <summary>
    /// Keeps chasing unless the target is both in sight and within the phase's attackDistance; only
    /// then does it stand still.
    /// </summary>
    private void boss_getTargetInSight()
    {
        bool targetInView = isTargetInSight();

        // True when the target is within attackDistance.
        bool losingPlayer = Vector3.Distance(target.transform.position, this.transform.position) <= enemyType.bossPhases[boss_currentPhase].attackDistance;

        boss_animationState = "Walking";
        spriteAnimator.SetBool("standing", false);

        if(!targetInView || !losingPlayer)
        {
            ResetGoal();
        }
        else
        {
            agent.speed = 0f;
            spriteAnimator.SetBool("standing", true);
        }
    }

    /// <summary>
    /// Repaths every call without the chasePlayer throttle, so a walking boss follows the target
    /// every frame.
    /// </summary>
    private void boss_walkToPlayer()
    {
        boss_animationState = "Walking";
        spriteAnimator.SetBool("standing", false);
        ResetGoal();
    }

    private void boss_windUp()
    {

    }

    /// <summary>
    /// A phase with a bespoke item fires one copy of it with no spread and no bullet setup.
    /// Otherwise the weapon supplies the bullet prefab, spread and bullets per shot.
    /// </summary>
    private void boss_shootProjectile()
    {
        BossPhase currentBossPhase = enemyType.bossPhases[boss_currentPhase];
        WeaponType enemyWeapon = enemyType.bossPhases[boss_currentPhase].weapon;
        bool useBespokeItem = (enemyType.bossPhases[boss_currentPhase].item != null);

        float accuracyOffset = 0f; 
        int bulletsPerShot = 1;
        bool sweeping = currentBossPhase.sweeping;

        GameObject bulletObj;
        if (useBespokeItem)
        {
            bulletObj = currentBossPhase.item;
        }
        else
        {
            bulletObj = enemyWeapon.bulletType.bulletObject;

            accuracyOffset = enemyWeapon.accuracyOffset;
            bulletsPerShot = enemyWeapon.bulletsPerShot;
        }

        for (int i = 0; i < bulletsPerShot; i++)
        {
            // Random yaw within plus or minus accuracyOffset degrees for each bullet.
            float randomizedOffset = UnityEngine.Random.Range(-accuracyOffset, accuracyOffset);
            // Sweeping replaces the random yaw with sin(time * rate) * offset, so all bullets from
            // one call share an angle. Example: offset 30 and rate 2 at time 0.785 s give
            // sin(1.57) = 1, so +30 degrees.
            if (sweeping) { randomizedOffset = Mathf.Sin(Time.timeSinceLevelLoad * currentBossPhase.sweepingRate) * accuracyOffset; }

            // Aims at the target, then yaws by the offset about the aimed direction's up axis.
            Quaternion shootDirection = Quaternion.LookRotation(target.transform.position - transform.position, Vector3.up) * Quaternion.Euler(new Vector3(0, randomizedOffset, 0));
            GameObject newBullet = Instantiate(bulletObj, transform.position, shootDirection);

            if (useBespokeItem) { continue; }

            script_bullet scriptBullet = newBullet.GetComponent<script_bullet>();
            scriptBullet.damage = enemyWeapon.damage;
            scriptBullet.timeAlive = enemyWeapon.bulletTimeAlive;
            scriptBullet.bulletSpeed = enemyWeapon.bulletSpeed;
            scriptBullet.knockbackAmount = enemyWeapon.knockbackAmount;
            scriptBullet.knockbackDirection = Vector3.zero;
            scriptBullet.weaponType = enemyWeapon;
            scriptBullet.bulletType = enemyWeapon.bulletType;
            scriptBullet.positionOfPlayerWhoShotMe = transform.position;
            // 5 lies outside the 0 to 4 range that OnTriggerEnter treats as player IDs.
            scriptBullet.idOfPlayerWhoShotMe = 5;
            scriptBullet.weaponUpgrades_ricochet = enemyWeapon.ricochetTimesBeforeDestroy;
        }

        // Requires the second AudioSource that Start fetches only for bosses.
        audio_shootSound.clip = currentBossPhase.shootSound;
        audio_shootSound.Play();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Blaster Flying Cancellation
        if (other.gameObject.tag == "Wall" || other.gameObject.tag == "Player")
        {
            // A blaster flying after another blaster's explosion dies on touching a wall or a
            // player.
            if (blasterHitByBlaster)
            {
                health = 0;
            }
        }

        if (other.gameObject.tag == "Player Explosion")
        {
            int playerID = other.GetComponent<script_explosionDamageEnemy>().idOfPlayerWhoShotMe;

            float damageDealt = other.GetComponent<script_explosionDamageEnemy>().damage;
            // Only the tracked stat is clamped to remaining health, e.g. health 20 and damage 50
            // records 20. recieveDamage below still gets the full 50, with the acid and haircut
            // multipliers applied.
            if (damageDealt > health) { damageDealt = health; }
            if (damageDealt < 0f) { damageDealt = 0f; }

            // IDs above 4, such as the 5 enemy bullets use, are not tracked.
            if(playerID <= 4) { global.track_damageDealt[playerID] += damageDealt; }

            recieveDamage(other.GetComponent<script_explosionDamageEnemy>().damage);

            lastShotExplosive = true;   // Blaster will now explode on death from grenade

            // If hit by grenade, uncharge it
            if (enemyType.behavior == 3)
            {
                // A grenade landing mid-charge stuns the charger where it stands.
                if (chargerState == "chargerCharge")
                {
                    chargerStunTime = enemyType.charger_stunTime;
                    chargerStuckPosition = transform.position;
                    chargerState = "chargerStun";
                }
            }
        }

        // If not a blaster behavior type, then the enemy will explode when shot by a blaster
        if (other.gameObject.tag == "Enemy Explosion")
        {
            // Blasters are sent flying instead of damaged; their deathCheck later spawns the
            // Globals explosion in place of their own.
            if (behavior == 1)
            {
                blasterHitByBlaster = true;
            }
            else
            {
                recieveDamage(other.GetComponent<script_explosionDamageEnemy>().damage);
                lastShotExplosive = true;   // Enemy will now explode on death from blaster
            }
        }

        if (other.gameObject.tag == "Ramrod")
        {
            // A ramrod kills instantly only before it has hit the ground.
            if (!other.GetComponent<script_ramrod>().hitGround)
            {                
                Instantiate(bloodSplatter, this.transform.position, this.transform.rotation);
                health = 0f;
            }
        }
    }

    private void recieveDamage(float amount)
    {
        // Multipliers stack: 10 damage with acid 0.2, a haircut and a makeover gives 10 * 1.2 *
        // 1.5 * 1.5 = 27. Death is not checked here; Update's deathCheck handles it.
        float weakenedDamage = amount * (1f + percentWeakened_onAcid);
        if (hasHaircut) { weakenedDamage *= 1.5f; }
        if (hasMakeover) { weakenedDamage *= 1.5f; }
        health -= weakenedDamage;
    }

    private void chasePlayer()
    {
        // Repathing is throttled to once per aiUpdateSpeed seconds. While the agent is disabled
        // the timer stays at or below zero, so it retries every frame until the agent is enabled.
        if (chaseInvokeTime <= 0)
        {
            if (agent.enabled)
            {
                ResetGoal();
                chaseInvokeTime = chaseInvokeTimeMax;
            }
        }
        else
        {
            chaseInvokeTime -= Time.deltaTime;
        }
    }

    private void meleeAttackPlayer()
    {
        // The countdown resets only when a hit lands, so the first hit after entering range comes
        // when the remaining time runs out.
        if (attackSpeed <= 0)
        {
            hitPlayer();
            attackSpeed = enemyType.attackSpeed;
        }
        else
        {
            attackSpeed -= Time.deltaTime;
        }
    }

    private void hitPlayer()
    {
        // Shares the Globals AudioSource, so each hit restarts the same player-hit clip.
        global.GetComponent<AudioSource>().clip = global.lib_sound_playerHit[0];
        global.GetComponent<AudioSource>().Play();

        global.addCameraShake(enemyType.cameraShakeWhenHit);
        // The player's health slot is found through the target's child controller ID.
        global.player_health[target.GetComponentInChildren<script_playerController>().playerID] -= enemyType.damage;
        global.flawlessRound = false;
        // No knockback argument is given, so the enemyType default applies.
        knockbackPlayer(target.GetComponentInChildren<script_playerController>().playerID);

        if (behavior == 2) // Begin Removal of Dumdum from the game. They go kaboom after doing kaboom.
        {
            // A dumdum removes itself after one hit; deathCheck runs now so cash, experience and
            // the death object appear this frame.
            health = 0;
            deathCheck();
        }
    }

    /// <summary>
    /// Unlike hitPlayer, this takes an explicit slot and also resets that player's hitTime. The
    /// blaster explosion and the charger use it to hit players who are not the current target.
    /// </summary>
    private void hitPlayerID(int playerID)
    {
        global.GetComponent<AudioSource>().clip = global.lib_sound_playerHit[0];
        global.GetComponent<AudioSource>().Play();

        global.addCameraShake(enemyType.cameraShakeWhenHit);
        global.player[playerID].GetComponent<script_playerController>().hitTime = global.player_hitTimeMax;
        global.player_health[playerID] -= enemyType.damage;
        global.flawlessRound = false;
        knockbackPlayer(playerID);

        if (behavior == 2) // Begin Removal of Dumdum from the game. They go kaboom after doing kaboom.
        {
            health = 0;
            deathCheck();
        }
    }

    private void ResetGoal()
    {
        goalPosition = target.transform.position;
        agent.SetDestination(goalPosition);
        // Example: speed 4 with 25% ice and a 0.1 random boost gives 4 * 0.75 * 1.1 = 3.3.
        agent.speed = enemyType.speed * (1f - percentSlowed_onIce);
        agent.speed *= 1f + randomSpeedIncrease;
    }

    private void deathCheck()
    {
        if (health <= 0)
        {
            //Spawn cash if spawns cash
            if (spawnsCash)
            {
                // Cash, then experience, are granted before any branch, so bosses and enemies
                // using skipDeathObject still pay out.
                for (int i = 0; i < enemyType.cashNumberToSpawn; i++)
                {
                    Instantiate(cashObject, transform.position, transform.rotation);
                }
            }

            global.leveling_experiencePool += enemyType.experience;

            // Bosses close the health bar and vanish without a death object.
            if (behavior == 10)
            {
                global.hud_closeBossHealthbar();
                Destroy(parent);  

            } else if (behavior == 1) // Blaster
            {
                // Explosion deals additional damage to enemies that were in range at time of death

                GameObject explosionType = enemyType.blaster_explosionObject;
                // A blaster killed by another blaster's explosion uses the shared Globals
                // explosion instead of its own explosion prefab.
                if (blasterHitByBlaster)
                {
                    explosionType = global.explosionObject;
                }                

                GameObject explosion = Instantiate(explosionType, gameObject.transform.position, gameObject.transform.rotation);
                explosion.GetComponent<script_explosion>().damage = enemyType.damage;

                // Living players within blaster_hitRange are hit directly, in addition to whatever
                // the explosion object itself does.
                for (int i = 0; i < global.playerCount; i++)
                {
                    if (global.playerAlive[i] == false) { continue; }

                    if (Vector3.Distance(transform.position, global.player[i].transform.position) <= enemyType.blaster_hitRange)
                    {
                        hitPlayerID(i);
                    }
                }

                // Blaster corpses use fixed values: force 300 and radius 100, centred one unit
                // below the blaster.
                float forceSelect = 300f;
                float forceMax = 100f;

                Vector3 explosionTopOfBlasterPosition = gameObject.transform.position;
                explosionTopOfBlasterPosition.y = explosionTopOfBlasterPosition.y - 1f;

                if (skipDeathObject) { Destroy(parent); }
                else
                {
                    script_deathObject scriptDeathObject = Instantiate(enemyType.deathObject[chosenVarient], transform.position, transform.rotation).GetComponent<script_deathObject>();

                    scriptDeathObject.force = forceSelect;
                    scriptDeathObject.explosionPosition = explosionTopOfBlasterPosition;
                    scriptDeathObject.explosionRadius = forceMax;
                    scriptDeathObject.exploded = true;

                    Destroy(parent);
                }
            }
            else
            {
                // Force grows with overkill: health -5 gives (5 + 1) * 40 = 240, and health 0
                // gives 40. Overkill of 16.5 or more hits the 700 cap.
                float forceSelect = -health + 1f;
                forceSelect *= 40;

                if (forceSelect >= 700) { forceSelect = 700; }

                // Radius is twice the distance to the last recorded shot position, so that
                // position has to be kept current by whatever lands the shots.
                float forceMax = Vector3.Distance(gameObject.transform.position, lastShotPosition) * 2f;

                if (skipDeathObject) { Destroy(parent); return; }
                else
                {
                    GameObject deathObjectSelect = Instantiate(enemyType.deathObject[chosenVarient], transform.position, transform.rotation);
                    deathObjectSelect.GetComponent<script_deathObject>().force = forceSelect;
                    deathObjectSelect.GetComponent<script_deathObject>().explosionPosition = lastShotPosition;
                    deathObjectSelect.GetComponent<script_deathObject>().explosionRadius = forceMax;
                    // Marks the corpse as exploded when the last hit came from an explosion.
                    if (lastShotExplosive) { deathObjectSelect.GetComponent<script_deathObject>().exploded = true; }
                }

                Destroy(parent);
            }            
        }
    }

    private void spriteUpdate()
    {
        // Swaps between the hit material and the chosen variant every frame, so a flash lasts
        // exactly as long as whiteFlashTime.
        if(whiteFlashTime > 0)
        {
            spriteRendererActual.material = enemyType.hitSpriteMat;
            whiteFlashTime -= Time.deltaTime;
        }
        else
        {
            whiteFlashTime = 0;
            spriteRendererActual.material = enemyType.spriteMat[chosenVarient];
        }
    }

    void audioPlayHit()
    {
        // The int range yields 0 to 3, so each hit-sound list needs at least four clips.
        int clipNumber = UnityEngine.Random.Range(0, 4);        
        // Sound types are 0 for flesh and 1 for rock; any other value plays wood.
        if (enemyType.hitSoundType == 0) // Flesh
        {
            audio_hitSound.clip = global.audio_fleshHit[clipNumber];
            if(audio_hitSound != null) { audio_hitSound.Play(); } 
        }
        else if (enemyType.hitSoundType == 1) // Rock
        {
            audio_hitSound.clip = global.audio_rockHit[clipNumber];
            audio_hitSound.Play();
        }
        else // Wood
        {
            audio_hitSound.clip = global.audio_woodHit[clipNumber];
            audio_hitSound.Play();
        }
    }

    private void blasterExplode()
    {
        spriteAnimator.SetBool("blasterTriggered", true);
        // Keeps the per-frame material update running so the flashing below shows.
        spriteOverride = false;

        if(blasterExplodeTime > 0)
        {
            blasterExplodeTime -= Time.deltaTime;

            // Toggles every 0.1 s. Example: 0.45 s left floors to 4, which is even, so the sprite
            // is white; 0.35 s floors to 3, so it shows normally.
            if (Mathf.Floor(blasterExplodeTime * 10f) % 2 == 0)
            {
                whiteFlashTime = 1f;
            }
            else
            {
                whiteFlashTime = 0f;
            }
        }
        else
        {
            // Self-detonation drops no cash; deathCheck still grants experience and spawns the
            // explosion.
            health = 0;
            spawnsCash = false;
        }
    }

    private void blasterGoesFlying()
    {
        // The direction is not normalized, so a diagonal such as (1, 0, 1) flies at about 14.1
        // units per second instead of 10.
        gameObject.transform.position += (knockbackedDirection) * blasterFlySpeed * Time.deltaTime;
        spriteAnimator.SetBool("blasterFlying", true);

        // Raycasts used to determine if the thing it is flying to is not an enemy, then
        // it's time will also end and it will be dead.

        float rayLength = 0.35f;

        //--------------------------------------------------
        Ray rayLeft = new Ray(transform.position, transform.TransformDirection(Vector3.left));
        // Rays of unlimited length along the local axes; only hits within 0.35 units count below.
        Ray rayRight = new Ray(transform.position, transform.TransformDirection(Vector3.right));
        Ray rayTop = new Ray(transform.position, transform.TransformDirection(Vector3.forward));
        Ray rayBottom = new Ray(transform.position, transform.TransformDirection(Vector3.back));

        RaycastHit hitInformationLeft, hitInformationRight, hitInformationTop, hitInformationBottom;

        bool rayCheckLeft = Physics.Raycast(rayLeft, out hitInformationLeft);
        bool rayCheckRight = Physics.Raycast(rayRight, out hitInformationRight);
        bool rayCheckTop = Physics.Raycast(rayTop, out hitInformationTop);
        bool rayCheckBottom = Physics.Raycast(rayBottom, out hitInformationBottom);

        // Each later ray overwrites the tag, so when several rays hit, the bottom one decides.
        bool hittingObject = false;
        string hitObjectTag = "";

        if (rayCheckLeft)
        {
            if (hitInformationLeft.distance <= rayLength)
            {
                hittingObject = true;
                hitObjectTag = hitInformationLeft.collider.tag;
            }
        }

        if (rayCheckRight)
        {
            if (hitInformationRight.distance <= rayLength)
            {
                hittingObject = true;
                hitObjectTag = hitInformationRight.collider.tag;
            }
        }

        if (rayCheckTop)
        {
            if (hitInformationTop.distance <= rayLength)
            {
                hittingObject = true;
                hitObjectTag = hitInformationTop.collider.tag;
            }
        }

        if (rayCheckBottom)
        {
            if (hitInformationBottom.distance <= rayLength)
            {
                hittingObject = true;
                hitObjectTag = hitInformationBottom.collider.tag;
            }
        }

        if (hittingObject)
        {
            // Touching anything other than an enemy or an enemy explosion ends the flight in
            // death.
            if (!(hitObjectTag == "Enemy" || hitObjectTag == "Enemy Explosion"))
            {
                health = 0;
            }
        }

        // The flight time is never refilled, so a blaster flies for at most 1.25 s.
        blasterFlyTime -= Time.deltaTime;
        if(blasterFlyTime <= 0f)
        {
            health = 0;
        }
    }

    private void chargerWalkToPlayer()
    {
        chasePlayer();
        spriteAnimator.speed = 1f;
        // Stun and charge timers are refilled on every walking frame, so each charge starts with
        // full values.
        chargerStunTime = enemyType.charger_stunTime;
        chargerChargeTime = enemyType.charger_maxChargeTime;

        // Unlimited ray toward the target; the player counts as spotted only if the first collider
        // hit has the "Player Rigidbody" tag.
        Ray ray = new Ray(this.transform.position, target.transform.position - this.transform.position);
        RaycastHit hitInformation;

        bool spottedPlayer = false;

        bool rayCheck = Physics.Raycast(ray, out hitInformation);
        if (rayCheck)
        {
            if (hitInformation.collider.tag == "Player Rigidbody") { spottedPlayer = true; }
        }

        // The cooldown counts down only while walking, because chargerCharge holds it at full.
        chargerCooldownTime -= Time.deltaTime;

        if (spottedPlayer && chargerCooldownTime <= 0f)
        {
            // Direction is fixed at the moment of spotting, so the charge runs in a straight line
            // even if the player moves.
            chargerChargingPosition = hitInformation.collider.transform.position;
            chargerChargingDirection = (chargerChargingPosition - this.transform.position).normalized;

            // --------------------------------
            // Charge

            chargerHitList = new bool[global.playerCount];

            chargerState = "chargerCharge";
        }
    }

    private void chargerCharge()
    {
        spriteAnimator.speed = 1.5f;
        chargerChargeTime -= Time.deltaTime;

        float modifiedSpeed = enemyType.charger_chargeSpeed;
        modifiedSpeed *= 1f - percentSlowed_onIce;

        // Moves the transform directly, bypassing the NavMeshAgent path.
        gameObject.transform.position += chargerChargingDirection * modifiedSpeed * Time.deltaTime;

        chargerCooldownTime = enemyType.charger_chargeCooldownTime;

        // The charge ends after charger_maxChargeTime, but a wall hit detected later in this same
        // frame still switches the state to stun.
        if (chargerChargeTime <= 0f) { chargerState = "chargerWalkToPlayer"; }

        // Raycasts used to determine if the charger ran into a wall, in which case
        // it gets stunned.
        // 
        // The side raycasts (along the x plane) must be a higher value due to a shorter hit box on the z plane being longer than x's

        float rayLengthXPlane = 0.5f;
        float rayLengthZPlane = 0.2f;

        //--------------------------------------------------
        Ray rayLeft = new Ray(transform.position, transform.TransformDirection(Vector3.left));
        Ray rayRight = new Ray(transform.position, transform.TransformDirection(Vector3.right));
        Ray rayTop = new Ray(transform.position, transform.TransformDirection(Vector3.forward));
        Ray rayBottom = new Ray(transform.position, transform.TransformDirection(Vector3.back));

        RaycastHit hitInformationLeft, hitInformationRight, hitInformationTop, hitInformationBottom;

        bool rayCheckLeft = Physics.Raycast(rayLeft, out hitInformationLeft);
        bool rayCheckRight = Physics.Raycast(rayRight, out hitInformationRight);
        bool rayCheckTop = Physics.Raycast(rayTop, out hitInformationTop);
        bool rayCheckBottom = Physics.Raycast(rayBottom, out hitInformationBottom);

        bool hittingObject = false;
        string hitObjectTag = "";

        if (rayCheckLeft)
        {
            if (hitInformationLeft.distance <= rayLengthXPlane)
            {
                hittingObject = true;
                hitObjectTag = hitInformationLeft.collider.tag;
            }
        }

        if (rayCheckRight)
        {
            if (hitInformationRight.distance <= rayLengthXPlane)
            {
                hittingObject = true;
                hitObjectTag = hitInformationRight.collider.tag;
            }
        }

        if (rayCheckTop)
        {
            if (hitInformationTop.distance <= rayLengthZPlane)
            {
                hittingObject = true;
                hitObjectTag = hitInformationTop.collider.tag;
            }
        }

        if (rayCheckBottom)
        {
            if (hitInformationBottom.distance <= rayLengthZPlane)
            {
                hittingObject = true;
                hitObjectTag = hitInformationBottom.collider.tag;
            }
        }

        if (hittingObject)
        {
            // Only walls, collision meshes and player explosions stun the charger; it passes
            // through anything else.
            if (hitObjectTag == "Wall" || hitObjectTag == "Collision Mesh" || hitObjectTag == "Player Explosion")
            {
                chargerStunTime = enemyType.charger_stunTime;
                chargerStuckPosition = transform.position;                
                chargerState = "chargerStun";
            }
        }

        // Each living player within 0.5 units is hit once per charge, guarded by chargerHitList.
        for (int i = 0; i < global.playerCount; i++)
        {
            if (global.playerAlive[i] == false) { continue; }
            if (chargerHitList[i] == false && Vector3.Distance(transform.position, global.player[i].transform.position) < 0.5f)
            {
                chargerHitList[i] = true;
                
                hitPlayerID(i);
            }
        }
    }

    private void chargerStun()
    {
        stunnedObject.SetActive(true);
        // Freezes the animation and pins the position for the stun duration.
        spriteAnimator.speed = 0f;
        transform.position = chargerStuckPosition;

        chargerStunTime -= Time.deltaTime;

        if (chargerStunTime <= 0)
        {            
            stunnedObject.SetActive(false);
            // Stun time is refilled by chargerWalkToPlayer, so no reset is needed here.
            chargerState = "chargerWalkToPlayer";
        }
    }

    private void gunnerWalkToPlayer()
    {
        chasePlayer();
        spriteAnimator.speed = 1f;

        Ray ray = new Ray(this.transform.position, target.transform.position - this.transform.position);
        RaycastHit hitInformation;

        bool spottedPlayer = false;

        bool rayCheck = Physics.Raycast(ray, out hitInformation);
        if (rayCheck)
        {
            if (hitInformation.collider.tag == "Player Rigidbody") { spottedPlayer = true; }
        }

        bool withinRange = distanceToTarget <= enemyType.gunner_range;

        // Aiming starts only with both line of sight and range.
        if(spottedPlayer && withinRange)
        {
            gunnerState = "gunnerAim";
        }
    }

    private void gunnerAim()
    {
        spriteAnimator.speed = 0f;
        // Stands still while aiming.
        agent.speed = 0f;

        Ray ray = new Ray(this.transform.position, target.transform.position - this.transform.position);
        RaycastHit hitInformation;

        bool spottedPlayer = false;

        bool rayCheck = Physics.Raycast(ray, out hitInformation);
        if (rayCheck)
        {
            if (hitInformation.collider.tag == "Player Rigidbody") { spottedPlayer = true; }
        }

        bool withinRange = distanceToTarget <= enemyType.gunner_range;

        // Losing sight or range returns to walking but keeps the aim time already spent, so the
        // next aim finishes sooner.
        if ((!spottedPlayer || !withinRange)) { gunnerState = "gunnerWalkToPlayer"; return; }

        gunnerAimTime -= Time.deltaTime;

        if(gunnerAimTime <= 0)
        {
            gunnerState = "gunnerShoot";
        }
    }

    private void gunnerShoot()
    {
        agent.speed = 0f;

        // Refills the aim timer, so later shots come gunnerAimTimeMax apart while the target stays
        // visible and in range.
        gunnerAimTime = gunnerAimTimeMax;
        Quaternion directionPlayerIsIn = Quaternion.LookRotation(target.transform.position - transform.position, Vector3.up);

        GameObject spawnedBullet = Instantiate(enemyType.gunner_weaponEquipped.bulletType.bulletObject, transform.position, directionPlayerIsIn);

        script_bullet bulletScript = spawnedBullet.GetComponent<script_bullet>();
        // Bullets use the enemy's damage, live 3 s, carry no knockback or ricochet, and report
        // shooter ID 5.
        bulletScript.damage = enemyType.damage;
        bulletScript.timeAlive = 3f;
        bulletScript.bulletSpeed = enemyType.gunner_bulletSpeed;
        bulletScript.knockbackAmount = 0f;
        bulletScript.knockbackDirection = Vector3.zero;
        bulletScript.weaponType = enemyType.gunner_weaponEquipped;
        bulletScript.bulletType = enemyType.gunner_weaponEquipped.bulletType;
        bulletScript.positionOfPlayerWhoShotMe = transform.position;
        bulletScript.idOfPlayerWhoShotMe = 5;
        bulletScript.weaponUpgrades_ricochet = 0;

        gunnerState = "gunnerAim";
    }

    public void addKnockback(Vector3 direction, float amount)
    {
        // The direction is replaced while the amount accumulates across hits.
        knockbackedDirection = direction;
        knockbackedAmount += amount;
    }

    GameObject nearestPlayer()
    {
        // Default value in case player is dead for some reason or another. Should never actually be player's variable. 
        // Should still remain default even if not doing nearest player and looking directly for alive player each time
        GameObject closestTarget = null; float closestTargetDistance = 0f; int firstLivingPlayer = 0;

        // The first pass finds the first living player; the second compares only the players after
        // it. Ties keep the lower index. Example: player 0 dead, 1 at 5 units and 2 at 3 units
        // gives player 2.
        for (int i = 0; i < global.playerCount; i++)
        {
            if (global.playerAlive[i] == true)
            {
                closestTarget = global.player[i];
                closestTargetDistance = Vector3.Distance(transform.position, global.player[i].transform.position);
                firstLivingPlayer = i;
                break;
            }
        }

        for (int i = (firstLivingPlayer + 1); i < global.playerCount; i++)
        {
            if (global.playerAlive[i] == true)
            {
                // Variables
                float newClosestTargetDistance = Vector3.Distance(transform.position, global.player[i].transform.position);

                if (newClosestTargetDistance < closestTargetDistance)
                {
                    closestTargetDistance = newClosestTargetDistance;
                    closestTarget = global.player[i];
                }
            }
        }

        if (closestTarget != null) { return closestTarget; }
        // With no living player, the Globals GameObject becomes the target, so target is never
        // null and enemies head for its position.
        return global.gameObject;
    }

    private void knockbackPlayer(int playerID, float knockback = 0f)
    {
        float knockbackSelect = 0f;
        // 0 means "use the default", so an explicit zero knockback cannot be requested.
        if (knockback == 0f)
        {
            knockbackSelect = enemyType.knockback;
        } else
        {
            knockbackSelect = knockback;
        }

        // Pushes the player directly away from this enemy.
        Vector3 knockbackDirection = (global.player[playerID].transform.position - transform.position).normalized;

        // Knockback amounts accumulate on Globals, while the direction is overwritten by the
        // latest hit.
        global.player_knockback[playerID] += knockbackSelect;
        global.player_knockbackDirection[playerID] = knockbackDirection;
    }

    public void dropBloodSplatter()
    {
        // Public entry point for dropping the decal at the enemy's current position and rotation.
        Instantiate(bloodSplatter, this.transform.position, this.transform.rotation);
    }

    bool isTargetInSight()
    {
        Ray ray = new Ray(this.transform.position, target.transform.position - this.transform.position);

        RaycastHit hitInformation;

        bool spottedPlayer = false;

        // The ray has unlimited length, and any collider between this enemy and the player blocks
        // sight.
        bool rayCheck = Physics.Raycast(ray, out hitInformation);
        if (rayCheck)
        {
            if (hitInformation.collider.tag == "Player Rigidbody") { spottedPlayer = true; }
        }

        return spottedPlayer;
    }

    float getAngleToTarget()
    {
        // Resets this object's rotation to identity as a side effect, so forward is always world
        // +z.
        this.transform.rotation = Quaternion.Euler(Vector3.zero);

        // Unsigned angle from 0 to 180 between world +z and the direction to the target.
        return Vector3.Angle(target.transform.position - transform.position, transform.forward);
    }

    int getDirectionToTarget()
    {
        float angle = getAngleToTarget();

        int direction = 0;

        // Example: a target offset of (-3, 0, 1) is about 71.6 degrees away with a smaller x, so
        // the result is 1 (left). At equal x within 45 to 135 degrees the result stays 0.
        if(angle < 45f) { direction = 0; }
        else if(angle > 135f) { direction = 2; }
        else if(target.transform.position.x < this.transform.position.x) { direction = 1; }
        else if(target.transform.position.x > this.transform.position.x) { direction = 3; }

        return direction;
    }

    //--------------------------------
    // Elemental

    void updateElemental()
    {
        // Turns each particle effect on or off to match its flag. Deactivating ice also clears its
        // slowdown.
        if(onFire && particle_onFire.enabled == false) { activate_onFire(); }
        if (onFire == false && particle_onFire.enabled) { deactivate_onFire(); }

        if (onIce && particle_onIce.enabled == false) { activate_onIce(); }
        if (onIce == false && particle_onIce.enabled) { deactivate_onIce(); }

        if (onAcid && particle_onAcid.enabled == false) { activate_onAcid(); }
        if (onAcid == false && particle_onAcid.enabled) { deactivate_onAcid(); }

        if (onIce)
        {
            // A flag clears once its timer reaches zero; the particles switch off on the next
            // frame's sync.
            if(time_onIce > 0) { time_onIce -= Time.deltaTime; }
            else { onIce = false; }
        }

        if (onAcid)
        {
            if (time_onAcid > 0) { time_onAcid -= Time.deltaTime; }
            else { onAcid = false; }
        }

        if (onFire)
        {           

            if (time_onFire > 0)
            {
                time_onFire -= Time.deltaTime;
            }
            else
            {
                onFire = false;
            }

            // Burning still deals damage on the frame its timer expires. Example: 10 per second at
            // 60 fps is about 0.167 per frame.
            recieveDamage(damage_onFire * Time.deltaTime);
        }
    }

    void activate_onFire()
    {
        particle_onFire.enabled = true;
    }

    void deactivate_onFire()
    {
        particle_onFire.enabled = false;
        onFire = false;
    }

    void activate_onIce()
    {
        particle_onIce.enabled = true;
    }

    void deactivate_onIce()
    {
        particle_onIce.enabled = false;
        onIce = false;
        // Zeroing the slow restores full speed at the next ResetGoal and on the charger's next
        // frame.
        percentSlowed_onIce = 0f;
    }

    void activate_onAcid()
    {
        particle_onAcid.enabled = true;
    }

    void deactivate_onAcid()
    {
        particle_onAcid.enabled = false;
        onAcid = false;
    }

    //-------------------------------
    // Makeover and Haircut

    public void getMakeover()
    {
        // Shows the lips overlay and enables the 1.5x damage multiplier in recieveDamage.
        sprite_makeoverLips.SetActive(true);
        hasMakeover = true;
    }

    public void getHaircut()
    {
        // Shows the haircut overlay and enables its 1.5x damage multiplier.
        sprite_haircut.SetActive(true);
        hasHaircut = true;
    }

    //-------------------------------
    // Bullet Hit Methods

    void applyKnockback()
    {

    }

    public void hitByBullet(float damageDone)
    {
        // Plays a hit sound, applies damage through the multipliers, and flashes white for 0.1 s.
        audioPlayHit();
        recieveDamage(damageDone);
        whiteFlashTime = whiteFlashTimeMax;
    }

    //-------------------------
    // Rise From Ground

    void riseFromGround()
    {
        // Example: starting at 1 and falling 1.25 per second, the rise finishes after 0.8 s. Until
        // then behaviors are skipped, though deathCheck still runs.
        riseFromGround_maxYOffset -= Time.deltaTime * riseFromGround_speed;
        if (riseFromGround_maxYOffset <= 0f)
        {
            riseFromGround_maxYOffset = 0f;
            risenFromGround = true;
        }
    }

    void OnDrawGizmos()
    {
    }
}
