/*
 * Runs a timed bomb that rides above the player carrying it or rests at a fixed height, and shows
 * its seconds left in floating text. It beeps once a second. It also shares its object and
 * position through Globals for other scripts. When time runs out, it spawns an explosion and
 * clears the bomb flags. Drop-off spots within 1 unit are marked exploded before the bomb destroys
 * itself.
 */
using UnityEngine;
using TMPro;

public class script_bomb : MonoBehaviour
{
    private Globals global;
    public GameObject bombObject;
    public GameObject textObject;
    [HideInInspector]
    public float timeLeft;
    public GameObject explosionObject;
    [SerializeField]
    private float distanceAboveHead;
    [SerializeField]
    private float bombTimeBeforeExplosion;
    public AudioSource beepSound;
    private GameObject[] dropOffSpots;

    private void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();
        // Drop-off spots are found once here, so spots created later are never checked.
        dropOffSpots = GameObject.FindGameObjectsWithTag("Bomb Dropoff");
        // Beeps start at once and repeat every second until this component is destroyed.
        InvokeRepeating("makeBeepSound", 0.0f, 1.0f);
    }

    void Start()
    {
        // script_bombDropoff polls this flag to show its markers.
        global.bombExists = true;
        global.bombObject = this.gameObject;
        timeLeft = bombTimeBeforeExplosion;
    }

    void Update()
    {
        if (global.bombHeld)
        {
            // While bombHeld is true, Globals must also hold playerHoldingBomb.
            Vector3 bombPosition = global.playerHoldingBomb.transform.position;
            bombPosition.y += distanceAboveHead;
            bombObject.transform.position = bombPosition;
        }
        else
        {
            Vector3 bombPosition = bombObject.transform.position;
            // When nothing carries it, the bomb is pinned at height 0.25 and keeps its x and z.
            bombPosition.y = 0.25f;
            bombObject.transform.position = bombPosition;
        }
        global.bombLocation = bombObject.transform.position;
        //Countdown
        timeLeft -= Time.deltaTime;

        //Move Text 
        float timerTextYOffset = 0.3f;
        Vector3 textPosition = global.bombLocation;
        textPosition.y += timerTextYOffset;
        textObject.transform.position = textPosition;

        TextMeshPro textMesh = textObject.GetComponent<TextMeshPro>();
        // Rounded to the nearest whole second, so 2.6 seconds shows 3 and the display reads 0 in
        // the last half second.
        textMesh.text = Mathf.RoundToInt(timeLeft).ToString();
        //Detonate
        if (timeLeft <= 0) //Explode
        {
            Instantiate(explosionObject, global.bombLocation, this.transform.rotation);
            global.bombExists = false;
            global.bombHeld = false;
            // This runs before Destroy so bombObject's final position is used for the distance
            // checks.
            destroyCloseDropoffs();
            Destroy(this.gameObject);
        }
    }

    void makeBeepSound()
    {
        beepSound.Play();
    }

    void destroyCloseDropoffs()
    {
        for (int i = 0; i < dropOffSpots.Length; i++)
        {
            //Check Distances
            if (Vector3.Distance(bombObject.transform.position, dropOffSpots[i].transform.position) <= 1f)
            {
                dropOffSpots[i].GetComponent<script_bombDropoff>().exploded = true;
                dropOffSpots[i].GetComponent<script_bombDropoff>().UpdateMaterial();
            }
        }
    }
}
