using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Base for every screen: listens for game state changes and runs state switches behind a shared
/// half-second fade.
/// </summary>
public class Interface : GameStatusListenerMono
{
    [NonSerialized]
    public RectTransform rectTransform;
    
    #region Ui EVENTS
    public delegate void FadeDelegateVoid();
    
    public delegate void FadeDelegateBool(bool fadeBool);
    
    public delegate void FadeDelegateInt(int fadeInt);

    /// <summary>
    /// Pending actions run once at the midpoint of the next fade, then cleared. Set them before
    /// calling FadeAndChangeState.
    /// </summary>
    private FadeDelegateVoid fadeDelegateVoid;
    
    private FadeDelegateBool fadeDelegateBool;
    
    private FadeDelegateInt fadeDelegateInt;

    public static event Action UiFadeInEvent;
    
    public static event Action UiFadeOutEvent;
    #endregion

    #region UNITY
    // Any scripts that inherit from this class are enabled whenever a new screen is started, we want to make sure that they are subscribed to events!
    public virtual void OnEnable()
    {
        Startup();
    }
    public virtual void Startup()
    {
        // This is very important, because everything we need is stored here.
        if(gameMasterModel == null)
        {
            // Fetched lazily so a screen enabled before or after another still finds the shared
            // model; listener setup only happens once.
            gameMasterModel = GetScripts.GetGameMasterView().Model;
            SetupGameStatusListener(gameMasterModel);
        }

        // Some scripts might already have a rectTransform, this ensures that all interfaces have one. 
        if(rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }
    
    // If a script is destroyed, making sure that we are not listening to events.
    public virtual void OnDestroy()
    {
        TearDown();
    }

    public virtual void TearDown()
    {
        TearDownGameStatusListener();
    }
    
    #endregion


    #region Show/Hide
    public virtual void Show()
    {
        gameObject.SetActive(true);
        FadeToNewState();
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Replaces, not adds to, any pending void actions; the array entries are chained in order.
    /// Ignored while a switch is locked.
    /// </summary>
    public void SetVoidDelegate(params FadeDelegateVoid[] voidDelegates)
    {
        // While a switch is in progress, new delegates are dropped so the running fade keeps its
        // own actions.
        if (!gameMasterModel.CanSwitchState)
        {
            return;
        }
        fadeDelegateVoid = null;
        foreach (FadeDelegateVoid del in voidDelegates)
            fadeDelegateVoid += del;
    }

    public void SetBoolDelegate(FadeDelegateBool boolDelegate)
    {
        if (!gameMasterModel.CanSwitchState)
        {
            return;
        }
        fadeDelegateBool = boolDelegate;
    }
    
    public void SetIntDelegate(FadeDelegateInt intDelegate)
    {
        if (!gameMasterModel.CanSwitchState)
        {
            return;
        }
        fadeDelegateInt = intDelegate;
    }

    #endregion

    #region UI FADE
    public void FadeAndChangeState(bool fadeBack = false)
    {
        FadeAndChangeState(fadeBack,true,0,true);
    }
    
    public void FadeAndChangeState(bool fadeBack, int fadeInt)
    {
        FadeAndChangeState(fadeBack, true, fadeInt,true);
    }
    
    public void FadeAndChangeState(bool fadeBack, bool fadeBool)
    {
        FadeAndChangeState(fadeBack, fadeBool, 0,true);
    }
    
    /// <summary>
    /// fadeBack true keeps this screen and fades back in afterwards; false registers a real state
    /// change first. Nothing happens if switching is locked.
    /// </summary>
    public void FadeAndChangeState(bool fadeBack, bool fadeBool, int fadeInt, bool ifFade = true)
    {
        if (gameMasterModel.CanSwitchState)
        {
            if(!fadeBack)
            {
                gameMasterModel.RegisterForStateChange();
            }
            StartCoroutine(FadeAndChangeCoroutine(fadeBack, fadeBool, fadeInt, ifFade));
        }
    }
    
    public void FadeToNewState()
    { 
        UiFadeOutEvent?.Invoke();
    }

    // We can call this function to fade away the UI, and start a new one, or to go back to the previous UI.
    private IEnumerator FadeAndChangeCoroutine(bool fadeBack, bool fadeBool, int fadeInt, bool ifFade)
    {
        if(UiFadeInEvent != null)
        {
            if(ifFade)
                UiFadeInEvent();

            // Half a second lets the fade cover the screen before anything visible changes.
            yield return new WaitForSeconds(0.5f);
            
            if (fadeDelegateBool != null)
            {
                fadeDelegateBool(fadeBool);
                fadeDelegateBool = null;
            }

            if (fadeDelegateInt != null)
            {
                fadeDelegateInt(fadeInt);
                fadeDelegateInt = null;
            }

            if (fadeDelegateVoid != null)
            {
                fadeDelegateVoid();
                fadeDelegateVoid = null;
            }
        }
        else
        {
            // Needed for when no Fade In is prepared.
            yield return null;
        }

        // Only a fade-back fades the same screen in again; a forward change leaves that to the
        // next screen's Show.
        if (fadeBack)
        {
            FadeToNewState();
        }
    }

    #endregion
}
