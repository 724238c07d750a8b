using UnityEngine;

public class script_storeBook : MonoBehaviour {
    //==================================
    // Scripts
    //==================================
    private Globals global;

    //==================================
    // vvv SET IN INSPECTOR vvv
    //==================================
    public Animator animator;

    private void Awake() {
        // Needs a scene object named "Globals" with a Globals component, or Awake throws.
        global = GameObject.Find("Globals").GetComponent<Globals>();
    }

    // Update is called once per frame
    private void Update() {
    }
}
