/*
 * Fades a set of scenery objects to see-through while a player or enemy is inside this trigger,
 * and back to solid when they leave. While alpha is below 1, each object shows its matching
 * transparent material. The alpha moves between 0.1 and 1 at 4 per second, and each original
 * material returns once alpha reaches 1.
 */
using UnityEngine;

public class script_seeThroughTrigger : MonoBehaviour
{

    public GameObject[] objectsToChange;

    /// <summary>
    /// Matched to objectsToChange by index, so it needs the same length and order.
    /// </summary>
    [SerializeField]
    private Material[] transparentMat;

    /// <summary>
    /// Read in Start through each renderer's material property, which gives that renderer its own
    /// material instance.
    /// </summary>
    private Material[] originalMaterial;

    float minAlpha = 0.1f;
    float currentAlpha = 1;
    float alphaChangeSpeed = 4;

    private MeshRenderer[] objectRenderers;
    private bool invisible;

    private void Start()
    {
        int length = objectsToChange.Length;
        originalMaterial = new Material[length];
        objectRenderers = new MeshRenderer[length];
        for (int i = 0; i < objectsToChange.Length; i++)
        {
            objectRenderers[i] = objectsToChange[i].GetComponent<MeshRenderer>();
            originalMaterial[i] = objectRenderers[i].material;
        }

        // Starts faded. OnTriggerStay sets invisible again on each physics step while someone is
        // inside, so the reset after 0.4 seconds only lasts if nobody is.
        invisible = true;
        Invoke("SetInvisibleBack", 0.4f); // You start far so it covers you at first
    }

    private void Update()
    {
        #region Check Which Direction
        if (invisible)
        {
            if (currentAlpha > minAlpha)
            {
                // Falling from 1 to 0.1 at 60 fps takes about 14 frames: 0.9 / (4 / 60) ≈ 13.5.
                currentAlpha -= Time.deltaTime * alphaChangeSpeed;
            }
            else
            {
                currentAlpha = minAlpha;
            }
        }
        else
        {
            if (currentAlpha < 1)
            {
                currentAlpha += Time.deltaTime * alphaChangeSpeed;
            }
            else
            {
                currentAlpha = 1;
            }
        }
        #endregion

        if (currentAlpha >= 1)
        {
            for (int i = 0; i < objectsToChange.Length; i++)
            {
                objectRenderers[i].material = originalMaterial[i];
            }
        }
        else
        {
            for (int i = 0; i < objectsToChange.Length; i++)
            {
                objectRenderers[i].material = transparentMat[i];
            }
        }

        // The alpha is written to the transparentMat entries themselves, not to copies.
        if (currentAlpha < 1)
        {
            for (int i = 0; i < objectsToChange.Length; i++)
            {
                Color temp = transparentMat[i].color;
                temp.a = currentAlpha;
                transparentMat[i].color = temp;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if(((other.tag == "Player Rigidbody") || other.tag == "Enemy"))
        {
            invisible = true;
        }
    }

    /// <summary>
    /// If someone else is still inside, OnTriggerStay sets invisible back to true on the next
    /// physics step.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if ((other.tag == "Player Rigidbody") || (other.tag == "Enemy"))
        {
            invisible = false;
        }
    }

    private void SetInvisibleBack()
    {
        invisible = false;
    }
}
