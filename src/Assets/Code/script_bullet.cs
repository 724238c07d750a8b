/*
 * Drives one fired projectile from spawn to removal. Start copies and randomises the weapon
 * settings handed in by the shooter. It then does one of three things: fires an instant electric
 * chain, strips its own component off an object-dropping shot, or leaves Update to fly it as a
 * projectile. Each frame the projectile looks ahead along its facing and handles any player,
 * enemy, Ramrod or wall within this frame's travel, then moves, turns, falls and fades. Every
 * ending goes through destroySelf, which spawns any dropped object or explosion before removing
 * the game object.
 */
using System.Collections.Generic;
using UnityEngine;

public class script_bullet : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only when an object named Globals is found; damage stats, player hits, ammo
    /// refunds and default explosions all go through it.
    /// </summary>
    private Globals global;
    /// <summary>
    /// These public fields must be filled in by the spawner before Start runs, because Start reads
    /// them to build the private state below.
    /// </summary>
    [HideInInspector] public WeaponType weaponType;
    [HideInInspector] public BulletType bulletType;
    /// <summary>
    /// Counts down in Projectile and ElectricUpdate; divided by timeAliveMax it gives the fade
    /// alpha and the fall ramp.
    /// </summary>
    [HideInInspector] public float timeAlive;
    [HideInInspector] public float bulletSpeed;
    [HideInInspector] public float accuracyOffset;
    [HideInInspector] public float knockbackAmount;
    [HideInInspector] public Vector3 knockbackDirection;
    [HideInInspector] public Vector3 positionOfPlayerWhoShotMe;
    /// <summary>
    /// The value 5 skips per-player damage tracking and ammo refunds, and it is the only value for
    /// which hitting a player registers.
    /// </summary>
    [HideInInspector] public int idOfPlayerWhoShotMe;

    private float fallSpeed;
    private float timeAliveMax;
    private bool fadeSprite;
    private bool fade;
    private int enemyHitCount;
    /// <summary>
    /// Instance IDs of enemies already pierced. It is checked only when the weapon cannot re-hit
    /// and grows by one copied array per pierce.
    /// </summary>
    private int[] enemiesHitIDList = new int[1];
    /// <summary>
    /// Walls left to bounce off; at zero the next wall hit destroys the bullet.
    /// </summary>
    private int ricochetTimes;
    [HideInInspector] public int weaponUpgrades_ricochet;
    private float rotationSpeed;
    private Material[] electric_material = new Material[2];
    [HideInInspector] public float damage;

    [SerializeField] private AudioSource electric_audioSource;

    /// <summary>
    /// Counts down to the single 180-degree boomerang turn, then is parked at -1000 so the turn
    /// never repeats.
    /// </summary>
    private float boomerang_timeBeforeTurn;

    void Awake() {
        if(GameObject.Find("Globals") != null) {
            global = GameObject.Find("Globals").GetComponent<Globals>();
        }
    }

    void Start() {
        fallSpeed = weaponType.fallSpeed;
        timeAliveMax = timeAlive;
        fadeSprite = bulletType.fadeSprite;
        fade = weaponType.fade;
        enemyHitCount = weaponType.enemyHitCount;
        ricochetTimes = weaponType.ricochetTimesBeforeDestroy + weaponUpgrades_ricochet;
        // Half the unscaled lifetime, taken before the speed variance below shortens timeAlive, so
        // the turn point does not follow the variance.
        boomerang_timeBeforeTurn = timeAliveMax / 2f;
        // Speed and lifetime are scaled by the same random factor in 1 - bulletSpeedVarient up to
        // 1. With a varient of 0.2 and a factor of 0.9, speed 20 and lifetime 1 become 18 and 0.9.
        float varientMaxReduction = weaponType.bulletSpeedVarient;
        float varient = Random.Range(1 - varientMaxReduction, 1);
        float newBulletVelocity = bulletSpeed * varient;
        timeAlive *= varient;
        // Reset here so fades and the fall ramp are measured against the varied lifetime, not the
        // one handed in.
        timeAliveMax = timeAlive;
        bulletSpeed = newBulletVelocity;

        if(bulletType.multipleMaterials) {
            GetComponentInChildren<Renderer>().material = bulletType.materialOptions[Random.Range(0, bulletType.materialOptions.Length)];
        }

        if(bulletType.multipleSprites) {
            GetComponentInChildren<SpriteRenderer>().material  = bulletType.spriteOptions[Random.Range(0, bulletType.spriteOptions.Length)];
        }

        // Electric shots do all their hitting at once in Electric and live only for the refresh
        // rate; the Invoke below uses this shorter lifetime.
        if(weaponType.electricShock) {
            timeAlive = weaponType.electricShockRefreshRate;
            Electric();
        }

        // Destroy(this) removes only this component, leaving the spawned object and its other
        // components in the scene.
        if(weaponType.dropsObject) {
            Destroy(this);
        }

        // Per-frame yaw in degrees, random within plus or minus bulletRotationRange; a range of
        // zero gives a straight flight.
        rotationSpeed = Random.Range(-weaponType.bulletRotationRange, weaponType.bulletRotationRange);

        // Expiry ends the bullet through the same destroySelf path as a hit, so explosive rounds
        // still explode when they time out.
        Invoke("destroySelf", timeAlive);
    }


    void Update()
    {
        // Electric bullets only fade here; their hits already happened in Start.
        if(weaponType.electricShock) {
            ElectricUpdate();   
        }
        else if(!weaponType.dropsObject) {
            Projectile();
        }
    }

    void Projectile() {
        timeAlive -= Time.deltaTime;

        Vector3 myPosition = transform.position;
        // The ray is cast at a fixed height of 0.25 rather than the bullet's own height, so the
        // look-ahead stays level even as the bullet falls.
        myPosition.y = 0.25f;

        RaycastHit hit;
        // The ray has no length limit. Each branch below therefore also requires hit.distance to
        // be no more than this frame's travel (bulletSpeed times deltaTime), so a farther hit is
        // ignored until the bullet gets close.
        bool isHit = Physics.Raycast(new Ray(myPosition, transform.TransformDirection(Vector3.forward)), out hit);

        bool iHaveTouchedThisEnemyBeforeAndType = false;

        if(hit.collider != null) {
            //Checks if you can re-hit enemies. Because the bullet is fast it still has multiple raycasts pass through an enemie every hit (which has sometimes been desired, so this is not implemented)
            if(hit.collider.CompareTag("Enemy") && !weaponType.canReHitEnemy) {
                int hitID = hit.collider.GetInstanceID();
                for(int i = 0; i < enemiesHitIDList.Length; i++) {
                    if(enemiesHitIDList[i] == hitID) {
                        iHaveTouchedThisEnemyBeforeAndType = true;
                        Debug.Log("This enemy has already been hit before");
                    }
                }
            }

            //Checks if you are hitting the player
            if(isHit && hit.distance <= bulletSpeed * Time.deltaTime && hit.collider.tag == "Player Rigidbody") {
                // Player hits register only for shooter id 5; the hit player's id is read through
                // the collider's parent.
                if(idOfPlayerWhoShotMe == 5) {
                    hitPlayerID(hit.collider.transform.parent.gameObject.GetComponent<script_playerController>().playerID);
                    destroySelf();
                }
            }

            //Checks if you are hitting an enemie 
            else if(isHit && hit.distance <= bulletSpeed * Time.deltaTime && hit.collider.tag == "Enemy" && !iHaveTouchedThisEnemyBeforeAndType) {
                // Tracked damage is clamped into 0 to enemy health, so stats count only what the
                // enemy could lose. Damage 30 on 12 health records 12, while hitByBullet still
                // receives the full 30.
                float fixedDamage = damage;
                float enemyHealth = hit.collider.GetComponent<script_enemy>().health;
                if(fixedDamage > enemyHealth) {
                    fixedDamage = enemyHealth;
                }
                if(fixedDamage < 0) {
                    fixedDamage = 0;
                }

                if(idOfPlayerWhoShotMe != 5) {
                    global.track_damageDealt[idOfPlayerWhoShotMe] += fixedDamage;
                }

                // The per-category stat is updated for every shooter id, including 5.
                global.track_damageDealt_weaponSpecific[weaponType.catagory] += fixedDamage;

                script_enemy enemyScript = hit.collider.GetComponent<script_enemy>();


                // Applies holy fire, makeover and haircut before the bullet damage is dealt.
                randomChecksWhenHittingEnemy(enemyScript);

                enemyScript.hitByBullet(damage);
                enemyScript.lastShotPosition = positionOfPlayerWhoShotMe;
                enemyScript.lastShotExplosive = weaponType.explosive;
                enemyScript.addKnockback(knockbackDirection, knockbackAmount);
                // Fire, ice and acid each keep the larger of the enemy's current and the weapon's
                // duration and strength, so a weaker hit never shortens or softens an effect
                // already running.
                if(weaponType.isFire) {
                    enemyScript.onFire = true;
                    if(enemyScript.time_onFire < weaponType.time_onFire) {
                        enemyScript.time_onFire = weaponType.time_onFire;
                    }
                    if(enemyScript.damage_onFire < weaponType.damage_onFire) {
                        enemyScript.damage_onFire = weaponType.damage_onFire;
                    }
                }

                if(weaponType.isIce)
                {
                    enemyScript.onIce = true;
                    if(enemyScript.time_onIce < weaponType.time_onIce)
                    {
                        enemyScript.time_onIce = weaponType.time_onIce;
                    }
                    if(enemyScript.percentSlowed_onIce < weaponType.percentSlowed_onIce)
                    {
                        enemyScript.percentSlowed_onIce = weaponType.percentSlowed_onIce;
                    }
                }

                if(weaponType.isAcid)
                {
                    enemyScript.onAcid = true;
                    if(enemyScript.time_onAcid < weaponType.time_onAcid)
                    {
                        enemyScript.time_onAcid = weaponType.time_onAcid;
                    }
                    if(enemyScript.percentWeakened_onAcid < weaponType.percentWeakened_onAcid)
                    {
                        enemyScript.percentWeakened_onAcid = weaponType.percentWeakened_onAcid;
                    }
                }

                // Each enemy uses up one pierce and the last one destroys the bullet. Otherwise
                // the enemy's ID is appended so that later frames of this bullet skip it.
                enemyHitCount--;
                if(enemyHitCount <= 0) {
                    destroySelf();
                }
                else {
                    // Arrays are fixed size, so the list is rebuilt one longer, with the old IDs
                    // copied over and the new ID in the last slot.
                    int[] tempList = enemiesHitIDList;
                    enemiesHitIDList = new int[tempList.Length + 1];
                    for(int i = 0; i < tempList.Length; i++) {
                        enemiesHitIDList[i] = tempList[i];
                    }
                    enemiesHitIDList[enemiesHitIDList.Length - 1] = hit.collider.GetInstanceID();
                }
            }

            else if(isHit && hit.distance <= bulletSpeed * Time.deltaTime && hit.collider.tag == "Ramrod") {
                // A Ramrod hit always stops the bullet, with no pierce or ricochet.
                hit.collider.GetComponent<script_ramrod>().hitByBullet(damage);
                destroySelf();
            }
            else if(isHit && hit.distance <= bulletSpeed * Time.deltaTime && hit.collider.tag == "Wall") {
                if(ricochetTimes <= 0) {
                    destroySelf();
                }
                else {
                    ricochetTimes --;
                    float currentRotation;
                    Vector3 currentRotationVector = transform.rotation.eulerAngles;
                    currentRotation = currentRotationVector.y;
                    Vector3 wallRotation = hit.collider.gameObject.transform.rotation.eulerAngles;

                    // Reflects the heading by yaw alone. A wall with zero Y rotation flips the Z
                    // part of the direction (30 becomes 150). Any other wall rotation flips the X
                    // part (30 becomes -30, 200 becomes 160), whatever the exact wall angle.
                    float multiplyer = 0f;
                    if(wallRotation.y != 0) {
                        if(currentRotation <= 180) {
                            multiplyer = -180f;
                        }
                        else {
                            multiplyer = 180f;
                        }
                    }

                    currentRotation = 180 - currentRotation + multiplyer;

                    currentRotationVector.y = currentRotation;

                    transform.rotation = Quaternion.Euler(currentRotationVector);
                }
            }
        }

        // Moves along local forward only after the hit checks, so a hit found within this frame's
        // travel is handled before the bullet passes it.
        transform.Translate(Vector3.forward * Time.deltaTime * bulletSpeed);

        // Integer Random.Range excludes 100, so the roll is 0 to 99 and a chance of N rerolls the
        // spin on N+1 of 100 frames.
        if(weaponType.randomRotationChange && Random.Range(0,100) <= weaponType.randomRotationChangeChance) {
            rotationSpeed = Random.Range(-weaponType.bulletRotationRange, weaponType.bulletRotationRange);
        }

        transform.rotation *= Quaternion.Euler(new Vector3(0, rotationSpeed, 0));

        if(weaponType.boomerang) {
            if(boomerang_timeBeforeTurn > 0) {
                boomerang_timeBeforeTurn -= Time.deltaTime;
            }
            else if(boomerang_timeBeforeTurn <= 0 && boomerang_timeBeforeTurn > -999) {
                transform.rotation *= Quaternion.Euler(new Vector3(0, 180, 0));
                boomerang_timeBeforeTurn = -1000;
            }
        }
        
        
        //Control FALL speed
        float timeAliveFloat = (timeAliveMax - timeAlive) / timeAliveMax;            
        float newFallSpeed = fallSpeed * timeAliveFloat * Time.deltaTime;
        

        transform.position += new Vector3(0, newFallSpeed, 0);

        //Destroy yourself when you hit the ground
        if(transform.position.y <= -0.5f) {
            destroySelf();
        }

        //Control the fade off of the bullet
        if(fadeSprite) {
            // Alpha falls linearly from 1 to 0 over the varied lifetime; the white tint keeps the
            // sprite's own colours.
            float alpha = timeAlive / timeAliveMax;
            GetComponentInChildren<SpriteRenderer>().color = new Color(1,1,1,alpha);
        }
    }

    /// <summary>
    /// Resolves a whole chain hit in one call from Start. It strikes the enemy straight ahead and
    /// stretches this object's sprite from the bullet to it. It then hops to further enemies within
    /// reach, spawning a connector for each hop.
    /// </summary>
    private void Electric() {
        GameObject[] enemyList = GameObject.FindGameObjectsWithTag("Enemy");

        // With no enemies at all the shot just ends, without an ammo refund.
        if(enemyList.Length == 0) {
            destroySelf();
            return;
        }

        List<int> enemyIDsHit = new List<int>();

        Vector3 electricOrigin = Vector3.zero;
        Vector3 electricDestination = Vector3.zero;

        //Shoot the first one in front of the bullet, and set it as the electrics origin
        RaycastHit hit;
        bool isHit = Physics.Raycast(new Ray(transform.position, transform.forward), out hit);

        // The first target must be the first thing the forward ray hits, must be tagged Enemy and
        // must be within electricShockReach, measured centre to centre.
        if(isHit && Vector3.Distance(transform.position, hit.collider.gameObject.transform.position) <= weaponType.electricShockReach && hit.collider.gameObject.CompareTag("Enemy")) {
            electricDestination = hit.collider.gameObject.transform.position;
            electricDestination.y = 0.25f;

            enemyIDsHit.Add(hit.collider.gameObject.GetInstanceID());

            electricOrigin = hit.collider.gameObject.transform.position;
            electricOrigin.y = 0.25f;
            hit.collider.GetComponent<script_enemy>().hitByBullet(damage);
            hit.collider.GetComponent<script_enemy>().lastShotPosition = positionOfPlayerWhoShotMe;
            
            electric_audioSource.clip = weaponType.electricalSound;
            electric_audioSource.Play();
        }
        else {
            // A miss returns one round to the shooter's currently selected weapon clip, except for
            // shooter id 5.
            destroySelf();
            if(idOfPlayerWhoShotMe != 5) {
                global.player_ammoInClip[idOfPlayerWhoShotMe, global.player_weaponInventorySelected[idOfPlayerWhoShotMe]] ++;
            }
            return;
        }

        // The first two child SpriteRenderers supply the materials that ElectricUpdate fades, so
        // the object needs at least two.
        SpriteRenderer[] spriteEffect = base.gameObject.GetComponentsInChildren<SpriteRenderer>();
        electric_material[0] = spriteEffect[0].material;
        electric_material[1] = spriteEffect[1].material;

        Vector3 origin = transform.position;
        Vector3 hitEnemy = electricDestination;

        // LookRotation aims Z at the enemy, and the -90 yaw turns the local X axis onto that line,
        // so an X scale equal to the distance stretches the sprite along it.
        Quaternion rotation = Quaternion.LookRotation(hitEnemy - origin);
        rotation *= Quaternion.Euler(new Vector3(0, -90, 0));


        gameObject.transform.rotation = rotation;

        Vector3 scale = transform.localScale;
        scale.x = Vector3.Distance(origin, hitEnemy);

        transform.localScale = scale;

        // The count starts at 1 because the first enemy is already hit, so electricShockEnemyCount
        // covers the whole chain; each pass adds at most one enemy.
        for(int i = 1; i < weaponType.electricShockEnemyCount; i++) {
            GameObject[] enemyList2 = GameObject.FindGameObjectsWithTag("Enemy");
            // Scans a fresh enemy list from a random index and wraps to 0, stopping on returning
            // to the start. Setting u to 100 is how the loop exits, both after a full lap and
            // after a hit.
            int randomStart = Random.Range(0, enemyList2.Length); 
            bool flag = false;
            for(int u = randomStart; u < 100; u++) {
                if(u >= enemyList2.Length) {
                    u = 0;
                }

                if(flag && u == randomStart) {
                    u = 100;
                }
                else {
                    flag = true;

                    // Reach is measured from the previous link, not the bullet, so the chain can
                    // travel hop by hop.
                    if(Vector3.Distance(enemyList2[u].transform.position, electricOrigin) <= weaponType.electricShockReach) {
                        bool hitIt = false;
                        for(int k = 0; k < enemyIDsHit.Count; k++) {
                            if(enemyList2[u].GetInstanceID() == enemyIDsHit[k]) {
                                hitIt = true;
                            }
                        }

                        if(!hitIt) {
                            Vector3 newDestination = enemyList2[u].transform.position;
                            newDestination.y = 0.25f;

                            Vector3 dirToSphere = newDestination - electricOrigin;
                            RaycastHit boltHit;
                            // A link is dropped only if the first collider on the ray toward the
                            // enemy is a Wall; any other first hit, including the enemy itself,
                            // lets it through.
                            bool wallInTheWay = Physics.Raycast(new Ray(electricOrigin, dirToSphere), out boltHit);

                            if(!wallInTheWay || !boltHit.collider.gameObject.CompareTag("Wall")) {
                                enemyIDsHit.Add(enemyList2[u].GetInstanceID());

                                enemyList2[u].GetComponent<script_enemy>().hitByBullet(damage);
                                enemyList2[u].GetComponent<script_enemy>().lastShotPosition = positionOfPlayerWhoShotMe;

                                // Copies this object's scale with X replaced by the hop length,
                                // for the connector spawned below.
                                Vector3 localScale = transform.localScale;
                                localScale.x = Vector3.Distance(electricOrigin, newDestination);

                                //Create a new bolt
                                //Make new punch at destination, and set as new origin of the next bolt
                                GameObject boltObject = Instantiate(weaponType.electrickShockObject);
                                script_electricBoltConnector boltScript = boltObject.GetComponent<script_electricBoltConnector>();
                                boltObject.transform.position = electricOrigin;
                                boltObject.transform.localScale = localScale;
                                boltScript.SetRotation(newDestination);
                                // The connector gets this bolt's fade timers so both fade on the
                                // same clock.
                                boltScript.timeAlive = timeAlive;
                                boltScript.timeAliveMax = timeAliveMax;
                                // The newly hit enemy becomes the origin for the next hop.
                                electricOrigin = newDestination;
                                electricOrigin.y = 0.25f;
                                u = 100;
                            }
                        }
                    }
                }

                
            }
        }
    }

    void ElectricUpdate() {
        // Fades at twice real time. timeAlive was reset to the refresh rate in Start while
        // timeAliveMax keeps the varied lifetime. With a refresh of 0.5 and a max of 1, alpha
        // starts at 0.5 and reaches 0 after 0.25 seconds.
        timeAlive -= Time.deltaTime * 2;
        float alpha = timeAlive / timeAliveMax;
        Color originalColor = electric_material[0].color;
        originalColor.a = alpha;
        // Both materials get material 0's colour with the new alpha.
        electric_material[0].color = originalColor;
        electric_material[1].color = originalColor;
    }

    Vector3 GetNextAvailableEnemy(Vector3 position) {
        GameObject[] enemyList = GameObject.FindGameObjectsWithTag("Enemy");
        for(int i = 0; i < enemyList.Length; i++) {
            float distance = Vector3.Distance(position, enemyList[i].transform.position);
            if(distance <= weaponType.electricShockReach) {

            }
        }

        return Vector3.zero;
    }

    void randomChecksWhenHittingEnemy(script_enemy enemyScript) {
        // Holy damage sets a non-holy enemy burning for 999 seconds at a burn damage of at least
        // 1, keeping any higher burn damage already set.
        if(!enemyScript.holy && weaponType.holyDamage) {
            if(enemyScript.damage_onFire < 1f) {
                enemyScript.damage_onFire = 1f;
            }
            enemyScript.time_onFire = 999f;
            enemyScript.onFire = true;
        }

        if(weaponType.makeover) {
            enemyScript.getMakeover();
        }

        if(weaponType.haircut) {
            enemyScript.getHaircut();
        }
    }

    /// <summary>
    /// Single exit for every ending: hit, expiry, ground contact or miss. Dropped objects and
    /// explosions are spawned at the bullet's position before the object is destroyed.
    /// </summary>
    void destroySelf() {
        if(weaponType.spawnsObjectWhenHitsGround) {
            spawnDroppedObject();
        }

        if(weaponType.explosive) {
            //USE PREFABS
            GameObject explosion;
            
            // The weapon's own explosion prefabs take priority, picked at random; otherwise
            // Globals supplies the tiny or the standard one. Damage and shooter id are then passed
            // on to the explosion.
            if(weaponType.explosionObject.Length != 0) {
                int randomValue = Random.Range(0, weaponType.explosionObject.Length);
                explosion = Instantiate(weaponType.explosionObject[randomValue], gameObject.transform.position, gameObject.transform.rotation);
            }
            else if(weaponType.tinyExplosion) {
                explosion = Instantiate(global.tinyExplosionObject, gameObject.transform.position, gameObject.transform.rotation);
            }
            else {
                explosion = Instantiate(global.explosionObject, gameObject.transform.position, gameObject.transform.rotation);
            }
            
            explosion.GetComponent<script_explosion>().damage = weaponType.explosiveDamage;

            explosion.GetComponent<script_explosion>().idOfPlayerWhoShot = idOfPlayerWhoShotMe;
        }

        Destroy(gameObject);
    }

    void spawnDroppedObject() {
        // Dropped objects are placed at ground level (y 0) with no rotation, whatever height the
        // bullet had.
        Vector3 variablePosition = transform.position;
        variablePosition.y = 0;

        Instantiate(weaponType.objectToSpawnWhenHitsGround, variablePosition, Quaternion.Euler(0, 0, 0));
    }

    void hitPlayerID(int playerID) {
        // Plays the first player-hit clip on the Globals AudioSource, shakes the camera by 1,
        // starts the hit timer and subtracts damage from shared player health; any player hit ends
        // a flawless round.
        global.GetComponent<AudioSource>().clip = global.lib_sound_playerHit[0];
        global.GetComponent<AudioSource>().Play();
        global.addCameraShake(1);

        global.player[playerID].GetComponent<script_playerController>().hitTime = global.player_hitTimeMax;
        global.player_health[playerID] -= damage;
        global.flawlessRound = false;
    }
}
