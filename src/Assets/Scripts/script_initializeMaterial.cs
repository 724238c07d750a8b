/*
 * On Awake, puts the texture onto the material as its main texture, then destroys its own object.
 */
using UnityEngine;

public class script_initializeMaterial : MonoBehaviour
{
    [SerializeField] Material mat;
    [SerializeField] Texture texture;

    private void Awake()
    {
        mat.mainTexture = texture;
        Destroy(gameObject);
    }
}
