/*
 * Plays the launch intro before gameplay. Awake reads the planet choice that script_mapSelect
 * wrote to launchSequence_planetInfo and applies its material and rotation to the planet model.
 * Start hides the HUD and main camera and turns post-processing off. After timeAlive seconds,
 * selfDestroy restores them, clears launchSequence_playing in Globals, spawns the crash object and
 * removes itself.
 */
using System.IO;
using UnityEngine;

public class script_launchSequence : MonoBehaviour
{
    [SerializeField] float timeAlive;
    [SerializeField] GameObject crashObject;
    [SerializeField] GameObject planetObject;
    [SerializeField] Material[] planetMats;

    Camera gameCamera;
    Canvas hud;
    Globals global;

    class PlanetInfo
    {
        public int planetID;
        public Quaternion planetRotation;
    }

    void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();

        string dataAsJson = File.ReadAllText(Application.dataPath + "/launchSequence_planetInfo");
        var planetInfo = JsonUtility.FromJson<PlanetInfo>(dataAsJson);

        // planetID indexes planetMats, so the array needs an entry for every planet ID the maps
        // use.
        planetObject.GetComponent<MeshRenderer>().material = planetMats[planetInfo.planetID];
        planetObject.transform.rotation = planetInfo.planetRotation;
    }

    void Start()
    {
        hud = GameObject.Find("HUD").GetComponent<Canvas>();
        gameCamera = GameObject.Find("Camera").GetComponent<Camera>();

        hud.enabled = false;
        gameCamera.enabled = false;

        global.ActivatePostProcessing(false);

        Invoke("selfDestroy", timeAlive);
    }

    void selfDestroy()
    {
        hud.enabled = true;
        gameCamera.enabled = true;

        global.ActivatePostProcessing(true);
        global.launchSequence_playing = false;

        Instantiate(crashObject);
        Destroy(gameObject);
    }
}
