using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All visual elements assoiated with the Scout bird
/// </summary>
public class ScoutBirdView : GameStatusListenerMono
{
    private const float STANDARD_ALPHA = 1.0f;
    private const float FADE_TIME = 0.5f;
    private const string CUTOFF_PROPERTY = "_Cutoff";

    private bool isActive;
    private bool isPlaying;
    private Animator myAnimator;
    private Collider myCollider;
    private ParticleSystem myParticleS;

    public List<Material> myMaterials;
    public MeshRenderer[] myMeshRenderers;

    public static event EventHandler<BoolEventArgs> OnCanStartScan;

    public void Awake()
    {
        SetupGameStatusListener(GetScripts.GetGameMasterModel());
        DesertUI.OnBirdButton += this.StartScan;

        //get all required components
        myMeshRenderers = GetComponentsInChildren<MeshRenderer>();
        myParticleS = GetComponentInChildren<ParticleSystem>();
        // Runs before any material is collected, so the loop touches nothing; the cutoff is set
        // later by the fade.
        this.SetRendererColor(STANDARD_ALPHA);
        for (int i = 0; i < myMeshRenderers.Length; i++)
        {
            // Reading .material gives each renderer its own material instance, so cutoff changes
            // on these do not leak into shared assets.
            myMaterials.Add(myMeshRenderers[i].material);
        }
        myAnimator = GetComponent<Animator>();
        myCollider = GetComponentInChildren<Collider>();
        // The collider stays off until a scan starts and is turned off again by Deactivate.
        myCollider.enabled = false;
    }

    public void OnDisable()
    {
        //needed due to AR reset - reset shader opacity
        SetRendererColor(STANDARD_ALPHA);
        // Pause rather than Stop keeps the particles in place, so they resume where they left off.
        myParticleS.Pause();
        Deactivate();
    }

    public void OnDestroy()
    {
        TearDownGameStatusListener();
        DesertUI.OnBirdButton -= this.StartScan;
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        //scout only available in map screen and tutorial
        if (newState == GameMasterModel.GameStates.MAP ||
            newState == GameMasterModel.GameStates.TUTORIAL)
        {
            isActive = true;
            // Only touches the animator while a scan runs; outside one the animator keeps its
            // normal state.
            if (isPlaying) { ToggleAnimation(true); }
        }
        else
        {
            isActive = false;
            if (isPlaying) { ToggleAnimation(false); }
        }
    }

    /// <summary>
    /// Used the start/stop bird playback
    /// </summary>
    /// <param name="setActive"></param>
    private void ToggleAnimation(bool setActive)
    {
        if (setActive)
        {
            // StopPlayback returns the animator to normal updating; StartPlayback freezes it in
            // playback mode, which pauses the scan outside MAP and TUTORIAL.
            myAnimator.StopPlayback();
        }
        else
        {
            myAnimator.StartPlayback();
        }
    }

    /// <summary>
    /// Starts the scan. Sends the can start event and hides the character's marker
    /// </summary>
    private void StartScan()
    {
        // Ignores presses while a scan runs, so the trigger and fade never stack.
        if (!isPlaying)
        {
            isPlaying = true;
            myAnimator.SetTrigger("ScanTrigger");
            // Tells listeners a scan is in progress; Deactivate later sends true again.
            this.SendCanStartScanEvent(false);
            //Fade in
            StartCoroutine(FadeTexture(true, FADE_TIME));
            this.myCollider.enabled = true;
            this.myParticleS.Play();
            // GameObject.Find returns null when no "Player" exists, and GetComponent would then
            // throw before the null check.
            DesertPlayerMovement player = GameObject.Find("Player").GetComponent<DesertPlayerMovement>();
            if (player!=null)
            {
                player.SetMarkerActive(false);
            }
        }
    }

    /// <summary>
    /// Fades the bird shader.
    /// </summary>
    /// <returns>The fade coroutine.</returns>
    /// <param name="fadeIn">If set to <c>true</c> fade in.</param>
    /// <param name="fadeTime">Fade time.</param>
    private IEnumerator FadeTexture(bool fadeIn, float fadeTime)
    {
        //enables fade
        float fadeCounter = 0.0f;
        // Starts from the current cutoff of the first material, so a fade that cuts into another
        // carries on from where the bird is.
        float startCutOff = this.myMaterials[0].GetFloat(CUTOFF_PROPERTY);
        float currentCutOff = startCutOff;
        // A cutoff of 0 is fully visible and 1 fully hidden, so fade-in heads to 0.
        float targetAlpha = 0.0f; //alpha is cutoff, so 0 is solid
        if (!fadeIn)
        {
            targetAlpha = 1.0f;
        }

        while (fadeCounter < fadeTime)
        {
            // While inactive the counter does not advance, so the fade holds and resumes when the
            // state returns to MAP or TUTORIAL.
            if (isActive)
            {
                for (int i = 0; i < myMaterials.Count; i++)
                {
                    myMaterials[i].SetFloat(CUTOFF_PROPERTY, Mathf.Lerp(startCutOff, targetAlpha, fadeCounter / fadeTime));
                }
                //update counter for next frame
                fadeCounter = fadeCounter + Time.deltaTime;
            }
            yield return new WaitForEndOfFrame();
        }

        //force set material
        for (int i = 0; i < myMaterials.Count; i++)
        {
            // Lerp stops short of 1, so the final value is set exactly here.
            myMaterials[i].SetFloat(CUTOFF_PROPERTY, targetAlpha);
        }
    }

    /// <summary>
    /// Ends the animation.
    /// </summary>
    /// <param name="finishTime">Finish time.</param>
    public void EndAnimation(float finishTime)
    {
        //fade bird out
        StartCoroutine(FadeTexture(false, finishTime));
        // Clears the scan right away, so a new scan can start during the fade-out and two fades
        // may run at once.
        Deactivate();
    }

    public void TrueEndAnimation()
    {
        myParticleS.Stop();
    }

    private void SetRendererColor(float newAlpha)
    {
        for (int i = 0; i < myMaterials.Count; i++)
        {
            myMaterials[i].SetFloat(CUTOFF_PROPERTY, newAlpha);
        }
    }

    private void SendCanStartScanEvent(bool canStart)
    {
        if (ScoutBirdView.OnCanStartScan != null)
        {
            ScoutBirdView.OnCanStartScan(this, new BoolEventArgs(canStart));
        }
    }

    private void Deactivate()
    {
        this.isPlaying = false;
        this.SendCanStartScanEvent(true);
        this.myCollider.enabled = false;
    }
}
