using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_spawnAI : MonoBehaviour {
    //==================================
    // Scripts
    //==================================
    private Globals global;

    //==================================
    // vvv SET IN INSPECTOR vvv
    //==================================
    [SerializeField] private GameObject cashObject;

    //==================================
    // Wave Increases
    //==================================
    [Header("Wave Increases")]
    public float enemyHealthBoostPerWave;

    //==================================
    // Spawn Boundaries
    //==================================
    [Header("Spawn Boundaries")]
    public float leftBound; //careful: all these bounds will need to be checked for the BIG map // they're currently set for the medium map
    public float rightBound;
    public float topBound;
    public float bottomBound;
    public Transform[] spawnPositions;

    //==================================
    // Enemy Info
    //==================================
    [Header("Enemy Info")]
    public GameObject[] enemyTypes;
    public int[] enemyIntroductionWave;
    public GameObject[] replacementEnemyTypes;
    public int[] replacementReplacesSlot;
    public int[] replacementFirstWave;

    //==================================
    // Ramrods
    //==================================
    [Header("Ramrod")]
    public GameObject ramrodObject;
    public int ramrodFirstWave;
    private float ramrodTimeBeforeSpawningMax;
    private float ramrodTimeBeforeSpawn;

    //==================================
    // Minibosses
    //==================================
    [Header("Miniboss")]
    public GameObject minibossObject;
    public int minibossFirstWave;
    private int minibossToSpawnThisWave;
    public float minibossWaveIncrease;
    private bool minibossThisWave;
    private float minibossTimeBeforeSpawn;
    private bool minibossSpawned;

    //==================================
    // Store Event 'Train'
    //==================================
    [Header("Train Spawner")]
    [SerializeField] private bool trainDisabled;
    private float trainTimeBeforeNextSpawn = 90;
    public GameObject trainSpawner;

    //==================================
    // Weight Info
    //==================================
    [Header("Weight")]
    public float firstWaveWeight; //This is how many enemies you get in the first wave. !!! Waves after that will be a slope based on the wave number !!!
    public float waveWeightIncrease; //This is the "Slope"

    [Tooltip("What should the wave weight be multiplied by for each player added?")]
    public float playerWeightMultiplier;

    [Tooltip("Slot 0 megawave multiplier per wave.")]
    public float genericEnemySpawnIncrease;

    //==================================
    // Wave Time Info
    //==================================
    [Header("Wave Time Limit")]
    [Tooltip("How long does the spawner have to spawn all enemies per wave?")]
    public float firstWaveTimeLimit;
    [Tooltip("Each wave gets longer than the one before. How many seconds should be added to the wave limit each wave?")]
    public float waveTimeLimitIncrease;

    //==================================
    // Wave Chunk Info
    //==================================
    [Header("Chunks")]
    // The min and Max amount of chunks enemies spawn in
    public int minChunkCountPerWave;
    public int maxChunkCountPerWave;

    //==================================
    // Wave Reward Info
    //==================================
    [Header("Wave Rewards")]
    public float firstWaveReward;
    public float waveRewardIncrease;

    //==================================
    // Intermission Info
    //==================================
    [Header("Intermission")]
    public float firstIntermissionTime;
    public float intermissionTimeMax;
    private float intermissionTime = 0;

    //==================================
    // Bonus Event Info
    //==================================
    //Bomb
    [Header("Bomb")]
    public GameObject bombObject;
    public int[] bombDropsOnWave;

    //==================================
    // Boss Info
    //==================================
    [Header("Boss")]
    [SerializeField] private GameObject bossObjectReference;
    [SerializeField] private GameObject bossIntroObjectReference;
    [SerializeField] private GameObject bossEndObjectReference;

    //added to behind the scenes after spawning.
    [HideInInspector] public GameObject bossObject;
    private GameObject bossIntroObject;
    private GameObject bossEndObject;

    [SerializeField] private Vector3 bossSpawnPosition;

    //==================================
    // Stat Tracking
    //==================================
    private float[] track_playerDamageDealt_startingDamage = new float[4];
    private float[] track_playerDamageDealt = new float[4];
    private int track_playerDamageDealt_bestPlayer = 0;

    //==================================
    // Others
    //==================================
    [Header("Temp")]
    public int currentWave = 10;
    private float waveEndDelaySafety = 1;
    private bool skipAwardingCash;

    private GameObject[] slot_enemyObject;
    private int[] slot_chunkSize;
    private int[] slot_numberOfChunks;
    private float[] slot_timeBetweenChunks;
    private float[] slot_timeBeforeNextChunk;
    private bool[] slot_spawningComplete;

    [HideInInspector] public string state = "IntermissionRun";
    private string lastState = "";

    private script_musicControl musicControl;

    private void Awake() {
        global = GameObject.Find("Globals").GetComponent<Globals>();
        musicControl = GameObject.FindGameObjectWithTag("Music Controller").GetComponent<script_musicControl>();
        intermissionTime = firstIntermissionTime;

        enemyTypesPrivate = (GameObject[])enemyTypes.Clone();
    }

    private void Start() {
        global.intermission = true;

        Invoke("resetTrackedInformation", 0.1f);

        currentWave = 0;
    }

    private void Update() {
        if (global.hub_inHub) {
            return;
        }

        if (state != lastState) {
            lastState = state;
        }

        Invoke(state, 0);
    }

    //==================================
    // States
    //==================================
    private void IntermissionRun() {
        KillAllEnemies();

        foreach (GameObject mine in GameObject.FindGameObjectsWithTag("Player Mine")) {
            Destroy(mine);
        }

        int storeBooksOpen = 0;
        for (int i = 0; i < 4; i++) {
            if (global.store_open[i]) {
                storeBooksOpen++;
            }
        }

        //assure the store jazz is playing if there are store books open
        if (global.intermission && musicControl.storeMusicPlaying == false) {
            if (storeBooksOpen > 0) {
                musicControl.PlayStoreMusic();
            }
        }

        //Stop store music manually if all the store books are closed (this is a safety measure)
        if (storeBooksOpen == 0 && musicControl.storeMusicPlaying == true) {
            if (musicControl.storeMusic_stopTrigger == false) {
                musicControl.StopStoreMusic();
            }
        }

        //Stop store music if we are not in intermission (this is an out of rounds safety measure)
        if (global.intermission == false && musicControl.storeMusicPlaying == true) {
            if (musicControl.storeMusic_stopTrigger == false) {
                musicControl.StopStoreMusic();
            }
        }

        //intermission timer
        intermissionTime -= Time.deltaTime;
        global.hud_displayIntermissionTime(Convert.ToInt32(intermissionTime));

        if (areAllPlayersReady()) {
            intermissionTime = 0;
        }

        intermissionDebug();

        if (intermissionTime <= 0) {
            state = "IntermissionEnd";
        }
    }

    private void IntermissionEnd() {
        resetTrackedInformation();

        currentWave++;
        global.hud_displayWaveCount(currentWave);

        global.intermission = false;

        //close all store books
        global.hud_store_closeAll();

        state = "WaveRun";

        global.resetPlayerReady();

        waveEndDelaySafety = 1;

        global.flawlessRound = true;

        //all round based actions (stops at boss round because it has a special action)
        if (currentWave == 15) {
            state = "BossFightStart";
            global.boss_inBossFight = true;
        }
        else {
            musicControl.PlayRoundMusic();
            createSlots();
            minibossSetWaveInfo();
        }
    }

    private void WaveRun() {
        //Train stuff
        trainCountdown();

        //Miniboss stuff
        if (minibossThisWave) {
            minibossCountdown();
        }

        int enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;

        //Ramrod stuff
        if (currentWave >= ramrodFirstWave) {
            ramrodSpawning();
        }

        string textWriteSlots = "";
        for (int i = 0; i < slot_spawningComplete.Length; i++) {
            string text = "true";
            if (!slot_spawningComplete[i]) {
                text = "false";
            }

            textWriteSlots += string.Format("Slot[{0}] = {1}]\n", i, text);
        }

        global.debugText = textWriteSlots;

        for (int slot = 0; slot < currentWave; slot++) {
            slot_timeBeforeNextChunk[slot] -= Time.deltaTime;

            if (slot_timeBeforeNextChunk[slot] <= 0 && slot_spawningComplete[slot] == false) {
                slot_timeBeforeNextChunk[slot] = slot_timeBetweenChunks[slot];
                slot_numberOfChunks[slot]--;

                for (int i = 0; i < slot_chunkSize[slot]; i++) {
                    spawnEnemy(slot_enemyObject[slot]);
                }

                if (slot_numberOfChunks[slot] <= 0) {
                    slot_spawningComplete[slot] = true;
                }
            }

            //If there are no enemies currently on the map we don't want to wait for a chunk spawn timer to spawn more enemies
            if (enemyCount <= 0) {
                slot_timeBeforeNextChunk[slot] = 0;
            }
        }

        int chunkCompletes = 0;
        for (int i = 0; i < currentWave; i++) { //there are as many slots as there are waves active
            if (slot_spawningComplete[i]) {
                chunkCompletes++;
            }
        }

        //le wai..
        if (waveEndDelaySafety > 0) {
            waveEndDelaySafety -= Time.deltaTime;
        }
        else {
            waveEndDelaySafety = 0;
        }

        if (chunkCompletes == currentWave && enemyCount <= 0 && waveEndDelaySafety <= 0) {
            state = "WaveEnd";
        }
    }

    private void WaveEnd() {
        musicControl.PlayRoundEndMusic();

        intermissionTime = intermissionTimeMax;
        global.intermission = true;
        global.spawnDeadPlayers();

        destroyRamrods();

        //Track Stats
        calculateTrackedInformation();

        if (!skipAwardingCash) {
            Invoke("givePlayersWaveRewards", 0.2f);
        }
        skipAwardingCash = false;

        checkIfBombDrop();

        state = "IntermissionRun";
    }

    public void WaveRestart(int wave) {
        KillAllEnemies();
        musicControl.StopAllMusic();

        foreach (script_cashMoney cashObject in GameObject.FindObjectsOfType<script_cashMoney>()) {
            Destroy(cashObject.gameObject);
        }

        currentWave = wave;
        FindObjectOfType<script_hud_bossHealthbar>().UpdateBossHealth(1);

        skipAwardingCash = true;

        WaveEnd();
    }

    //BOSS FIGHT
    private void BossFightStart() { //All actions that need to be done when the boss timeline is transitioning to enemy fights
        UnityEngine.Debug.Log("Spawning Boss Intro Now");

        //Spawn Boss Intro
        bossIntroObject = Instantiate(bossIntroObjectReference, Vector3.zero, transform.rotation);
        bossIntroObject.GetComponent<script_bossIntro>().bossObject = bossObjectReference;
        bossIntroObject.GetComponent<script_bossIntro>().bossPosition = bossSpawnPosition;
        bossIntroObject.GetComponent<script_bossIntro>().spawnAIReference = this;

        state = "BossIntroRun";
    }

    private void BossIntroRun() { //waits for boss intro timeline to finish
        if (bossIntroObject == null) { //wait for intro to finish
            state = "BossFightRun";
        }
    }

    private void BossFightRun() { //waits for the boss to be killed
        if (bossObject == null) { //boss may (not) exist...
            if (bossEndObject == null) { //and then spawn the ending
                bossEndObject = Instantiate(bossEndObjectReference, Vector3.zero, transform.rotation);
                bossEndObject.GetComponent<script_bossIntro>().spawnAIReference = this;
                BossFightEnd();
            }
        }
    }

    private void BossFightEnd() { //All actions that need to be done when the final boss dies
        KillAllEnemies();
        musicControl.StopBossMusic();
    }


    public void BossKilledAnimationEnd() { //run when the boss outro timeline is completed
        WaveEnd();
    }

    private void intermissionDebug() {

    }

    private void trainCountdown() {
        if (trainDisabled) {
            trainTimeBeforeNextSpawn = 999;
        }
        trainTimeBeforeNextSpawn -= Time.deltaTime;
        if (trainTimeBeforeNextSpawn <= 0) {
            Instantiate(trainSpawner);
            trainTimeBeforeNextSpawn = UnityEngine.Random.Range(60, 120);
        }

        if (UnityEngine.Input.GetKeyDown(KeyCode.T)) {
            trainTimeBeforeNextSpawn = 0;
        }
    }

    private void minibossSetWaveInfo() {
        minibossSpawned = false;
        minibossThisWave = false;
        minibossTimeBeforeSpawn = UnityEngine.Random.Range(1f, 15f);

        if (currentWave >= minibossFirstWave) {
            minibossThisWave = true;
        }

        int waveRelativeMinibossFirstWave = currentWave - minibossFirstWave;
        minibossToSpawnThisWave = Mathf.FloorToInt(1 + (minibossWaveIncrease * waveRelativeMinibossFirstWave));
    }

    private void minibossCountdown() {
        if (minibossThisWave && !minibossSpawned) {
            minibossTimeBeforeSpawn -= Time.deltaTime;
            if (minibossTimeBeforeSpawn <= 0) {
                for (int i = 0; i < minibossToSpawnThisWave; i++) {
                    spawnEnemy(minibossObject);
                }
                minibossSpawned = true;
            }
        }
    }

    private void checkIfBombDrop() {
        for (int i = 0; i < bombDropsOnWave.Length; i++) {
            if (this.currentWave == bombDropsOnWave[i]) {
                if (SceneManager.GetActiveScene().name != "map_shootingRange") {
                    Vector3 bombDropPosition = GameObject.Find("Bomb Drop Location").transform.position;
                    Instantiate(bombObject, bombDropPosition, transform.rotation);
                }
            }
        }
    }

    //==================================
    // Track Stats
    //==================================
    private void calculateTrackedInformation() {
        track_playerDamageDealt_bestPlayer = 0;

        for (int i = 0; i < global.playerCount; i++) {
            track_playerDamageDealt[i] = global.track_damageDealt[i] - track_playerDamageDealt_startingDamage[i];

            if (track_playerDamageDealt[i] > track_playerDamageDealt[track_playerDamageDealt_bestPlayer]) {
                track_playerDamageDealt_bestPlayer = i;
            }
        }

        global.hud_displayTrackedStats(writeTrackedInformationForHud());
    }

    private void resetTrackedInformation() {
        for (int i = 0; i < global.playerCount; i++) {
        }

        global.hud_resetTrackedStats();
    }

    private string writeTrackedInformationForHud() {
        string textWrite = "Damage Dealt\n";

        for (int i = 0; i < global.playerCount; i++) {
            string textStart = "";
            string textEnd = "";
            if (track_playerDamageDealt_bestPlayer == i) { //bold and color the best player's association
                textStart = "<color=lime>";
                textEnd = "</color>";
            }

            textStart += ("Player " + (i + 1).ToString() + ": ");

            if (i < global.playerCount - 1) {
                textEnd += "    ";
            }

            string currentPlayerDamage = Mathf.RoundToInt(track_playerDamageDealt[i]).ToString();

            textWrite += (textStart + currentPlayerDamage + textEnd);
        }

        return textWrite;
    }

    //==================================
    // Enemy Spawning
    //==================================
    private void createSlots() { //Prepare the enimies for the incoming wave
        checkForReplacements(); //end-game enemies

        //Calculate Wave Weight
        float waveWeight = firstWaveWeight + (waveWeightIncrease * (currentWave - 1));
        float weightMultiplier = 1;

        if (global.playerCount > 1) {
            weightMultiplier += (global.playerCount - 1) * playerWeightMultiplier;
        }

        float totalWeight = Mathf.Ceil(waveWeight / currentWave) * weightMultiplier;

        //Ramrod Time Before Spawning
        float timeLeft = firstWaveTimeLimit + (waveTimeLimitIncrease * (currentWave - 1));

        ramrodTimeBeforeSpawningMax = timeLeft / (currentWave / 2);
        ramrodTimeBeforeSpawn = ramrodTimeBeforeSpawningMax;

        //Set up the arrays so they're able to hold information for each slot
        slot_enemyObject = new GameObject[currentWave];
        slot_chunkSize = new int[currentWave];
        slot_numberOfChunks = new int[currentWave];
        slot_timeBetweenChunks = new float[currentWave];
        slot_timeBeforeNextChunk = new float[currentWave];
        slot_spawningComplete = new bool[currentWave];

        for (int slot = 0; slot < currentWave; slot++) {
            slot_spawningComplete[slot] = false;

            //slot 0 = generic
            //slot 1 = spraying & condensed
            //slot 2+ = ...

            //Check to see how many enemies are available
            int enemiesToDecide = 0;
            int rand = UnityEngine.Random.Range(0, 100);
            bool newEnemy = false;
            int indexNewEnemy = 0;

            for (int i = 0; i < enemyTypesPrivate.Length; i++) {
                if (currentWave >= enemyIntroductionWave[i]) {
                    enemiesToDecide += 1;
                }

                if (currentWave == enemyIntroductionWave[i]) {
                    newEnemy = true;
                    indexNewEnemy = i;
                }
            }

            //Pick a random enemy from the available available
            slot_enemyObject[slot] = enemyTypesPrivate[UnityEngine.Random.Range(0, enemiesToDecide)];

            //Slot 0 does the generic should-be-easiest-to-kill of the enemies
            float genericEnemySpawnMultiplier = genericEnemySpawnIncrease * this.currentWave;
            float slotWeight = totalWeight;

            if (slot == 0) {
                slot_enemyObject[slot] = enemyTypesPrivate[0]; //generic Slot0
                slotWeight *= (1 + genericEnemySpawnMultiplier); //bonus enemies the waves after introduing new types to emphasise them.
            }

            //slot 1 focuses on the new enemy type (if there is one)
            if (slot == 1 && newEnemy == true) {
                slot_enemyObject[slot] = enemyTypesPrivate[indexNewEnemy]; //incoming 
            }

            //Calculate the number of enemies in this slot
            float enemyWeight = slot_enemyObject[slot].GetComponentInChildren<script_enemy>().enemyType.spawnWeight;
            int totalEnemiesInSlot = Mathf.CeilToInt(slotWeight / enemyWeight);

            //Calculate the number of chunks to break this slot up into
            int numberOfChunksInSlot = UnityEngine.Random.Range(this.minChunkCountPerWave, this.maxChunkCountPerWave + 1);

            //Mega wave of generic enemies
            if (slot == 0) {
                numberOfChunksInSlot = 3;
            }

            //Calculate the size of each chunk in the slot and save it to an array
            slot_numberOfChunks[slot] = numberOfChunksInSlot;
            slot_chunkSize[slot] = Mathf.CeilToInt((float)totalEnemiesInSlot / numberOfChunksInSlot);

            if (slot_chunkSize[slot] < 1) {
                slot_chunkSize[slot] = 1;
            }

            //Calculate wait time between spawning chunks and save it to the arry
            slot_timeBetweenChunks[slot] = Mathf.CeilToInt(timeLeft / numberOfChunksInSlot);
            slot_timeBeforeNextChunk[slot] = slot_timeBetweenChunks[slot];

            //stop since slot 0 is generic giving it extra time to kill it before accidentally spawning slot 1
            if (slot == 0) {
                slot_timeBeforeNextChunk[slot] = 0;
            }
        }
    }

    private GameObject[] enemyTypesPrivate;
    private void checkForReplacements() {
        for (int i = 0; i < replacementEnemyTypes.Length; i++) {
            if (replacementFirstWave[i] == this.currentWave) {
                int index = replacementReplacesSlot[i];
                enemyTypesPrivate[index] = replacementEnemyTypes[i];
                UnityEngine.Debug.Log("Replaced " + enemyTypes[index].name + " with " + enemyTypesPrivate[index].name);
            }
        }
    }

    private void ramrodSpawning() {
        ramrodTimeBeforeSpawn -= Time.deltaTime;
        if (ramrodTimeBeforeSpawn <= 0) {
            //spawn every set amount of seconds, random up to four seconds
            ramrodTimeBeforeSpawn = ramrodTimeBeforeSpawningMax + UnityEngine.Random.Range(0f, 4f);
            Instantiate(ramrodObject, Vector3.zero, transform.rotation);

            //10% chance to spawn very slow
            if (UnityEngine.Random.Range(0, 100) <= 10) {
                ramrodTimeBeforeSpawn += UnityEngine.Random.Range(8f, 10f);
            }
        }
    }

    //==================================
    // Spawn Enemy
    //==================================
    void spawnEnemy(GameObject enemyObject) {
        int randomizedSpawnPosition = UnityEngine.Random.Range(0, spawnPositions.Length);
        Vector3 randomizedPosition = spawnPositions[randomizedSpawnPosition].position;
        randomizedPosition.y = 0.25f;

        GameObject currentEnemyCreated = Instantiate(enemyObject, randomizedPosition, transform.rotation);

        currentEnemyCreated.GetComponentInChildren<script_enemy>().healthBonus = (currentWave - 1) * enemyHealthBoostPerWave;
    }

    //==================================
    // Economy
    //==================================
    private void destroyRamrods() {
        GameObject[] ramrodList = GameObject.FindGameObjectsWithTag("Ramrod");
        foreach (GameObject ramrod in ramrodList) {
            ramrod.GetComponent<script_ramrod>().destroySelf();
        }
    }

    private void givePlayersWaveRewards() {
        // Give player money
        int rewardPerPlayerFull = Convert.ToInt32((firstWaveReward + (waveRewardIncrease * (currentWave - 1))) / 7);

        if (global.flawlessRound) {
            rewardPerPlayerFull *= 2;
            global.flawlessVictory();
        }

        global.addMoneyToQueue(rewardPerPlayerFull);
    }

    private bool areAllPlayersReady() {
        for (int i = 0; i < global.playerCount; i++) {
            if (global.player_readyForWave[i] == false) {
                return false;
            }
        }
        return true;
    }

    //==================================
    // External Functions (For Persistent Scripts Like Cheat Console)
    //==================================
    private void KillAllEnemies() {
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
            script_enemy enemyScript = enemy.GetComponent<script_enemy>();
            enemyScript.skipDeathObject = true;
            enemyScript.health = 0;
        }
    }

    public void externalSpawnEnemy(GameObject enemyObject, int count) {
        for (int i = 0; i < count; i++) {
            spawnEnemy(enemyObject);
        }
    }
}
