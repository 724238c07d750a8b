/*
 * Cycles this object's material emission map and base map through arrays of texture frames. Start
 * caches the renderer's material and shows frame 0 of each enabled track. Update counts a timer of
 * 1 down by animationSpeed per second; each time it runs out, every enabled track moves to its
 * next frame and wraps back to frame 0 after the last one.
 */
using UnityEngine;

public class script_animatedTexture : MonoBehaviour
{
    [Header("Base Information")]

    private GameObject thisObject;
    private Material baseMaterial;
    public bool emmisionAnimated = false;
    public bool textureAnimated = false;
    /// <summary>
    /// Timer units used per second against a timer of 1, so a speed of 4 gives a new frame every
    /// 0.25 seconds, and 0 stops the animation.
    /// </summary>
    public float animationSpeed;

    [Header("Sprites")]

    public Texture[] emmisionSprites;
    public Texture[] textureSprites;

    private float animationTimeMax;
    private float animationTime;
    private int currentFrame_emmision = 0;
    private int currentFrame_texture = 0;

    // Start is called before the first frame update
    void Start()
    {
        animationTimeMax = 1f;
        animationTime = animationTimeMax;

        currentFrame_emmision = 0;
        currentFrame_texture = 0;
        thisObject = this.gameObject;
        // Renderer.material gives this renderer its own material instance, so the texture swaps
        // don't reach other objects that share the asset.
        baseMaterial = thisObject.GetComponent<MeshRenderer>().material;
        if (emmisionAnimated)
        {
            // An enabled track needs at least one frame, or indexing 0 here throws.
            baseMaterial.SetTexture("_EmissionMap", emmisionSprites[0]);
        }
        if (textureAnimated)
        {
            baseMaterial.SetTexture("_BaseMap", textureSprites[0]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (animationSpeed < 0)
        {
            animationSpeed = 0;
        }

        animationTime -= Time.deltaTime * animationSpeed;
        if (animationTime <= 0)
        {
            // The timer resets to full and any overshoot is dropped, so at most one frame advances
            // per Update.
            animationTime = animationTimeMax;
            if (emmisionAnimated)
                updateEmmisionMap();
            if (textureAnimated)
                updateTextureMap();
        }

    }
    void updateEmmisionMap()
    {
        currentFrame_emmision += 1;
        // With 3 frames the index goes 1, 2, 0, 1, and so on.
        if (currentFrame_emmision >= emmisionSprites.Length)
            currentFrame_emmision = 0;
        baseMaterial.SetTexture("_EmissionMap", emmisionSprites[currentFrame_emmision]);
    }

    void updateTextureMap()
    {
        currentFrame_texture += 1;
        if (currentFrame_texture >= textureSprites.Length)
            currentFrame_texture = 0;
        baseMaterial.SetTexture("_BaseMap", textureSprites[currentFrame_texture]);
    }
}
