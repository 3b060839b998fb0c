using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

/// <summary>
/// Listens to Events of the game.
/// </summary>
public class GameMasterView : GameStatusListenerMono, IGameMasterView
{

    #region Attributes

    private IGameMasterModel _model;

    public GameObject desertPrefab;
    private GameObject desertInstance;

    public GameObject gliderPrefab;
    private GameObject gliderInstance;

    public GameObject tutorialPrefab;
    private GameObject tutorialInstance;

    public GameObject mainCamera;
    private GameObject secondCamera;

    public GameObject tabletUI;
    public GameObject phoneUI;
    private UIElementsManager chosenUI;
    private bool isPhoneUIActive;

    #endregion

    #region Monobehaviour

    public void Awake ()
    {
        _model = new GameMasterModel(this);

        SetUI();

    }

    public void Start ()
    {
        _model.StartSplash();

        Debug.Log("-----> OS: " + Application.platform + " ----- Language: " + Application.systemLanguage);
    }

    public void OnEnable ()
    {
        SetupGameStatusListener(_model);
    }

    public void OnDisable ()
    {
        TearDownGameStatusListener();
    }

    #endregion

    #region Monohelper

    private void SetUI ()
    {
        //Delete phone UI
        DestroyImmediate(phoneUI);
        chosenUI = tabletUI.GetComponent<UIElementsManager>();
        isPhoneUIActive = false;
    }

    public bool IsPhone()
    {
        float screenHeight = Screen.height / Screen.dpi;
        float screenWidth = Screen.width / Screen.dpi;

        double diagonalDpi = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

        return diagonalDpi < 5;
    }

    #endregion

    #region IGameMaster Implementation

    public IGameMasterModel Model
    {
        get
        {
            return _model;
        }
    }

    public void CreateDesert ()
    {
        if (desertInstance != null)
        {
            DestroyImmediate(desertInstance);
        }
        desertInstance = Instantiate(desertPrefab, Vector3.zero, Quaternion.identity);
        GenerateDesertView view = desertInstance.GetComponent<GenerateDesertView>();
        GenerateDesertModel desertModel = new GenerateDesertModel(_model, view);
        view.Model = desertModel;
        desertModel.GenerateDesert();
    }

    public void LoadDesert()
    {
        desertInstance = Instantiate(desertPrefab, Vector3.zero, Quaternion.identity);
        GenerateDesertView view = desertInstance.GetComponent<GenerateDesertView>();
        GenerateDesertModel desertModel = new GenerateDesertModel(_model, view);

        view.Model = desertModel;
        desertModel.LoadDesert();
    }

    public void ResetOnDeportation()
    {
        GenerateDesertView view = desertInstance.GetComponent<GenerateDesertView>();
        GenerateDesertModel desertModel = view.Model;
        desertModel.ResetOnDeportation();
    }

    public void CreateTutorial()
    {
        // The menu turns the camera back on only after this; the tutorial's player reads Camera.main when enabled.
        ActivateMainCamera();
        tutorialInstance = Instantiate(tutorialPrefab, new Vector3(0, 0, 75), Quaternion.identity);
    }

    public void CreateGliderGame ()
    {
        gliderInstance = CreateSecondaryInstance(gliderPrefab);
    }

    public void DeactivateDesert()
    {
        mainCamera.SetActive(false);
        if (desertInstance != null)
        {
            desertInstance.SetActive(false);
        }
    }

    public void ActivateDesert()
    {
        // The camera comes first: the desert's player reads Camera.main when it is enabled.
        ActivateMainCamera();
        if (desertInstance != null)
        {
            desertInstance.SetActive(true);
        }
    }

    public void DeactivateGlider()
    {
        if (gliderInstance != null)
        {
            gliderInstance.SetActive(false);
        }
    }

    public void DeactivateTutorial()
    {
        if (tutorialInstance != null)
        {
            tutorialInstance.SetActive(false);
        }
    }

    public void ActivateMainCamera()
    {
        mainCamera.SetActive(true);
        if (secondCamera != null)
        {
            secondCamera.SetActive(false);
        }
    }

    public void DeactivateMainCamera()
    {
        if (secondCamera != null)
        {
            secondCamera.SetActive(true);
        }
        mainCamera.SetActive(false);
    }

    //Spawnts a new instance and sets up phone camera if necessary.
    private GameObject CreateSecondaryInstance(GameObject prefab)
    {
        if (desertInstance != null)
        {
            desertInstance.SetActive(false);
        }
        else
        {
            tutorialInstance.SetActive(false);
        }
        GameObject sec = Instantiate(gliderPrefab, Vector3.zero, Quaternion.identity);

        secondCamera = GameObject.Find("SecondCamera");
        DeactivateMainCamera();
         
        return sec;
    }

    public void DestroyGliderGame()
    {
        StartCoroutine(DestroyGliderGameCoroutine());
    }

    /// <summary>
    /// We need a Coroutine in order to avoid a memory management flaw: 
    /// the glider first has to be deleted, BEFORE activating the desert again, 
    /// due to an unity reference count bug
    /// </summary>
    /// <returns></returns>
    IEnumerator DestroyGliderGameCoroutine()
    {
        if (gliderInstance != null)
        {
            Destroy(gliderInstance);
            yield return new WaitForEndOfFrame();
        }
        // The camera comes first: the desert's player reads Camera.main when it is enabled.
        ActivateMainCamera();
        if (desertInstance != null)
        {
            desertInstance.SetActive(true);
        } else if (tutorialInstance != null)
        {
            tutorialInstance.SetActive(true);
        }

        Model.OnGliderStopped();
    }

    public void StopTutorial()
    {
        StartCoroutine(DestroyTutorial());
    }

    IEnumerator DestroyTutorial()
    {
        if (tutorialInstance != null)
        {
            Destroy(tutorialInstance);
        }
        yield return new WaitForEndOfFrame();
        Model.ContinueAfterTutorial();
    }

    /// <summary>
    /// Reset the View to Splash.
    /// </summary>
    public override void Reset()
    {
        if (desertInstance != null)
        {
            Destroy(desertInstance);
        }
        if (gliderInstance != null)
        {
            Destroy(gliderInstance);
        }
        if (tutorialInstance != null)
        {
            Destroy(tutorialInstance);
        }
    }

    /// <summary>
    /// Use when creating/loading the item database to setup itemicons.
    /// (In editor we are unable to set the field "itemIconPath" inside the item class)
    /// </summary>
    public void CreateItemDatabase(ItemDatabase idb)
    {
        ItemSpriteList itemSpriteList = GetScripts.GetItemSprites();

        foreach (Item item in idb.ItemList)
        {

            item.itemIcon = itemSpriteList.SpriteByID(item.itemID);
        }
    }

    /// <summary>
    /// Only used to add "AndroidShop": true to playerPref.
    /// This value is important, since "AndroidJavaClass(....)", when used before
    /// UI-Elements are loaded, skips the loading of UI-Elements.
    /// </summary>
    private void CheckAndroidShop()
    {
            if (!PlayerPrefs.HasKey("AndroidShop") || PlayerPrefs.GetString("AndroidShop") != "true")
            {
                PlayerPrefs.SetString("AndroidShop", "true");
            }
    }

    /// <summary>
    /// Returns the UI that is currently in use.
    /// </summary>
    public UIElementsManager getChosenUI()
    {
        return this.chosenUI;
    }

    #endregion

    #region phoneUI

    /// <summary>
    /// returns wether the current UI is phoneUI
    /// </summary>
    /// <returns></returns>
    public bool CheckIfPhoneUI()
    {
        return isPhoneUIActive;
    }

    #endregion
}
