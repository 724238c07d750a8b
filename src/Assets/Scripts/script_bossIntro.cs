/*
 * Plays a boss cutscene. Awake moves the object to the origin and starts the cutscene sound on an
 * added AudioSource. It disables every active camera and canvas, turns off post processing and
 * hides the player, then turns on the camera and canvas found in this object. AnimationEnd spawns
 * the boss, gives it to spawnAIReference, starts boss music and restores the scene.
 * KillAnimationEnd restores the scene too, but only tells spawnAIReference that the boss's death
 * animation ended. bossObject, bossPosition and spawnAIReference are hidden from the inspector, so
 * the code creating this object must set them.
 */
using UnityEngine;

public class script_bossIntro : MonoBehaviour
{
    [HideInInspector]
    public GameObject bossObject;
    [HideInInspector]
    public Vector3 bossPosition;
    [HideInInspector]
    public script_spawnAI spawnAIReference;

    [SerializeField]
    private AudioClip cutsceneSound;
    private Camera animationCamera;
    private Canvas animationCanvas;
    private GameObject globalVolumeObject;
    public void Awake()
    {
        //Reposition to 0,0,0
        transform.position = Vector3.zero;
        // Resetting to the origin means the child camera and canvas sit at their set offsets from
        // the world origin, wherever the cutscene was spawned.
        transform.rotation = Quaternion.Euler(Vector3.zero);

        //Setup Sound
        AudioSource newAudio;
        newAudio = this.gameObject.AddComponent<AudioSource>();
        newAudio.volume = 1f;
        newAudio.clip = cutsceneSound;
        newAudio.playOnAwake = false;
        newAudio.loop = false;
        newAudio.Play();


        //Turn off all other cameras and canvases.
        Camera[] MainCameras;
        Canvas[] MainCanvasses;

        // FindObjectsOfType only returns components on active objects, and this includes the
        // cutscene's own camera and canvas, which get enabled again below.
        MainCameras = GameObject.FindObjectsOfType<Camera>();
        MainCanvasses = GameObject.FindObjectsOfType<Canvas>();

        foreach (Camera eachCamera in MainCameras)
        {
            eachCamera.enabled = false;
        }

        foreach (Canvas eachCanvas in MainCanvasses)
        {
            eachCanvas.enabled = false;
        }

        //Turn off Post Processing
        GameObject.Find("Globals").GetComponent<Globals>().ActivatePostProcessing(false);

        FindObjectOfType<Globals>().hidePlayer = true;

        //Turn on this animation's cameras
        animationCamera = gameObject.GetComponentInChildren<Camera>();
        // GetComponentInChildren also searches this object itself and returns the first match.
        // Without a camera or canvas these lines throw.
        animationCanvas = gameObject.GetComponentInChildren<Canvas>();
        animationCanvas.enabled = true;
        animationCamera.enabled = true;
    }
    public void AnimationEnd()
    {
        GameObject boss = GameObject.Instantiate(bossObject, bossPosition, transform.rotation);
        // spawnAI now tracks the boss through this reference.
        spawnAIReference.bossObject = boss;

        FindObjectOfType<script_musicControl>().PlayBossMusic();

        Destroy(animationCamera);
        Destroy(animationCanvas);

        //Activate Cameras and canvases
        Camera[] MainCameras;
        Canvas[] MainCanvasses;

        MainCameras = GameObject.FindObjectsOfType<Camera>();
        // Every active camera and canvas is enabled, including ones that were already disabled
        // before the cutscene.
        MainCanvasses = GameObject.FindObjectsOfType<Canvas>();

        foreach (Camera eachCamera in MainCameras)
        {
            eachCamera.enabled = true;
        }

        foreach (Canvas eachCanvas in MainCanvasses)
        {
            eachCanvas.enabled = true;
        }

        //Turn on Post Processing
        GameObject.Find("Globals").GetComponent<Globals>().ActivatePostProcessing(true);

        FindObjectOfType<Globals>().hidePlayer = false;

        // Destroying this object also removes its child camera, canvas and the added AudioSource.
        Destroy(this.gameObject);
    }
    public void KillAnimationEnd()
    {
        // spawnAI is told before the scene is restored, and no boss is spawned on this path.
        spawnAIReference.BossKilledAnimationEnd();
        Destroy(animationCamera);
        Destroy(animationCanvas);

        //Activate Cameras and canvases
        Camera[] MainCameras;
        Canvas[] MainCanvasses;

        MainCameras = GameObject.FindObjectsOfType<Camera>();
        MainCanvasses = GameObject.FindObjectsOfType<Canvas>();

        foreach (Camera eachCamera in MainCameras)
        {
            eachCamera.enabled = true;
        }

        foreach (Canvas eachCanvas in MainCanvasses)
        {
            eachCanvas.enabled = true;
        }

        //Turn on Post Processing
        GameObject.Find("Globals").GetComponent<Globals>().ActivatePostProcessing(true);

        FindObjectOfType<Globals>().hidePlayer = false;

        Destroy(this.gameObject);
    }
}
