/*
 * Fades an object's child materials, shadow quad, particle emission and trail length by the
 * squared distance from it to the Player. After StartUp has copied the materials and randomized
 * texture and yaw, FixedUpdate recomputes the targets every few physics steps and applies them. A
 * scout collision raised by the attached trigger starts ScoutFade, which takes over through the
 * regularCalculate flag, shows the object fully and then fades it back to its distance-based look.
 * Progress of that fade pauses outside the MAP and TUTORIAL states.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceFader : GameStatusListenerMono
{
    public Texture[] myTextures;
    public float[] randomRotations;

    /// <summary>
    /// Both thresholds are compared against squared distance, so they are in squared world units.
    /// </summary>
    private float maxdistance;
    private float mindistance;
    public Transform target;
    /// <summary>
    /// interval counts FixedUpdate steps between recalculations; CalculateTransparency sets it to 5
    /// when the player is near and 20 otherwise.
    /// </summary>
    private int framecounter = 0;
    private int interval = 20;
    public Transform myQuad;

    private MeshRenderer shadowProjector;
    private Material shadowMaterial;

    public ParticleSystem[] allParticles;
    public TrailRenderer[] allTrailrenderers;

    private bool isActive;

    /// <summary>
    /// Material copies made in StartUp; ApplyTransparency recolours every entry.
    /// </summary>
    private List<Material> fadingMaterials = new List<Material>();

    /// <summary>
    /// regularCalculate hands control between the periodic update in FixedUpdate and the ScoutFade
    /// coroutine, so only one drives the fade at a time. isStarted makes StartUp run once.
    /// </summary>
    private bool regularCalculate = false;
    private bool isStarted = false;
    private Color targetMyColor;
    private float targetParticleRate = 0f;
    private float targetTrailRate = 0f;

    private IDesertFader myTrigger;

    public void Awake ()
    {
        SetupGameStatusListener (GetScripts.GetGameMasterModel());
        maxdistance = 3000;
        mindistance = 150;

        // The scout event comes from a DesertEventTrigger, or else a BorderPatrolCollision; with
        // neither, only the distance fade runs and an error is logged.
        myTrigger = this.GetComponent<DesertEventTrigger> ();
        if (myTrigger != null)
        {
            myTrigger.OnScoutCollision += StartScoutFade;
        }
        else
        {
            myTrigger = this.GetComponent<BorderPatrolCollision> ();
            if (myTrigger != null)
            {
                myTrigger.OnScoutCollision += StartScoutFade;
            }
            else
            {
                Debug.LogError ("Can't get an IDesertFader on: " + this.gameObject.name);
            }
        }
    }

    public void OnDestroy()
    {
        if (myTrigger != null)
        {
            myTrigger.OnScoutCollision -= StartScoutFade;
        }
        TearDownGameStatusListener();
    }

    public void OnDisable()
    {
        // Re-arms the periodic fade for the next enable, in case a ScoutFade run had switched it
        // off.
        regularCalculate = true;
    }

    public void OnEnable ()
    {
        // Sets up on first use and applies the distance fade at once instead of waiting for the
        // next interval.
        StartUp();
        CalculateTransparency();
        ApplyTransparency(targetMyColor, targetParticleRate, targetTrailRate);
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        // isActive pauses fade progress in ScoutFade outside the MAP and TUTORIAL states.
        if (newState == GameMasterModel.GameStates.MAP ||newState == GameMasterModel.GameStates.TUTORIAL)
        {
            isActive = true;
        }
        else
        {
            isActive = false;
        }
    }

    public void StartScoutFade()
    {
        // Ignored while another ScoutFade runs or before StartUp, as both leave regularCalculate
        // false.
        if (regularCalculate)
        {
            StartCoroutine(ScoutFade(3f));
        }
    }

    private System.Collections.IEnumerator ScoutFade(float fadeTime)
    {
        regularCalculate = false;
        float fadeCounter = 0;
        float startAlpha = targetMyColor.a;
        float currentAlpha = startAlpha;
        // Phase one rises from the current alpha to 1 over fadeTime minus the start alpha, e.g. 3
        // - 0.2 = 2.8 seconds from alpha 0.2. Particles and trails scale by the same alpha up to
        // the 20 and 7 maxima used by CalculateTransparency.
        float cappedFadeTime = fadeTime - startAlpha;
        float targetAlpha = 1;
        while (fadeCounter < cappedFadeTime)
        {
            if (isActive)
            {
                currentAlpha = Mathf.Lerp(startAlpha, targetAlpha, fadeCounter/cappedFadeTime);
                ApplyTransparency(new Color(1, 1, 1, currentAlpha), 20*currentAlpha, 7*currentAlpha);
                // The counter advances only while isActive, so the fade holds in other game
                // states.
                fadeCounter += Time.deltaTime;
            }
            yield return new WaitForEndOfFrame();
        }
        currentAlpha = targetAlpha;
        ApplyTransparency(new Color(1, 1, 1, currentAlpha), 20 * currentAlpha, 7 * currentAlpha);
        yield return new WaitForEndOfFrame();
        // Phase two fades down to the distance-based alpha, recomputed each active frame so it
        // follows the player; the loop ends once the alpha no longer exceeds that target and is
        // skipped when the target is 1.
        CalculateTransparency();
        targetAlpha = targetMyColor.a;
        startAlpha = currentAlpha;
        cappedFadeTime = fadeTime - targetAlpha;
        fadeCounter = 0;
        while (currentAlpha > targetAlpha)
        {
            if (isActive)
            {
                currentAlpha = Mathf.Lerp(startAlpha, targetAlpha, fadeCounter / cappedFadeTime);
                ApplyTransparency(new Color(1, 1, 1, currentAlpha), 20 * currentAlpha, 7 * currentAlpha);
                fadeCounter += Time.deltaTime;
                CalculateTransparency();
                targetAlpha = targetMyColor.a;
            }
            yield return new WaitForEndOfFrame();
        }
        currentAlpha = targetAlpha;
        ApplyTransparency(new Color(1, 1, 1, currentAlpha), 20 * currentAlpha, 7 * currentAlpha);
        // Only here does the periodic update take over again.
        regularCalculate = true;
    }

    void FixedUpdate()
    {
        // Skipping some calculations
        if (!regularCalculate)
        { 
            return;
        }
        ++framecounter;
        // With interval 5, the recalculation runs on every fifth physics step while the player is
        // near.
        if (framecounter >= interval)
        {
            framecounter = 0;
            this.CalculateTransparency();
            this.ApplyTransparency(targetMyColor, targetParticleRate, targetTrailRate);
        }
    }

    private void CalculateTransparency()
    {
        // Without a player or any materials the previous targets are kept unchanged.
        if (target != null && fadingMaterials.Count != 0)
        {
            Vector3 oldPos = transform.position;
            // In the 150 to 3000 band alpha falls linearly: 1575 gives 1 - 1425/2850 = 0.5,
            // particle rate 20*1425/3000 = 9.5 and trail time 7*1425/3000 = 3.325. At 3000 or more
            // everything is zero.
            float currentDistance = Vector3.SqrMagnitude(oldPos - target.position);
            targetMyColor = new Color(1, 1, 1, 0);
            targetParticleRate = 0;
            targetTrailRate = 0;
            if ( currentDistance < maxdistance )
            {
                interval = 5;
                if ( currentDistance > mindistance )
                    targetMyColor = new Color(1, 1, 1, 1 - 1 / (maxdistance - mindistance) * (currentDistance - mindistance));
                else 
                    targetMyColor = new Color(1, 1, 1, 1);
                targetParticleRate = 20 / maxdistance * (maxdistance - currentDistance);
                targetTrailRate = 7 / maxdistance * (maxdistance - currentDistance);
            } else
            {
                interval = 20;
            }
        }
    }
    
    /// <summary>
    /// Relies on shadowProjector being set in StartUp, which OnEnable runs before its first call
    /// here.
    /// </summary>
    public void ApplyTransparency(Color myColor, float particleRate, float trailRate)
    {
        for(int j = 0; j < fadingMaterials.Count; j++)
        {
            fadingMaterials [j].color = myColor;
        }
        for (int j = 0; j < allParticles.Length; j++)
        {
            allParticles[j].emissionRate = particleRate;
        }
        for (int j = 0; j < allTrailrenderers.Length; j++)
        {
            allTrailrenderers[j].time = trailRate;
        }
        shadowProjector.material.color = myColor;
    }

    /// <summary>
    /// Search player and get all children material
    /// </summary>
    void StartUp()
    {
        if (isStarted)
        {
            return;
        }
        GameObject destinationGO = GameObject.FindGameObjectWithTag("Player");
        target = destinationGO.transform;

        shadowProjector = myQuad.GetComponent<MeshRenderer>();
        // The shadow quad is given a new material copy, which ApplyTransparency recolours; it
        // starts fully transparent below.
        shadowMaterial = new Material (shadowProjector.material);
        shadowProjector.material = shadowMaterial;
        Renderer[] children = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < children.Length; ++i)
        {
            // The array is a copy, so the new materials are handed back to the renderer.
            Material[] materials = children[i].materials;
            for (int j = 0; j < materials.Length; ++j)
            {
                // Each child material is replaced by a new copy, and the copies are kept in
                // fadingMaterials for ApplyTransparency.
                materials[j] = new Material(materials[j]);
            }
            children[i].materials = materials;
            fadingMaterials.AddRange(materials);
        }

        Color shadowColor = new Color(1,1,1,0);
        shadowProjector.material.color = shadowColor;

        // randomize model
        RandomizeMe();
        // Periodic fading starts only once setup is done.
        regularCalculate = true;
        isStarted = true;
    }

    
    private void RandomizeMe()
    {
        if (myTextures.Length > 0 )
        {
            Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
            // One texture index is drawn and applied to every child renderer except the shadow
            // quad, so all parts of the model match.
            int index= Random.Range(0, myTextures.Length);
            for (int i = 0; i < allRenderers.Length; ++i)
            {
                if (allRenderers[i] != shadowProjector)
                {
                    for (int j = 0; j < allRenderers[i].materials.Length; ++j)
                    {
                        allRenderers[i].materials[j].mainTexture = myTextures[index];
                    }
                }
            }
        }

        if (randomRotations.Length > 0 )
        {
            // Only the yaw is randomized, picked from randomRotations; pitch and roll are kept.
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 
                randomRotations[Random.Range(0, randomRotations.Length)],
                transform.eulerAngles.z);
        }
    }

}
