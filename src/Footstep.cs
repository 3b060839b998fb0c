using UnityEngine;

/* Footstep script for Gavler */

public class Footstep : MonoBehaviour
{
    private float fadecounter;

    private float fadetime = 7.5f;// time it takes for the step to fully disappear
    public float alphaIntensity = 0.3f;
    private int frameCounter;


    public bool twoDmode;
    public Renderer quadRenderer;
    public Material footmaterial;

    public bool threeDmode = true;

    public Renderer sphererenderer;
    public Material spherematerial;


    // Use this for initialization
    void Start()
    {
        if (twoDmode)
        {
            // Each footprint gets its own material copy, so fading one does not change the shared
            // asset.
            quadRenderer.material = new Material(footmaterial);
        }
        else
        {
            // The renderer for an unused mode is destroyed with its object.
            Destroy(quadRenderer.transform.gameObject);
        }

        if (threeDmode)
        {
            sphererenderer.material = new Material(spherematerial);
        }
        else
        {
            Destroy(sphererenderer.transform.gameObject);
        }


    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        fadecounter += Time.fixedDeltaTime;// counts the seconds

        frameCounter++;//increase Framecounter

        if (frameCounter % 10 == 0)
        {// every 10th frame
            // Alpha falls linearly from alphaIntensity to 0 over fadetime: with 0.3 and 7.5, it is
            // 0.15 at 3.75 s. It is updated every 10th physics step, using footmaterial's RGB for
            // both renderers.
            Color temp = new Color(footmaterial.color.r, footmaterial.color.g, footmaterial.color.b, ((alphaIntensity / fadetime) * (fadetime - fadecounter)));
            if (twoDmode)
            {
                quadRenderer.material.color = temp;//set alpa value for material
            }
            if (threeDmode)
            {
                sphererenderer.material.color = temp;//set alpa value for material
            }
        }

        // Removed once fadetime has passed.
        if (fadecounter > fadetime)
        {
            Destroy(this.gameObject);
        }

    }

    // The material copies made in Start are not freed with the footprint.
    void OnDestroy()
    {
        if (twoDmode) Destroy(quadRenderer.material);
        if (threeDmode) Destroy(sphererenderer.material);
    }
}
