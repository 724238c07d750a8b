/*
 * Shows queued notices one at a time, with title, description and background. Each one is taken
 * from the end of the shared Globals list, so the newest shows first. Each display plays a sound,
 * fades in, fades out after three seconds and checks for the next notice at four seconds. The
 * panel hides when the list is empty.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class script_notice : MonoBehaviour
{
    Globals global;

    [SerializeField] TextMeshProUGUI titleText;
    [SerializeField] TextMeshProUGUI descriptionText;
    [SerializeField] Image backgroundImage;
    AudioSource noticeSound;

    private float fadeAlpha;
    private Color fadeColor = new Color(1,1,1,0);

    void Awake(){
        global = GameObject.Find("Globals").GetComponent<Globals>();

        HideNotice();

        noticeSound = this.gameObject.GetComponent<AudioSource>();
    }

    void Start(){
        if(global.noticeQueue.Count > 0){
            DisplayNotice(global.noticeQueue[global.noticeQueue.Count-1]); 
        }
    }

    void DisplayNotice(Globals.Notice notice){
        Debug.Log("Displaying Notice " + notice.title);

        titleText.text = notice.title;
        descriptionText.text = notice.description;

        titleText.enabled = true;
        descriptionText.enabled = true;

        backgroundImage.enabled = true;

        // Removed as it is shown, so CheckNext sees only the notices still waiting.
        global.noticeQueue.RemoveAt(global.noticeQueue.Count-1);

        noticeSound.Play();

        FadeIn();

        fadeAlpha = 0;

        Invoke("CheckNext", 4f);
        Invoke("FadeOut", 3f);
    }

    void CheckNext(){
        if(global.noticeQueue.Count > 0){
            DisplayNotice(global.noticeQueue[global.noticeQueue.Count-1]); 
        }else{
            HideNotice(); // no more notices
        }
    }

    void FadeIn(){
        // Alpha rises by four per second, so full opacity takes about a quarter second; the method
        // reschedules itself one frame-length later until alpha reaches 1.
        fadeAlpha += Time.deltaTime * 4;

        if(fadeAlpha < 1){
            Invoke("FadeIn", Time.deltaTime);
        }else{
            fadeAlpha = 1;
        }

        fadeColor.a = fadeAlpha;

        titleText.color = fadeColor;
        descriptionText.color = fadeColor;
        backgroundImage.color = fadeColor;
    }

    void FadeOut(){
        // Alpha falls by one per second, so a full fade takes about a second and ends before
        // CheckNext runs at four seconds.
        fadeAlpha -= Time.deltaTime;

        if(fadeAlpha > 0){
            Invoke("FadeOut", Time.deltaTime);
        }else{
            fadeAlpha = 0;
        }

        fadeColor.a = fadeAlpha;

        titleText.color = fadeColor;
        descriptionText.color = fadeColor;
        backgroundImage.color = fadeColor;
    }

    void HideNotice(){
        titleText.enabled = false;
        descriptionText.enabled = false;

        backgroundImage.enabled = false;
    }
}
