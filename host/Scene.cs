// What Unity's scene files and prefabs held, in code: the GameObjects and components of the
// game's scene, with the fields that the code reads wired. Sprites, clips and materials are blank
// placeholders. Buttons whose onClick calls a screen's method are named after that method, with
// its argument where it has one.
using System;
using System.Linq;
using Cinemachine;
using Edelweiss.CloudSystem;
using Pathfinding;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Length of the item sprite list. Every entry is the same blank sprite.
    /// </summary>
    const int ItemCount = 61;
    /// <summary>
    /// Created first thing in Build. Btn, Img and the other helpers read it, so no helper may run
    /// before Build has set it.
    /// </summary>
    static Sprite blank;
    /// <summary>
    /// Shared by every InventoryPanel as its pickup and drop sounds.
    /// </summary>
    static AudioClip pickup, drop;

    public static void Build()
    {
        // A 1 x 1 texture, a rectangle covering all of it, and the pivot at its corner.
        blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        // Clip turns seconds into samples at 44100 Hz: 0.5 s gives 22050 samples.
        pickup = Clip("Pickup", 0.5f);
        drop = Clip("Drop", 0.5f);

        // "Scripts" comes first: the game's model is built in GameMasterView.Awake, and every
        // other object finds it there.
        var scripts = new GameObject("Scripts");
        // Its mainCamera, tabletUI, phoneUI and three prefab fields are filled later in Build,
        // once those objects exist.
        var view = scripts.AddComponent<GameMasterView>();
        // Enumerable.Repeat puts the one blank sprite instance into all 61 slots.
        scripts.AddComponent<ItemSpriteList>().itemSprites = Enumerable.Repeat(blank, ItemCount).ToArray();
        scripts.AddComponent<CoroutineRunner>();
        // Sets the JSON getter's static URLs from the environment before the rest of the scripts
        // object is built.
        ContentServer();
        scripts.AddComponent<AudioManagerModel>();
        var music = scripts.AddComponent<AudioSource>();
        // A 120 s clip is 120 × 44100 = 5,292,000 samples. It loops and is handed to
        // PrototypeSound.
        music.clip = Clip("Music", 120);
        music.loop = true;
        scripts.AddComponent<PrototypeSound>().music = music;
        scripts.AddComponent<InputManager>();
        scripts.AddComponent<fpsLimiter>();

        // The event system that Commands' pointer data is built against through
        // EventSystem.current.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var steam = new GameObject("SteamManager");
        steam.AddComponent<SteamManager>();
        steam.AddComponent<SteamScript>();
        new GameObject("AchievementManager").AddComponent<AchievementManager>();
        var astar = new GameObject("AStar").AddComponent<AstarPath>();
        // The walkers' grid avoids the obstacle layers; the second, for flying drones, has none.
        astar.astarData.graphs = new NavGraph[] { new GridGraph { mask = (1 << 10) | (1 << 11) }, new GridGraph() };

        // Tagged MainCamera, so Camera.main, which tap and swipe use, returns this camera.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        var cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        // An orthographic size is half the view height, so the view is 150 units tall, the size of
        // one desert plate.
        cam.orthographicSize = 75;
        camera.AddComponent<AudioListener>();
        camera.AddComponent<Screenshot>();
        camera.transform.position = new Vector3(0, 100, 75);
        // Rotated 90° about x, so it looks straight down from y = 100 onto the point (0, 0, 75).
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        new GameObject("SunEffect") { tag = "Sun" }.AddComponent<Light>();

        var uis = new GameObject("UIs");
        // Every screen below is a child of this tablet object, so their paths start
        // "UIs/UITabletDesktop/".
        var tablet = UI("UITabletDesktop", uis.transform);
        var mapPanel = UI("04_MapUIPanel", tablet.transform);
        var elements = tablet.AddComponent<UIElementsManager>();
        elements.myEventsButtonsPanel = UI("EventsButtonsPanel", mapPanel.transform);
        elements.myCloudsButtonsPanel = UI("CloudsButtonsPanel", mapPanel.transform);

        view.mainCamera = camera;
        view.tabletUI = tablet;
        // An empty object: the phone layout gets no screens here.
        view.phoneUI = UI("UIPhone", uis.transform);

        // The inventory screen is built before the event screen and the city view, which receive
        // it. DesertUI is built before OtherScreens, which finds it under the canvas and fills two
        // of its fields.
        SplashScreen(tablet.transform);
        MainMenu(tablet.transform);
        IntroScreen(tablet.transform);
        var inventoryScreen = InventoryScreen(tablet.transform);
        DesertUI(tablet.transform);
        EventScreen(tablet.transform, inventoryScreen);
        CityView(tablet.transform, inventoryScreen);
        OtherScreens(tablet.transform);

        // Only a tagged empty UI object. Nothing is attached to it here.
        UI("DraggingItem", tablet.transform).tag = "DraggingItem";
        Tooltip(tablet.transform);
        var fader = UI("ScreenCrossfader", tablet.transform);
        // The crossfader starts fully transparent.
        fader.AddComponent<CanvasGroup>().alpha = 0;
        fader.AddComponent<ScreenCrossfader>();

        view.desertPrefab = DesertPrefab();
        view.gliderPrefab = GliderPrefab();
        view.tutorialPrefab = TutorialPrefab();
        // Built last, and not as a prefab: the landing game's hidden item is a live object in the
        // scene.
        HiddenItemLanding();
    }

    /// <summary>
    /// The content server's address is a setting, GAME_CONTENT_URL (for example http://127.0.0.1:8000/
    /// serving stubs/ContentServer); without it no server is asked.
    /// </summary>
    static void ContentServer()
    {
        // With the variable unset both URLs become bare file names with no host. The value is
        // prefixed as it stands, with no separator added, so it must end in a slash.
        string url = Environment.GetEnvironmentVariable("GAME_CONTENT_URL") ?? "";
        JsonGetter.languageUrl = url + "initial-languages.json";
        // This one ends in a dot, so the rest of the file name is left to be appended to it.
        JsonGetter.jsonUrl = url + "initial.";
    }

    #region Helpers

    /// <summary>
    /// Every UI node gets a RectTransform. worldPositionStays false keeps the local defaults. A
    /// null parent leaves the object at the root, which is how prefab sources are built.
    /// </summary>
    static GameObject UI(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Like UI but with a plain Transform, for world objects and empty holders.
    /// </summary>
    static GameObject Node(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Names run from 0: UIs("Diorama", t, 3) makes Diorama0, Diorama1 and Diorama2.
    /// </summary>
    static GameObject[] UIs(string name, Transform parent, int count) =>
        Enumerable.Range(0, count).Select(i => UI(name + i, parent)).ToArray();

    /// <summary>A text that shows the localized string of the key.</summary>
    static Text Label(string name, Transform parent, string key = null)
    {
        var text = UI(name, parent).AddComponent<Text>();
        // Without a key the text stays empty until a script fills it.
        if (key != null) text.gameObject.AddComponent<LocalizeMe>().key = key;
        return text;
    }

    /// <summary>
    /// A button that Target can find either by name or by the text of its "Text" child. That child
    /// exists only when a key is given, and its text is whatever localization puts there.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick, string key = null)
    {
        var go = UI(name, parent);
        go.AddComponent<Image>().sprite = blank;
        var button = go.AddComponent<Button>();
        // The button's own image is its target graphic.
        button.targetGraphic = go.GetComponent<Image>();
        // A null onClick leaves the event empty. Callers use this when they add a listener of
        // their own afterwards.
        if (onClick != null) button.onClick.AddListener(onClick);
        if (key != null) Label("Text", go.transform, key);
        return button;
    }

    static Image Img(string name, Transform parent)
    {
        var image = UI(name, parent).AddComponent<Image>();
        image.sprite = blank;
        return image;
    }

    /// <summary>
    /// A Slider plus the HealthSlider that drives it, with a "Value" label child used as the
    /// percentage text.
    /// </summary>
    static HealthSlider HealthBar(string name, Transform parent)
    {
        var go = UI(name, parent);
        go.AddComponent<Slider>();
        var bar = go.AddComponent<HealthSlider>();
        bar.percentText = Label("Value", go.transform);
        return bar;
    }

    /// <summary>
    /// The same shape as HealthBar, with the "Value" label going to the water slider's text field.
    /// </summary>
    static WaterSlider WaterBar(string name, Transform parent)
    {
        var go = UI(name, parent);
        go.AddComponent<Slider>();
        var bar = go.AddComponent<WaterSlider>();
        bar.myText = Label("Value", go.transform);
        return bar;
    }

    /// <summary>
    /// height and width give the grid: 2 by 4 is eight slots, 1 by 1 a single slot.
    /// </summary>
    static Inventory InventoryPanel(string name, Transform parent, Inventory.InventoryType type, int height, int width)
    {
        var inventory = UI(name, parent).AddComponent<Inventory>();
        inventory.inventoryType = type;
        inventory.height = height;
        inventory.width = width;
        inventory.pickupSound = pickup;
        inventory.dropSound = drop;
        return inventory;
    }

    /// <summary>
    /// Mono, 44100 samples a second, not streamed. The sample count is truncated, so 0.5 s gives
    /// exactly 22050.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static GameObject Prefab(GameObject go) => EngineHost.MakePrefab(go);

    #endregion

    #region Screens

    static void SplashScreen(Transform canvas)
    {
        var go = UI("SplashScreen", canvas);
        var splash = go.AddComponent<SplashScreen>();
        // Shown for 2 seconds. The button is named after the method it calls.
        splash.splashScreenTime = 2;
        // differentStandalone is set on this title's LocalizeMe.
        Label("Title", go.transform, "SPLASH_CONTINUE").GetComponent<LocalizeMe>().differentStandalone = true;
        Btn("GoToNext", go.transform, splash.GoToNext);
    }

    static void MainMenu(Transform canvas)
    {
        var go = UI("MainMenu", canvas);
        var menu = go.AddComponent<MainMenu>();

        // Built as a root object and stored only as a prefab on the menu.
        var background = new GameObject("MenuBackground");
        background.AddComponent<MainMenuClouds>();
        menu.backgroundPrefab = Prefab(background);

        var main = UI("MainPanel", go.transform);
        menu.mainPanel = main;
        // Start, continue and tutorial are kept on the menu; credits, settings, collection and
        // quit are only wired to it.
        menu.startButton = Btn("ButtonRequestStart", main.transform, menu.ButtonRequestStart, "MENU_START");
        menu.continueButton = Btn("ButtonContinue", main.transform, menu.ButtonContinue, "MENU_CONTINUE");
        menu.tutorialButton = Btn("ButtonStartTutorial", main.transform, menu.ButtonStartTutorial, "MENU_TUTORIAL");
        Btn("ButtonCredits", main.transform, menu.ButtonCredits, "MENU_CREDITS");
        Btn("ButtonSettings", main.transform, menu.ButtonSettings, "MENU_SETTINGS");
        CollectionBadge(Btn("ButtonCollection", main.transform, menu.ButtonCollection, "MENU_COLLECTION"));
        Btn("ButtonQuit", main.transform, menu.ButtonQuit, "MENU_QUIT");

        // The yes/no confirmation lives inside the main panel, next to the buttons that open it.
        var confirm = UI("ConfirmNewGame", main.transform);
        menu.confirmNewGame = confirm;
        Label("Question", confirm.transform, "MENU_CONFIRM_NEW_GAME");
        Btn("ButtonStart", confirm.transform, menu.ButtonStart, "MENU_YES");
        Btn("ButtonCancelStart", confirm.transform, menu.ButtonCancelStart, "MENU_NO");

        var credits = UI("CreditsPanel", go.transform);
        menu.creditsPanel = credits;
        Label("Title", credits.transform, "CREDITS_TITLE");
        // The credits text sits in the scroll rect's content, and CreditsPanel moves it by 0.002
        // at a time.
        var scroll = credits.AddComponent<ScrollRect>();
        scroll.content = UI("Content", credits.transform).GetComponent<RectTransform>();
        Label("Text", scroll.content, "CREDITS_TEXT");
        var creditsScroll = credits.AddComponent<CreditsPanel>();
        creditsScroll.scrollRect = scroll;
        creditsScroll.scrollAmount = 0.002f;
        // The lambda is needed because ButtonBack takes an argument: here it is omitted, while the
        // settings panel passes true. A method group with a parameter cannot bind directly to a
        // parameterless UnityAction.
        Btn("ButtonBack", credits.transform, () => menu.ButtonBack(), "MENU_BACK");

        var settings = UI("SettingsPanel", go.transform);
        menu.settingsPanel = settings;
        Btn("ButtonBack(true)", settings.transform, () => menu.ButtonBack(true), "MENU_BACK");
        LanguageSettings(settings.transform);
        DifficultySettings(settings.transform);
        DisplaySettings(settings.transform);

        var collection = UI("CollectionPanel", go.transform);
        menu.collectionPanel = collection;
        Label("Title", collection.transform, "COLLECTION_TITLE");
        var collectionPanel = collection.AddComponent<CollectionPanel>();
        collectionPanel.relictDescription = Label("Description", collection.transform);
        // 20 relic slots, each an image with an "Icon" child. The desert prefab also gets 20 relic
        // sprites.
        for (int i = 0; i < 20; i++)
        {
            var relict = Img("Relict" + i, collection.transform).gameObject.AddComponent<RelictIconController>();
            relict.icon = Img("Icon", relict.transform).gameObject;
        }
        Btn("ButtonBack", collection.transform, () => menu.ButtonBack(), "MENU_BACK");
        DonationPanel(go.transform, main);
        var sprites = menu.continueButton.gameObject.AddComponent<ButtonSpriteChanger>();
        // One blank sprite serves as the normal, pressed and disabled look of the continue button.
        sprites.normal = sprites.pressed = sprites.disabled = blank;
    }

    /// <summary>The menu's donation panel: its text scrolls while its button is held, with the info pop-up and the links.</summary>
    static void DonationPanel(Transform menu, GameObject main)
    {
        var panel = UI("DonationPanel", menu);
        var donation = panel.AddComponent<DonationFromMenuController>();
        // The opening button is put on the main panel, not on the donation panel, which is
        // switched off at the end of this method and so could not hold a usable button.
        Btn("onOpen(MainPanel)", main.transform, () => donation.onOpen(main), "WELL_DONATE");
        var scroll = UI("Scroll", panel.transform).AddComponent<ScrollRect>();
        scroll.content = UI("Content", scroll.transform).GetComponent<RectTransform>();
        Label("Text", scroll.content, "DONATION_TEXT");
        // A button with no onClick. ScrollButtonController on it is given the scroll rect, and the
        // summary says the text scrolls while it is held.
        Btn("ScrollButton", panel.transform, null).gameObject.AddComponent<ScrollButtonController>().scrollRect = scroll;
        // The info image owns an ElseClickDeactivator whose target, the pop-up, starts hidden.
        var info = Img("Info", panel.transform).gameObject.AddComponent<ElseClickDeactivator>();
        info.objectToActivate = UI("InfoPopUp", panel.transform);
        Label("Text", info.objectToActivate.transform, "DONATION_INFO");
        info.objectToActivate.SetActive(false);
        var website = panel.AddComponent<OpenWebsite>();
        Btn("openUrl", panel.transform, () => website.openUrl("http://donate.example/"), "DONATION_WEBSITE");
        Btn("openBFwebsite", panel.transform, panel.AddComponent<GameHubLink>().openBFwebsite, "DONATION_MORE_GAMES");
        Btn("onClose", panel.transform, donation.onClose, "MENU_BACK");
        // The whole panel starts inactive, so only onOpen shows it.
        panel.SetActive(false);
    }

    static void LanguageSettings(Transform panel)
    {
        var language = UI("Language", panel).AddComponent<LanguageSettingUI>();
        Label("Title", language.transform, "SETTINGS_LANGUAGE");
        language.showAllLanguages = Btn("ButtonToggleDropdown", language.transform, language.ButtonToggleDropdown);
        language.currentLanguage = Label("Text", language.showAllLanguages.transform);
        language.dropdownPanel = UI("Dropdown", language.transform);
        language.buttonContainer = language.dropdownPanel.transform;
        // Built with no parent and no onClick, so it is a root object. The listener is added once
        // the LanguageSelectButton exists, and the object then becomes the prefab for every
        // language entry.
        var choice = Btn("ButtonChoseLanguage", null, null).gameObject;
        var select = choice.AddComponent<LanguageSelectButton>();
        choice.GetComponent<Button>().onClick.AddListener(select.ButtonChoseLanguage);
        select.myText = Label("Text", choice.transform);
        language.languageButtonPrefab = Prefab(choice);

        // The warning's keys are set to the chosen language's when one is chosen.
        language.changeWarning = UI("ChangeWarning", language.transform);
        language.changeWarningText = Label("Text", language.changeWarning.transform, "02_LANGUAGE_WARNING_EN");
        // The warning's yes and cancel buttons are stored only as their label texts.
        language.changeWarningYes = Btn("ButtonChangeLanguage", language.changeWarning.transform, language.ButtonChangeLanguage,
            "02_CHANGE_LANGUAGE_EN").GetComponentInChildren<Text>();
        language.changeWarningCancel = Btn("ButtonCancel", language.changeWarning.transform, language.ButtonCancel,
            "02_CANCEL_START_EN").GetComponentInChildren<Text>();
    }

    static void DifficultySettings(Transform panel)
    {
        // The manager sits on the canvas, not in the menu that the splash screen hides at once, so
        // that its Start sets the first start's level before any run.
        var difficulty = UI("DifficultyManager", panel.parent.parent).AddComponent<DifficultyManager>();
        var group = UI("Difficulty", panel).transform;
        Label("Title", group, "SETTINGS_DIFFICULTY");
        // For "EASY" this makes the button "startChangingDifficultyLevel(EASY)" with the key
        // DIFFICULTY_EASY, and a "Tip" label with DIFFICULTY_EASY_TIP set as its pointer handler's
        // tooltip.
        Button Level(string level)
        {
            var button = Btn("startChangingDifficultyLevel(" + level + ")", group,
                () => difficulty.startChangingDifficultyLevel(level), "DIFFICULTY_" + level);
            button.gameObject.AddComponent<DifficultyButtonPointerEventHandler>().myTooltip =
                new[] { Label("Tip", button.transform, "DIFFICULTY_" + level + "_TIP").gameObject };
            return button;
        }
        difficulty.difficultyEasyButton = Level("EASY");
        difficulty.difficultyMediumButton = Level("MEDIUM");
        difficulty.difficultyHardButton = Level("HARD");
        difficulty.changeWarning = UI("ChangeWarning", group);
        Label("Text", difficulty.changeWarning.transform, "SETTINGS_DIFFICULTY_WARNING");
        difficulty.confirmChangeButton = Btn("confirmChangeDifficulty", difficulty.changeWarning.transform,
            difficulty.confirmChangeDifficulty, "MENU_YES");
        Btn("cancelChangeDifficulty", difficulty.changeWarning.transform, difficulty.cancelChangeDifficulty, "MENU_NO");
    }

    static void DisplaySettings(Transform panel)
    {
        var resolution = UI("Resolution", panel).AddComponent<ResolutionSettings>();
        Label("Title", resolution.transform, "SETTINGS_RESOLUTION");
        resolution.showListButton = Btn("ButtonToggleDropdown", resolution.transform, resolution.ButtonToggleDropdown);
        resolution.currentResolutionText = Label("Text", resolution.showListButton.transform);
        resolution.dropdownPanel = UI("Dropdown", resolution.transform);
        resolution.buttonContainer = resolution.dropdownPanel.transform;
        // The same dropdown pattern as the language list: a root button given its listener after
        // its ResolutionButton is added, then made the prefab for each entry.
        var choice = Btn("ChangeResolution", null, null).gameObject;
        var size = choice.AddComponent<ResolutionButton>();
        choice.GetComponent<Button>().onClick.AddListener(size.ChangeResolution);
        size.myText = Label("Text", choice.transform);
        resolution.resolutionButtonPrefab = Prefab(choice);
        resolution.warningWindow = UI("WarningWindow", resolution.transform);
        var warning = resolution.warningWindow.AddComponent<ResolutionWarningWindow>();
        // The warning window refers back to the settings through rs. Its revert button is stored
        // only as its label text.
        warning.rs = resolution;
        Btn("ConfirmResolutionChange", warning.transform, resolution.ConfirmResolutionChange, "SETTINGS_RESOLUTION_KEEP");
        warning.cancelText = Btn("ChangeResolutionBack", warning.transform, resolution.ChangeResolutionBack,
            "SETTINGS_RESOLUTION_REVERT").GetComponentInChildren<Text>();

        var quality = UI("Quality", panel).AddComponent<QualitySettingsUI>();
        Label("Title", quality.transform, "SETTINGS_QUALITY");
        quality.qualitySlider = UI("qualitySlider", quality.transform).AddComponent<Slider>();
        // Moving the slider calls changeQuality with the new value, so "set …/qualitySlider 2"
        // reaches it through onValueChanged.
        quality.qualitySlider.onValueChanged.AddListener(quality.changeQuality);

        // The shown button switches the mode and gives its place to the other one.
        var mode = UI("FullScreen", panel).AddComponent<ModeSettingsUI>();
        // Both buttons carry the same name, so a path alone does not pick one. The swap listeners
        // are added after changeMode, and UnityEvent calls listeners in the order they were added,
        // so the mode changes before the buttons trade places.
        mode.ButtonON = Btn("changeMode", mode.transform, mode.changeMode, "SETTINGS_FULLSCREEN_ON").gameObject;
        mode.ButtonOFF = Btn("changeMode", mode.transform, mode.changeMode, "SETTINGS_FULLSCREEN_OFF").gameObject;
        mode.ButtonON.GetComponent<Button>().onClick.AddListener(() => { mode.ButtonON.SetActive(false); mode.ButtonOFF.SetActive(true); });
        mode.ButtonOFF.GetComponent<Button>().onClick.AddListener(() => { mode.ButtonOFF.SetActive(false); mode.ButtonON.SetActive(true); });
    }

    /// <summary>The collection button's badge: how many relics are new; opening the collection resets it.</summary>
    static void CollectionBadge(Button button)
    {
        var badge = button.gameObject.AddComponent<CollectionButtonManager>();
        badge.newCollectionItemsIndicator = UI("NewItemsIndicator", button.transform);
        badge.newCollectionItemsNumber = Label("Number", badge.newCollectionItemsIndicator.transform);
        button.onClick.AddListener(badge.ResetIndicator);
    }

    static void IntroScreen(Transform canvas)
    {
        var go = UI("IntroScreen", canvas);
        var intro = go.AddComponent<IntroScreen>();
        intro.skyBox = Node("SkyBox", go.transform);
        // Three dioramas and three pages. Each page gets the text key INTRO_1 to INTRO_3 (i + 1)
        // and its own next button.
        intro.dioramas = UIs("Diorama", go.transform, 3);
        intro.UIs = UIs("Page", go.transform, 3);
        for (int i = 0; i < 3; i++)
        {
            Label("Text", intro.UIs[i].transform, "INTRO_" + (i + 1));
            Btn("NextButton", intro.UIs[i].transform, intro.NextButton, "INTRO_NEXT");
        }
    }

    static InventoryScreen InventoryScreen(Transform canvas)
    {
        var go = UI("InventoryScreen", canvas);
        var screen = go.AddComponent<InventoryScreen>();
        screen.inventoryRight = UI("InventoryRight", go.transform).GetComponent<RectTransform>();
        screen.inventoryBottom = UI("InventoryBottom", go.transform).GetComponent<RectTransform>();
        // The player's inventories come before any other of their type: the first one registers.
        screen.myInventory = InventoryPanel("MainInventory", screen.inventoryRight, Inventory.InventoryType.MAIN, 2, 4)
            .GetComponent<RectTransform>();

        var health = UI("HealthInventory", go.transform);
        screen.healthInventory = health.GetComponent<RectTransform>();
        screen.sliderFrancisco = HealthBar("FranciscoHealth", health.transform);
        screen.sliderAmelia = HealthBar("AmeliaHealth", health.transform);
        screen.sliderGlider = HealthBar("GliderHealth", health.transform);
        screen.waterSlider = WaterBar("Water", health.transform);
        // The character and glider inventories sit with the health bars. The screen does not keep
        // them, and InventoryManager is what State reads them back from.
        InventoryPanel("FranciscoInventory", health.transform, Inventory.InventoryType.FRANCISCO, 1, 2);
        InventoryPanel("AmeliaInventory", health.transform, Inventory.InventoryType.AMELIA, 1, 2);
        InventoryPanel("GliderBodyInventory", health.transform, Inventory.InventoryType.GLIDER_BODY, 1, 1);
        InventoryPanel("GliderNetInventory", health.transform, Inventory.InventoryType.GLIDER_NET, 1, 1);
        InventoryPanel("GliderWingInventory", health.transform, Inventory.InventoryType.GLIDER_WING, 1, 1);
        // One slot per ConsumabelSlotOwner value, named after the value and tagged
        // "ConsumableSlot", so adding a value to the enum adds a slot here.
        foreach (var owner in (ConsumableSlot.ConsumabelSlotOwner[])Enum.GetValues(typeof(ConsumableSlot.ConsumabelSlotOwner)))
        {
            var slot = Img(owner + "Slot", health.transform).gameObject;
            slot.tag = "ConsumableSlot";
            var consumable = slot.AddComponent<ConsumableSlot>();
            consumable._slotOwner = owner;
            // The border lies over the slot, not in it: a drop takes only a slot with no child.
            consumable.WhiteBorder = UI(owner + "WhiteBorder", health.transform);
        }
        // Both arrays list the first walker's image before the second's, in the same order.
        screen.fractureImages = new[] { Img("FractureFrancisco", health.transform), Img("FractureAmelia", health.transform) };
        screen.sickImages = new[] { Img("SickFrancisco", health.transform), Img("SickAmelia", health.transform) };
        screen.notInjuredColor = Color.white;
        screen.injuredColor = Color.red;
        screen.immuneColor = Color.green;
        screen.allOtherPanels = new[] { UI("Header", go.transform) };
        // Only the full inventory view (not the shop's, healer's or event's) can be closed or paused.
        Btn("HideInventory", screen.allOtherPanels[0].transform, screen.HideInventory);
        Btn("Pause", screen.allOtherPanels[0].transform, screen.Pause);
        return screen;
    }

    static void DesertUI(Transform canvas)
    {
        var go = UI("DesertUI", canvas);
        var hud = go.AddComponent<DesertUI>();
        hud.waterSlider = WaterBar("Water", go.transform);
        hud.franciscoSlider = HealthBar("FranciscoHealth", go.transform);
        hud.ameliaSlider = HealthBar("AmeliaHealth", go.transform);
        hud.gliderSlider = HealthBar("GliderHealth", go.transform);
        hud.fractureFrancis = Img("FractureFrancisco", go.transform).gameObject;
        hud.sickFrancis = Img("SickFrancisco", go.transform).gameObject;
        hud.fractureAmelia = Img("FractureAmelia", go.transform).gameObject;
        hud.sickAmelia = Img("SickAmelia", go.transform).gameObject;
        hud.scoutButton = Btn("ButtonBird", go.transform, hud.ButtonBird, "DESERT_SCOUT");
        Btn("Inventory", go.transform, hud.Inventory, "DESERT_INVENTORY");
        Btn("Pause", go.transform, hud.Pause);
        WalkFaster(go.transform);
        Cheats(go.transform);
    }

    /// <summary>The cheats on the map's screen: their keys, and their buttons once ButtonToggleCheats shows them.</summary>
    static void Cheats(Transform hud)
    {
        var cheats = UI("Cheats", hud).AddComponent<Cheats>();
        cheats.isActive = true;
        Btn("ButtonToggleCheats", cheats.transform, cheats.ButtonToggleCheats);
        // Each button is named from its delegate's method name, e.g. "AddWater", so a click
        // command can use the method's name. isActive is set to true.
        cheats.cheatButtons = new UnityAction[] { cheats.StartPreGlider, cheats.StartCity, cheats.AddWater, cheats.StartEndGame }
            .Select(cheat => Btn(cheat.Method.Name, cheats.transform, cheat).gameObject).ToArray();
    }

    static void WalkFaster(Transform hud)
    {
        var walkFaster = UI("WalkFasterButton", hud).AddComponent<WalkFasterButton>();
        // Two buttons whose names carry the argument they pass, per the naming rule.
        Btn("walkFaster(true)", walkFaster.transform, () => walkFaster.walkFaster(true));
        Btn("walkFaster(false)", walkFaster.transform, () => walkFaster.walkFaster(false));
    }

    static void EventScreen(Transform canvas, InventoryScreen inventoryScreen)
    {
        var go = UI("EventScreen", canvas);
        var screen = go.AddComponent<EventScreen>();
        screen.inventoryScreen = inventoryScreen;
        screen.myHiddenItemDeco = UI("HiddenItemDeco", go.transform);
        screen.myPlantDeco = UI("PlantDeco", go.transform);
        // The regular and special containers are built identically. They differ only in which
        // field of the screen holds them.
        screen.myRegularEventContainer = EventContainer("RegularEvent", go.transform, screen);
        screen.mySpecialEventContainer = EventContainer("SpecialEvent", go.transform, screen);
    }

    static RegularEventContainer EventContainer(string name, Transform parent, EventScreen screen)
    {
        var go = UI(name, parent);
        var c = go.AddComponent<RegularEventContainer>();
        c.parentRectTransform = go.GetComponent<RectTransform>();
        var scroll = UI("Scroll", go.transform);
        c.scrollRect = scroll.AddComponent<ScrollRect>();
        scroll.AddComponent<LayoutElement>();
        // The scroll, its layout group and the container's size fitter are all handed to the
        // container object.
        c.scrollVerticalLayout = scroll.AddComponent<VerticalLayoutGroup>();
        var container = UI("Container", scroll.transform);
        c.containerRectTransform = container.GetComponent<RectTransform>();
        c.containerSizeFitter = container.AddComponent<ContentSizeFitter>();
        // The container is the scroll rect's content, so the event text placed in it scrolls.
        c.scrollRect.content = c.containerRectTransform;
        c.textField = Label("Text", container.transform);
        c.eventPicture = Img("Picture", go.transform);
        c.scrollBar = UI("Scrollbar", go.transform).AddComponent<Scrollbar>();
        c.scrollButton = Btn("ScrollButton", go.transform, screen.ScrollButton).gameObject;

        var buttons = UI("Buttons", go.transform);
        c.buttonOption = DecisionButton("Option", buttons.transform, screen);
        c.buttonSpecial = DecisionButton("Special", buttons.transform, screen);
        // No screen is passed, so no PlayerAnswer listener is added, and interactable false keeps
        // a simulated click from calling its listeners.
        c.buttonSpecialInactive = DecisionButton("SpecialInactive", buttons.transform, null);
        c.buttonSpecialInactive.GetComponent<Button>().interactable = false;
        c.buttonEnd = Btn("HideEvent", buttons.transform, screen.HideEvent).gameObject;
        // The end and take-items buttons get an "OptionText" label with no key, left for the
        // screen to fill.
        Label("OptionText", c.buttonEnd.transform);
        c.buttonTakeItems = Btn("ButtonTakeItems", buttons.transform, screen.ButtonTakeItems).gameObject;
        Label("OptionText", c.buttonTakeItems.transform);

        // A one-row, four-wide inventory of type MAIN. The player's own MAIN inventory was built
        // earlier in InventoryScreen.
        c.eventInventory = InventoryPanel("EventInventory", go.transform, Inventory.InventoryType.MAIN, 1, 4);
        // The panel's own slots, which the screen shows only as many of as a find holds.
        c.inventorySlots = UIs("Slot", UI("Slots", c.eventInventory.transform).transform, 4);
        foreach (var slot in c.inventorySlots)
        {
            // Four slots, one for each place in the 1 x 4 panel.
            slot.tag = "FakeTag";
            slot.AddComponent<Image>().sprite = blank;
        }
        return c;
    }

    /// <summary>A decision button: its onClick hands its own PlayerDecisionButton to PlayerAnswer.</summary>
    static GameObject DecisionButton(string name, Transform parent, EventScreen screen)
    {
        var button = Btn(name, parent, null);
        var decision = button.gameObject.AddComponent<PlayerDecisionButton>();
        // The lambda captures this button's own PlayerDecisionButton, so each button reports
        // itself.
        if (screen != null) button.onClick.AddListener(() => screen.PlayerAnswer(decision));
        Label("OptionText", button.transform);
        Label("TipText", button.transform);
        return button.gameObject;
    }

    static void CityView(Transform canvas, InventoryScreen inventoryScreen)
    {
        var go = UI("CityView", canvas);
        var city = go.AddComponent<CityView>();
        city.inventoryScreen = inventoryScreen;
        city.mainPanel = UI("MainPanel", go.transform);
        Btn("ButtonShowShop", city.mainPanel.transform, city.ButtonShowShop, "CITY_TRADER");
        Btn("ButtonShowHealer", city.mainPanel.transform, city.ButtonShowHealer, "CITY_HEALER");
        Btn("ButtonCityExits", city.mainPanel.transform, city.ButtonCityExits, "CITY_LEAVE");
        city.repairButton = Btn("ButtonRepairGlider", city.mainPanel.transform, city.ButtonRepairGlider, "CITY_REPAIR");
        city.repairGliderText = Label("RepairText", city.mainPanel.transform);
        // The repair view shows the glider's health on its own bar.
        city.repairGliderHealth = HealthBar("GliderHealth", city.mainPanel.transform);

        city.shopPanel = UI("ShopPanel", go.transform);
        var shop = city.shopPanel.transform;
        // The shop's stock is 2 x 4. The two exchange rows are 1 x 4, and the player's side is of
        // type MAIN.
        city.shopInventory = InventoryPanel("ShopInventory", shop, Inventory.InventoryType.SHOP, 2, 4);
        city.shopExchangeInventory = InventoryPanel("ShopExchangeInventory", shop, Inventory.InventoryType.SHOP, 1, 4);
        city.playerExchangeInventory = InventoryPanel("PlayerExchangeInventory", shop, Inventory.InventoryType.MAIN, 1, 4);
        city.acceptTradeButton = Btn("ButtonExchangeGoods", shop, city.ButtonExchangeGoods, "CITY_TRADE");
        city.declineTradeButton = Btn("ButtonDeclineShop", shop, city.ButtonDeclineShop, "CITY_CANCEL");
        Btn("ButtonHideShop", shop, city.ButtonHideShop, "MENU_BACK");
        city.tradeMinusRect = UI("TradeMinus", shop).GetComponent<RectTransform>();
        city.tradePlusRect = UI("TradePlus", shop).GetComponent<RectTransform>();
        city.tradeMinusGameObject = city.tradeMinusRect.gameObject;
        city.tradePlusGameObject = city.tradePlusRect.gameObject;
        city.tradeActualImage = Img("TradeActual", shop);
        city.tradeWaterSlider = WaterBar("Water", shop);

        city.healerPanel = UI("HealerPanel", go.transform);
        var healer = city.healerPanel.transform;
        // Each treatment gets two buttons whose names end in the index passed on, e.g.
        // "ButtonSurgery(0)" and "ButtonSurgery(1)".
        city.AntibioticaButtons = HealerButtons("ButtonAntibiotica", healer, city.ButtonAntibiotica);
        city.SurgeryButtons = HealerButtons("ButtonSurgery", healer, city.ButtonSurgery);
        city.SalveButtons = HealerButtons("ButtonSalve", healer, city.ButtonSalve);
        city.TransfusionButtons = HealerButtons("ButtonTransfusion", healer, city.ButtonTransfusion);
        city.AntibioticaText = Label("AntibioticaText", healer, "HEALER_ANTIBIOTICS");
        city.SurgeryText = Label("SurgeryText", healer, "HEALER_SURGERY");
        city.SalveText = Label("SalveText", healer, "HEALER_SALVE");
        city.TransfusionText = Label("TransfusionText", healer, "HEALER_TRANSFUSION");
        city.healerWaterSlider = WaterBar("Water", healer);
        Btn("ButtonHideHealer", healer, city.ButtonHideHealer, "MENU_BACK");

        city.desertPanel = UI("DesertPanel", go.transform);
        city.desertObjects = new GameObject[2];
        city.desertImages = new Image[2];
        for (int i = 0; i < 2; i++)
        {
            // The copy is needed because a C# for loop shares one variable with every closure.
            // Without it both buttons would call ButtonDesert(2), the value i has once the loop
            // ends.
            int exit = i;
            city.desertObjects[i] = Btn("ButtonDesert(" + i + ")", city.desertPanel.transform, () => city.ButtonDesert(exit)).gameObject;
            city.desertImages[i] = city.desertObjects[i].GetComponent<Image>();
        }
        // Three sprites against two exit buttons, with five rings around the point.
        city.desertSprites = new[] { blank, blank, blank };
        city.desertRings = UIs("DesertRing", go.transform, 5).Select(r => r.GetComponent<RectTransform>()).ToArray();
        city.desertPoint = UI("DesertPoint", go.transform).GetComponent<RectTransform>();
        city.positiveWater = Clip("PositiveWater", 1);
        city.negativeWater = Clip("NegativeWater", 1);
        city.randomSounds = new[] { Clip("CitySound", 3) };
    }

    /// <summary>
    /// Range hands each lambda its own target, so no copy is needed as in CityView's exit loop.
    /// </summary>
    static Button[] HealerButtons(string name, Transform parent, Action<int> onClick) =>
        Enumerable.Range(0, 2).Select(target => Btn(name + "(" + target + ")", parent, () => onClick(target))).ToArray();

    static void OtherScreens(Transform canvas)
    {
        var glider = UI("GliderUIScreen", canvas).AddComponent<GliderUIScreen>();
        glider.sliderGlider = HealthBar("GliderHealth", glider.transform);
        glider.sliderAmelia = HealthBar("AmeliaHealth", glider.transform);
        glider.sliderWater = WaterBar("Water", glider.transform);
        glider.borderWarning = UI("BorderWarning", glider.transform);
        Btn("ButtonHide", glider.transform, glider.ButtonHide);
        Btn("Pause", glider.transform, glider.Pause);

        var preGlider = UI("PreGliderScreen", canvas).AddComponent<PreGliderScreen>();
        preGlider.skyBox = Node("SkyBox", preGlider.transform);
        preGlider.characters = Node("Characters", preGlider.transform);
        preGlider.ameliaAnimator = Node("Amelia", preGlider.characters.transform).AddComponent<Animator>();
        preGlider.franciscoAnimator = Node("Francisco", preGlider.characters.transform).AddComponent<Animator>();
        preGlider.pregliderScreens = UIs("PreGlider", preGlider.transform, 3);
        preGlider.buttons = UI("Buttons", preGlider.transform);
        Btn("StartGliderButton", preGlider.buttons.transform, preGlider.StartGliderButton, "GLIDER_TAKE_OFF");
        // The cancel button is kept as an object; the take-off button is only wired.
        preGlider.gliderCancelButton = Btn("CancelGliderButton", preGlider.buttons.transform, preGlider.CancelGliderButton, "GLIDER_CANCEL").gameObject;

        var pause = UI("PauseMenu", canvas).AddComponent<PauseMenu>();
        // The pause menu repeats the city's five desert rings and point, adding four line images
        // with dotted and solid sprites.
        pause.desertRings = UIs("DesertRing", pause.transform, 5).Select(r => r.GetComponent<RectTransform>()).ToArray();
        pause.lines = Enumerable.Range(0, 4).Select(i => Img("Line" + i, pause.transform)).ToArray();
        pause.dottedSprite = blank;
        pause.solidSprite = blank;
        pause.desertPoint = UI("DesertPoint", pause.transform).GetComponent<RectTransform>();
        Label("Title", pause.transform, "PAUSE_TITLE");
        Btn("HidePause", pause.transform, pause.HidePause, "PAUSE_RESUME");
        Btn("GoToMainMenu", pause.transform, pause.GoToMainMenu, "PAUSE_MAIN_MENU");

        var gameOver = UI("GameOverScreen", canvas).AddComponent<GameOverScreen>();
        gameOver.skyBox = Node("SkyBox", gameOver.transform);
        gameOver.backgrounds = UIs("Background", gameOver.transform, 3);
        gameOver.TextPanel = UI("TextPanel", gameOver.transform);
        gameOver.textField = Label("Text", gameOver.TextPanel.transform);
        // Clicked by its name "ButtonGoToMainMenu". The object is stored as HideButton.
        gameOver.HideButton = Btn("ButtonGoToMainMenu", gameOver.transform, gameOver.ButtonGoToMainMenu, "GAMEOVER_MAIN_MENU").gameObject;
        gameOver.myAudio = Clip("GameOver", 3);

        var deportation = UI("DeportationScreen", canvas).AddComponent<DeportationScreen>();
        deportation.skyBox = Node("SkyBox", deportation.transform);
        deportation.borderControl = Node("BorderControl", deportation.transform);
        deportation.backgrounds = UIs("Background", deportation.transform, 3);
        Label("Text", deportation.transform, "DEPORTATION_TEXT");
        Btn("ButtonDeportation", deportation.transform, deportation.ButtonDeportation, "DEPORTATION_BUTTON");

        var collectionItem = UI("NewCollectionItem", canvas).AddComponent<NewCollectionItem>();
        Btn("HideNewCollectionItem", collectionItem.transform, collectionItem.HideNewCollectionItem, "MENU_BACK");
        // The found relic and, the first time, that it is new: DesertUI sets them as the screen opens.
        var hud = canvas.GetComponentInChildren<DesertUI>(true);
        hud.collectionNewItemImage = Img("RelictImage", collectionItem.transform);
        hud.collectionNewItemIndicator = Label("NewRelict", collectionItem.transform, "COLLECTION_NEW_ITEM").gameObject;
        Label("Hint", collectionItem.transform, "COLLECTION_HINT");

        var well = UI("WellInterface", canvas).AddComponent<WellInterface>();
        well.MakeDonationPopUp = UI("MakeDonationPopUp", well.transform);
        var donation = Label("Text", well.MakeDonationPopUp.transform);
        donation.gameObject.AddComponent<LocalizeMinimumDonation>().myText = donation;
        var dryWell = Label("DryWellText", well.MakeDonationPopUp.transform);
        dryWell.gameObject.AddComponent<LocalizeDesertNumber>().myText = dryWell;
        // All three pop-ups have a close button with the same name, "HideDonation", so a path must
        // name the pop-up to pick one.
        Btn("HideDonation", well.MakeDonationPopUp.transform, well.HideDonation, "WELL_CLOSE");
        well.ActiveWellPopUp = UI("ActiveWellPopUp", well.transform);
        Label("Text", well.ActiveWellPopUp.transform, "WELL_ACTIVE");
        // Per the naming rule the argument is in the name: this button takes 20.
        Btn("GetWater(20)", well.ActiveWellPopUp.transform, () => well.GetWater(20), "WELL_TAKE_WATER");
        Btn("HideDonation", well.ActiveWellPopUp.transform, well.HideDonation, "WELL_CLOSE");
        well.NoInternetConnectionPopUp = UI("NoInternetConnectionPopUp", well.transform);
        Label("Text", well.NoInternetConnectionPopUp.transform, "WELL_NO_INTERNET");
        Btn("HideDonation", well.NoInternetConnectionPopUp.transform, well.HideDonation, "WELL_CLOSE");
        // An empty pop-up with no children.
        well.DonationProcessPopUp = UI("DonationProcessPopUp", well.transform);

        var tutorial = UI("TutorialScreen", canvas).AddComponent<TutorialScreen>();
        // Panels run from TutorialPanel1 to TutorialPanel11 with keys TUT_1 to TUT_11. The array
        // starts at 0, so index 3 below is TutorialPanel4.
        tutorial.tutorialScreens = Enumerable.Range(1, 11).Select(i =>
        {
            var panel = UI("TutorialPanel" + i, tutorial.transform);
            // The first two tell a mouse's moves, not a finger's.
            Label("Text", panel.transform, "TUT_" + i).GetComponent<LocalizeMe>().differentStandalone = i <= 2;
            return panel;
        }).ToArray();
        // The gather-water slider and its text sit on the fourth panel.
        tutorial.gatherWaterSlider = UI("GatherWater", tutorial.tutorialScreens[3].transform).AddComponent<Slider>();
        tutorial.gatherWaterText = Label("GatherWaterText", tutorial.tutorialScreens[3].transform);

        var endGame = UI("EndGameView", canvas).AddComponent<EndGameView>();
        endGame.skyBox = Node("SkyBox", endGame.transform);
        endGame.dioramas = UIs("Diorama", endGame.transform, 12);
        endGame.UIs = UIs("Panel", endGame.transform, 12);
        // Twelve panels with keys END_0 to END_11. Each has a scroll rect holding its text and a
        // next button.
        for (int i = 0; i < 12; i++)
        {
            var scroll = UI("Scroll", endGame.UIs[i].transform).AddComponent<ScrollRect>();
            Label("Text", scroll.transform, "END_" + i);
            Btn("ButtonNextPanel", endGame.UIs[i].transform, endGame.ButtonNextPanel, "END_NEXT");
        }
        // The first panel's scroll rect. true lets it be found while the panel is inactive.
        endGame.scrollRect = endGame.UIs[0].GetComponentInChildren<ScrollRect>(true);
        endGame.influenceIcons = UIs("Influence", endGame.transform, 9);
        endGame.scrollAmount = 0.1f;

        // The same scroll, layout and fitter arrangement as an event container.
        var end = UI("EndScreen", canvas).AddComponent<EndScreen>();
        var endScroll = UI("Scroll", end.transform);
        endScroll.AddComponent<ScrollRect>();
        endScroll.AddComponent<LayoutElement>();
        end.scrollVerticalLayout = endScroll.AddComponent<VerticalLayoutGroup>();
        var endContainer = UI("Container", endScroll.transform);
        end.containerRectTransform = endContainer.GetComponent<RectTransform>();
        end.containerSizeFitter = endContainer.AddComponent<ContentSizeFitter>();
        end.uiText = Label("Story", endContainer.transform);
        end.scrollBar = UI("Scrollbar", end.transform).AddComponent<Scrollbar>();
        end.scrollButton = Btn("ScrollButton", end.transform, end.ScrollButton).gameObject;
        Btn("ButtonEndTheEnd", end.transform, end.ButtonEndTheEnd, "MENU_BACK");

        var endTest = UI("EndScreenTest", canvas).AddComponent<EndScreenTest>();
        // Events 1 to 5 plus four named images, nine in all. Each gets a caption below.
        endTest.eventList = Enumerable.Range(1, 5).Select(i => Img("Event" + i, endTest.transform)).ToArray();
        endTest.jerry = Img("Jerry", endTest.transform);
        endTest.flashlight = Img("Flashlight", endTest.transform);
        endTest.plankFire = Img("PlankFire", endTest.transform);
        endTest.gunFight = Img("GunFight", endTest.transform);
        endTest.achievementScreen = UI("AchievementScreen", endTest.transform);
        endTest.endText = UI("EndText", endTest.transform);
        Btn("NextButton", endTest.transform, endTest.NextButton);
        // Each achievement image has a caption that is dimmed with it.
        foreach (var image in endTest.eventList.Concat(new[] { endTest.jerry, endTest.flashlight, endTest.plankFire, endTest.gunFight }))
            Label("Text", image.transform);

        // The idle detector gets a threshold of 300.
        UI("IdleDetector", canvas).AddComponent<IdleDetector>().idleThreshold = 300;
    }

    static void Tooltip(Transform canvas)
    {
        var go = UI("Tooltip", canvas);
        go.AddComponent<Image>();
        var tooltip = go.AddComponent<Tooltip>();
        // Both the name and the description are switched on. The additional-info text and the
        // background are also wired.
        tooltip.showTooltipName = tooltip.showTooltipDesc = true;
        tooltip.tooltipTextName = Label("Name", go.transform).gameObject;
        tooltip.tooltipTextDesc = Label("Description", go.transform).gameObject;
        tooltip.tooltipAdditionalInfo = Label("AdditionalInfo", go.transform).gameObject;
        tooltip.tooltipBackground = UI("Background", go.transform);
    }

    #endregion

    #region Desert

    /// <summary>A box collider of the given size, centred at the object; on layer 10 it is an obstacle.</summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        // A trigger collider is created when trigger is true; otherwise it is a solid one.
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Model(string name, Transform parent)
    {
        var go = Node(name, parent);
        // Every model gets a renderer with a fresh Standard-shader material.
        go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        return go;
    }

    /// <summary>A map button prefab: a panel whose named child is the button the trigger listens to.</summary>
    static GameObject MapButton(string buttonName)
    {
        // The root panel is the prefab, and the button is its child named buttonName.
        var panel = new GameObject(buttonName + "Panel", typeof(RectTransform));
        Btn(buttonName, panel.transform, null);
        return Prefab(panel);
    }

    /// <summary>A 150 x 150 plate: ground, a rock on the obstacle layer, and plants.</summary>
    static GameObject Plate(string name, Vector3 rock, params Plant.PlantTypes[] plants)
    {
        var plate = new GameObject(name) { tag = "DesertTile" };
        // A box 1 unit tall centred at y = −0.5 puts the ground's top at y = 0, the plane that tap
        // and swipe aim at.
        Box(Model("Ground", plate.transform), new Vector3(150, 1, 150)).center = new Vector3(0, -0.5f, 0);
        var obstacle = Model("Rock", plate.transform);
        // The rock is 12 x 6 x 12 on layer 10, which the walkers' grid mask excludes.
        obstacle.layer = 10;
        obstacle.transform.localPosition = rock;
        Box(obstacle, new Vector3(12, 6, 12));
        var controller = plate.AddComponent<PlantsController>();
        controller.myPlants = plants.Select((type, i) =>
        {
            var plant = Model("Plant" + i, plate.transform).AddComponent<Plant>();
            plant.type = type;
            // Plants step across the plate: index 0 at (−50, 0, 50), index 1 at (−5, 0, 20), index
            // 2 at (40, 0, −10).
            plant.transform.localPosition = new Vector3(-50 + 45 * i, 0, 50 - 30 * i);
            return plant;
        }).ToArray();
        return Prefab(plate);
    }

    static Transform EndPlate(string name, bool city)
    {
        var plate = new GameObject(name);
        Box(Model("Ground", plate.transform), new Vector3(150, 1, 150)).center = new Vector3(0, -0.5f, 0);
        if (city)
        {
            var gate = Node("CityGate", plate.transform);
            gate.transform.localPosition = new Vector3(-40, 0, 0);
            // A trigger wall 150 deep spans the plate's whole depth at x = −40, so walking west
            // across the plate passes through it.
            Box(gate, new Vector3(10, 10, 150), true);
            gate.AddComponent<CityTrigger>();
        }
        return Prefab(plate).transform;
    }

    static GameObject WellPlate(string name)
    {
        // Each well plate has a rock at (40, 3, −40) and one agave.
        var plate = Plate(name, new Vector3(40, 3, -40), Plant.PlantTypes.AGAVE);
        var well = Node("Well", plate.transform);
        well.transform.localPosition = new Vector3(-30, 0, -30);
        var controller = well.AddComponent<WellController>();
        controller.WellModel = Model("WellModel", well.transform);
        controller.ConstructionSiteModel = Model("ConstructionSite", well.transform);
        // The well's trigger is 8 x 4 x 8. The controller and the trigger refer to each other:
        // myWellController one way, myTrigger the other.
        Box(well, new Vector3(8, 4, 8), true);
        var trigger = well.AddComponent<WellTrigger>();
        trigger.myWellController = controller;
        trigger.myGameObject = well;
        trigger.wellEventActivatorButtonPrefab = MapButton("WellEventActivatorButton");
        trigger.myAudio = Clip("Well", 1);
        controller.myTrigger = trigger;
        return plate;
    }

    static GameObject Cloud(string name, int particles)
    {
        var cloud = new GameObject(name) { tag = "Cloud" };
        // A trigger sphere of radius 12 at the cloud's root.
        cloud.AddComponent<SphereCollider>().radius = 12;
        cloud.GetComponent<SphereCollider>().isTrigger = true;
        var movement = cloud.AddComponent<CloudMovement>();
        movement.cloudActivatorButtonPrefab = MapButton("CloudActivatorButton");
        var body = Node("CloudBody", cloud.transform);
        body.transform.localPosition = new Vector3(0, 30, 0);
        var cs = body.AddComponent<CS_Cloud>();
        // Particle i sits at angle i radians on a circle of radius 8, 30 units up: i = 0 at (0, 0,
        // 8), i = 1 at about (6.73, 0, 4.32).
        cs.particles = Enumerable.Range(0, particles).Select(i => new CloudParticle
        {
            position = new Vector3(Mathf.Sin(i) * 8, 0, Mathf.Cos(i) * 8), size = new Vector2(6, 6)
        }).ToArray();
        body.AddComponent<CloudHarvest>();
        Model("Shadow", body.transform);
        return Prefab(cloud);
    }

    static GameObject EventPrefab(int mesh, GameObject button)
    {
        var root = new GameObject("Event" + mesh);
        // A trigger sphere of radius 6, with the shared map button as its activator.
        root.AddComponent<SphereCollider>().radius = 6;
        root.GetComponent<SphereCollider>().isTrigger = true;
        var trigger = root.AddComponent<DesertEventTrigger>();
        trigger.myGameObject = root;
        trigger.eventActivatorButtonPrefab = button;
        // A random encounter (the last mesh) has no map button: it starts when the player walks in.
        trigger.withButton = mesh != (int)DesertEventTrigger.EncounterType.RANDOM;
        trigger.myAudio = Clip("Event", 1);
        var fader = root.AddComponent<DistanceFader>();
        fader.myTextures = new Texture[0];
        // Four quarter-turn rotations are given to the fader. No textures, particles or trails are
        // given.
        fader.randomRotations = new float[] { 0, 90, 180, 270 };
        fader.myQuad = Model("Shadow", root.transform).transform;
        fader.allParticles = new ParticleSystem[0];
        fader.allTrailrenderers = new TrailRenderer[0];
        Model("Building", root.transform);
        return Prefab(root);
    }

    /// <summary>
    /// Francisco's scout bird. Its scan clip flies a loop ahead of him and back; near the end it
    /// fades the bird out (EndAnimation), and at the end it stops the particles.
    /// </summary>
    static void ScoutBird(Transform player)
    {
        var bird = Node("ScoutBird", player);
        bird.tag = "ScoutBird";
        bird.transform.localPosition = new Vector3(0, 10, 0);
        bird.AddComponent<SphereCollider>().radius = 12;
        bird.GetComponent<SphereCollider>().isTrigger = true;
        // Kinematic, so the trigger sphere takes part in trigger contacts without physics moving
        // the bird.
        bird.AddComponent<Rigidbody>().isKinematic = true;
        // An 8-second clip whose five positions start and end at (0, 10, 0), the bird's own local
        // position, so the loop closes. Its farthest point is 70 units ahead.
        var scan = new AnimationClip { name = "ScanTrigger", length = 8 };
        scan.localPositions = new[] { new Vector3(0, 10, 0), new Vector3(-25, 10, 30), new Vector3(0, 10, 70), new Vector3(25, 10, 30), new Vector3(0, 10, 0) };
        scan.events = new[]
        {
            new AnimationEvent { time = 7, functionName = "EndAnimation", floatParameter = 1 },
            new AnimationEvent { time = 8, functionName = "TrueEndAnimation" }
        };
        bird.AddComponent<Animator>().clips = new[] { scan };
        // The body's material gets _Cutoff set to 1.
        Model("Body", bird.transform).GetComponent<Renderer>().material.SetFloat("_Cutoff", 1);
        Node("Feathers", bird.transform).AddComponent<ParticleSystem>();
        bird.AddComponent<ScoutBirdView>().myMaterials = new System.Collections.Generic.List<Material>();
    }

    /// <summary>A map root's camera rig: the target it moves along x, and the map's and the event's virtual cameras.</summary>
    static void MapCamera(GameObject root, Vector3 target)
    {
        var mapCamera = root.AddComponent<DesertMapCamera>();
        mapCamera.camTarget = Node("CameraTarget", root.transform);
        mapCamera.camTarget.transform.localPosition = target;
        mapCamera.desertCamera = Node("DesertCamera", root.transform);
        mapCamera.desertCamera.AddComponent<CinemachineVirtualCamera>();
        mapCamera.eventCamera = Node("EventCamera", root.transform);
        mapCamera.eventCamera.AddComponent<CinemachineVirtualCamera>();
        // Only the map camera starts active; the event camera starts switched off.
        mapCamera.eventCamera.SetActive(false);
    }

    /// <summary>Francisco walks where the player taps; Amelia follows him and the glider trails behind.</summary>
    static Transform Walkers(Transform root, Vector3 start)
    {
        var player = Node("Player", root);
        player.tag = "Player";
        player.transform.position = start;
        // The player starts with the rotation held in ValueSettings.
        player.transform.rotation = Quaternion.Euler(ValueSettings.PLAYER_START_ROTATION);
        player.AddComponent<CharacterController>();
        player.AddComponent<Seeker>();
        var francisco = player.AddComponent<DesertPlayerController>();
        francisco.myAnimation = player.AddComponent<Animator>();
        var glider = Node("GliderV01", root);
        francisco.gliderTransform = glider.transform;
        francisco.gliderAnimation = glider.AddComponent<Animator>();
        // The glider starts 2 below and 6 behind the player.
        francisco.gliderStartPos = new Vector3(0, -2, -6);
        var gliderView = glider.AddComponent<GliderManagerView>();
        // Three models each of engines, wings and vessel, named from 1 to 3, for
        // GliderManagerView.
        gliderView.engineObjects = Enumerable.Range(1, 3).Select(i => Model("Engine" + i, glider.transform)).ToArray();
        gliderView.wingObjects = Enumerable.Range(1, 3).Select(i => Model("Wing" + i, glider.transform)).ToArray();
        gliderView.vesselObjects = Enumerable.Range(1, 3).Select(i => Model("Vessel" + i, glider.transform)).ToArray();
        var amelia = Node("Amelia", root);
        // The follower starts at the same (−3, 0, 2) offset that is stored as ameliaStartPos.
        amelia.transform.position = player.transform.position + new Vector3(-3, 0, 2);
        amelia.AddComponent<Seeker>();
        // An RVO agent, not a character controller: she walks up to Francisco without blocking him.
        amelia.AddComponent<Pathfinding.RVO.RVOController>();
        var ameliaWalk = amelia.AddComponent<DesertPlayerMovement>();
        var follow = amelia.AddComponent<AmeliaTargetUpdater>();
        follow.dpm = ameliaWalk;
        follow.dpmFrancisco = francisco;
        follow.target = player.transform;
        // The follower's target update interval is 1, and 3 when idle.
        follow.baseUpdateInterval = 1;
        follow.idleUpdateInterval = 3;
        francisco.ameliaTransform = amelia.transform;
        francisco.ameliaStartPos = new Vector3(-3, 0, 2);
        // The target marker exists but starts unrendered.
        Model("TargetMarker", root).GetComponent<Renderer>().enabled = false;
        ScoutBird(player.transform);
        return player.transform;
    }

    static GameObject DesertPrefab()
    {
        var root = new GameObject("Desert") { tag = "DesertMap" };
        var view = root.AddComponent<GenerateDesertView>();
        MapCamera(root, new Vector3(0, 100, 75));
        root.AddComponent<DesertGridMover>();

        // The walkers start 4 units below PLAYER_START_POSITION.
        view.playerTransform = Walkers(root.transform, ValueSettings.PLAYER_START_POSITION - new Vector3(0, 4, 0));

        // Each biome has three plates with the well plate in the middle. The sand, savanna and
        // mountains order matches the start plates, the end plates and the glider maps.
        view.desertPrefabs = new[]
        {
            Plate("Sand1", new Vector3(-30, 3, 30), Plant.PlantTypes.PRICKLY_PEAR, Plant.PlantTypes.BARREL_CACTUS),
            WellPlate("Sand2"),
            Plate("Sand3", new Vector3(20, 3, -45), Plant.PlantTypes.GOLD_LACE_CACTUS)
        };
        view.savannaPrefabs = new[]
        {
            Plate("Savanna1", new Vector3(0, 3, 40), Plant.PlantTypes.BUSH_FLOWER, Plant.PlantTypes.DEERGRASS),
            WellPlate("Savanna2"),
            Plate("Savanna3", new Vector3(-40, 3, 0), Plant.PlantTypes.HYACINTH)
        };
        view.mountainsPrefabs = new[]
        {
            Plate("Mountains1", new Vector3(30, 3, 30), Plant.PlantTypes.STAR_CACTUS),
            WellPlate("Mountains2"),
            Plate("Mountains3", new Vector3(-20, 3, -40), Plant.PlantTypes.DESERT_LILY)
        };
        view.firstStartPoint = EndPlate("FirstStartPoint", false);
        // Start plates have no gate. End plates and last cities have the city trigger.
        view.startPlates = new[] { "Sand", "Savanna", "Mountains" }.Select(t => EndPlate(t + "Start", false)).ToArray();
        view.endPlates = new[] { "Sand", "Savanna", "Mountains" }.Select(t => EndPlate(t + "End", true)).ToArray();
        view.lastCities = new[] { "Sand", "Savanna", "Mountains" }.Select(t => EndPlate(t + "LastCity", true)).ToArray();

        // Clouds with 12 and 20 particles.
        view.cloudPrefabs = new[] { Cloud("CloudSmall", 12), Cloud("CloudLarge", 20) };
        var eventButton = MapButton("EventActivatorButton");
        // Eight event prefabs, indices 0 to 7, all sharing one map button prefab.
        view.eventPrefabs = Enumerable.Range(0, 8).Select(i => EventPrefab(i, eventButton)).ToArray();

        var hidden = new GameObject("HiddenItem");
        Box(hidden, new Vector3(12, 4, 12), true);
        var hiddenItem = hidden.AddComponent<HiddenItem>();
        hiddenItem.allParticles = new[] { Node("Sparkle", hidden.transform).AddComponent<ParticleSystem>() };
        hiddenItem.myAudio = Clip("Dig", 1);
        view.hiddenItemPrefab = Prefab(hidden);

        var relict = new GameObject("AHRelict");
        Box(relict, new Vector3(2, 2, 2), true);
        var relictTrigger = relict.AddComponent<AHRelictTrigger>();
        relictTrigger.myAnimator = relict.AddComponent<Animator>();
        relictTrigger.fallingObject = Model("Relict", relict.transform);
        relictTrigger.myAudio = Clip("Relict", 1);
        view.AHRelictPrefab = Prefab(relict);
        // The same 20 as the collection's relic slots.
        view.AHRelictSprites = Enumerable.Repeat(blank, 20).ToArray();

        var plantEvent = new GameObject("PlantEvent");
        var eventPlant = plantEvent.AddComponent<EventPlant>();
        var plantTrigger = Node("PlantTrigger", plantEvent.transform);
        Box(plantTrigger, new Vector3(12, 4, 12), true);
        var plantEventTrigger = plantTrigger.AddComponent<EventPlantTrigger>();
        plantEventTrigger.myEventPlant = eventPlant;
        plantEventTrigger.myGameObject = plantEvent;
        plantEventTrigger.plantEventActivatorButtonPrefab = MapButton("PlantEventActivatorButton");
        plantEventTrigger.myAudio = Clip("Plant", 1);
        view.plantEventPrefab = Prefab(plantEvent);

        var harvester = new GameObject("MapHarvester") { tag = "Harvester" };
        harvester.AddComponent<SphereCollider>().radius = 4;
        harvester.GetComponent<SphereCollider>().isTrigger = true;
        harvester.AddComponent<Seeker>();
        harvester.AddComponent<Pathfinding.RVO.RVOController>();
        var drone = harvester.AddComponent<MapHarverserDrone>();
        // The map drone's speed is 400 and its scanning interval 5.
        drone.speed = 400;
        drone.scanningInterval = 5;
        drone.suckingAudio = Clip("Sucking", 2);
        drone.vortexParticle = Prefab(new GameObject("Vortex"));
        drone.harvestParticles = Node("HarvestParticles", harvester.transform);
        Node("GraphicParent", harvester.transform).AddComponent<Animator>();
        view.harvesterPrefab = Prefab(harvester).transform;

        var patrol = new GameObject("BorderPatrol");
        Box(patrol, new Vector3(4, 2, 4), true);
        patrol.AddComponent<CharacterController>();
        patrol.AddComponent<Seeker>();
        var patrolView = patrol.AddComponent<BorderPatrolView>();
        patrolView.modelTransform = Model("Truck", patrol.transform).transform;
        var catchZone = Node("CatchZone", patrol.transform);
        catchZone.AddComponent<SphereCollider>().radius = 10;
        catchZone.GetComponent<SphereCollider>().isTrigger = true;
        catchZone.AddComponent<BorderPatrolCollision>();
        // The truck is what its fader fades (and the scout bird reveals): it sits under the fader.
        patrolView.modelTransform.SetParent(catchZone.transform, false);
        var patrolFader = catchZone.AddComponent<DistanceFader>();
        patrolFader.myTextures = new Texture[0];
        // Unlike an event's fader, the patrol's has no rotations to pick from.
        patrolFader.randomRotations = new float[0];
        patrolFader.myQuad = Model("Shadow", catchZone.transform).transform;
        patrolFader.allParticles = new ParticleSystem[0];
        patrolFader.allTrailrenderers = new TrailRenderer[0];
        view.boarderControlPrefab = Prefab(patrol).transform;

        return Prefab(root);
    }

    #endregion

    #region Glider

    /// <summary>Outside the desert and the glider: the hidden item that a flight over the landing spot finds.</summary>
    static void HiddenItemLanding()
    {
        var go = new GameObject("HiddenItemLanding") { tag = "HiddenItemLanding" };
        var item = go.AddComponent<HiddenItem>();
        item.isLandingGame = true;
        item.allParticles = new ParticleSystem[0];
        go.AddComponent<LandingHiddenItemController>().myHiddenItem = item;
    }

    /// <summary>A cloud of the glider map: a trigger whose particles fill a disc of radius 8.</summary>
    static void GliderCloud(string name, Transform map, Vector3 position)
    {
        var cloud = Node(name, map);
        cloud.transform.localPosition = position;
        // A 20 x 10 x 20 trigger box holds the cloud.
        Box(cloud, new Vector3(20, 10, 20), true);
        cloud.AddComponent<CS_Cloud>().particles = Enumerable.Range(0, 300).Select(i => new CloudParticle
        {
            position = Quaternion.Euler(0, i * 137.5f, 0) * new Vector3(0, 0, 8 * Mathf.Sqrt(i / 300f)), size = new Vector2(6, 6)
        }).ToArray();
        cloud.AddComponent<CloudHarvest>();
        Model("Shadow", cloud.transform);
    }

    /// <summary>A 260 x 260 map around the glider's start: clouds, obstacles, a turret, landing spots and border zones.</summary>
    static Transform GliderMap(string name, GameObject shot)
    {
        var map = new GameObject(name);
        // A 400 x 400 ground 1 unit tall centred at y = −2.5, so its top is at y = −2.
        Box(Node("Ground", map.transform), new Vector3(400, 1, 400)).center = new Vector3(0, -2.5f, 0);
        var clouds = new[] { new Vector3(0, 0, 50), new Vector3(-40, 0, 110), new Vector3(60, 0, -30), new Vector3(-80, 0, -60) };
        for (int i = 0; i < clouds.Length; i++) GliderCloud("Cloud" + i, map.transform, clouds[i]);
        var rocks = new[] { new Vector3(40, 0, 80), new Vector3(-60, 0, 20), new Vector3(20, 0, -90) };
        for (int i = 0; i < rocks.Length; i++)
        {
            var rock = Model("Rock" + i, map.transform);
            // The rocks are tagged RandomGliderObstacles and sit on layer 10.
            rock.tag = "RandomGliderObstacles";
            rock.layer = 10;
            rock.transform.localPosition = rocks[i];
            Box(rock, new Vector3(10, 8, 10));
        }
        var turret = Model("Turret", map.transform);
        turret.layer = 10;
        turret.transform.localPosition = new Vector3(0, 0, 125);
        // At z = 125 and turned 180°, the turret faces the map's centre.
        turret.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Box(turret, new Vector3(3, 6, 3));
        // Guard adds the line renderer, the muzzle and the shared shot. Its returned turret then
        // gets an Animator.
        Guard<GuardTurret>(turret, shot).turretAnimator = turret.AddComponent<Animator>();
        foreach (var spot in new[] { new Vector3(70, 0, 110), new Vector3(-100, 0, 0) })
        {
            var marker = Node("LandingSpot", map.transform);
            marker.tag = "LandingSpot";
            marker.transform.localPosition = spot;
        }
        // Each zone lies on one side with its forward pointing inward, the way the glider is turned back.
        for (int i = 0; i < 4; i++)
        {
            var zone = Node("BorderZone" + i, map.transform);
            zone.tag = "BorderZone";
            zone.transform.localRotation = Quaternion.Euler(0, 90 * i, 0);
            // Zone i is turned 90·i degrees and placed 180 units out behind itself: i = 0 at (0,
            // 0, −180), i = 1 at (−180, 0, 0). Each box is 100 deep, so its inner face is 130 from
            // the centre, giving the 260 x 260 space between zones.
            zone.transform.localPosition = zone.transform.localRotation * new Vector3(0, 0, -180);
            Box(zone, new Vector3(460, 20, 100), true);
        }
        // Two harvester spawners at opposite corners, 5 units below the ground plane.
        map.AddComponent<HarvestersController>().harvesterSpawners = new[] { new Vector3(-120, -5, 120), new Vector3(120, -5, -120) }
            .Select((p, i) => { var s = Node("HarvesterSpawner" + i, map.transform); s.transform.localPosition = p; return s.transform; }).ToArray();
        return Prefab(map).transform;
    }

    /// <summary>The player's glider: a Rigidbody flying level, its net, and the mesh that tilts.</summary>
    static Transform GliderPlayer()
    {
        var player = new GameObject("PlayerGlider") { tag = "Player" };
        var body = player.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.drag = 2;
        body.angularDrag = 5;
        // No gravity, no vertical movement, and turning only about y, so the glider flies level.
        // The drag values slow it once it stops pushing.
        body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        Box(player, new Vector3(4, 1, 3));
        var net = Node("GliderNet", player.transform);
        net.tag = "GliderNet";
        // The net is a trigger sphere of radius 2 under the player.
        net.AddComponent<SphereCollider>().radius = 2;
        net.GetComponent<SphereCollider>().isTrigger = true;
        var mesh = Model("GliderV01", player.transform);
        var flight = player.AddComponent<PlayerMovementPhysBoosts>();
        flight.myMesh = mesh.transform;
        flight.myAnimation = mesh.AddComponent<Animator>();
        flight.rotationSpeed = 400;
        flight.tiltSpeed = 5;
        flight.maxBoost = 2;
        flight.boostAcceleration = 1;
        flight.maxRotationBoost = 2;
        flight.exponentialRotationBase = 0.5f;
        flight.exponentialRotationMultiplier = 1;
        flight.maxExponentialMultiplier = 2;
        flight.engineExhaust = Node("EngineExhaust", mesh.transform);
        flight.engineExhaust.AddComponent<ParticleSystem>();
        flight.engineExhaust2 = Node("EngineExhaust2", mesh.transform);
        flight.engineExhaust2.AddComponent<ParticleSystem>();
        flight.windPitch = Clip("Wind", 10);
        flight.groundCrashAudio = Clip("GroundCrash", 1);
        flight.groundCrashEffect = Prefab(new GameObject("GroundCrashEffect"));
        flight.gliderBrokenEffect = Prefab(new GameObject("GliderBrokenEffect"));
        flight.landingEffect = Node("LandingEffect", player.transform).AddComponent<ParticleSystem>();
        var bump = player.AddComponent<BumpingWithEnemy>();
        // The bump's bounce force is 2 and its torque force 0.002, with one collision clip.
        bump.bounceForce = 2;
        bump.torqueForce = 0.002f;
        bump.hitParticles = Prefab(new GameObject("HitParticles"));
        bump.collisionAudio = new[] { Clip("Bump", 1) };
        return Prefab(player).transform;
    }

    /// <summary>A drone that moves on the map's grid at the glider's height; "GraphicParent" holds its look.</summary>
    static T Drone<T>(string name, string tag, float radius, float speed) where T : DroneAStar
    {
        var drone = new GameObject(name) { tag = tag };
        var controller = drone.AddComponent<CharacterController>();
        controller.radius = radius;
        // The controller is 4 tall, with the radius given per drone type: 0.8 for the scout and
        // guard, 3 for the harvester.
        controller.height = 4;
        drone.AddComponent<Seeker>();
        Model("GraphicParent", drone.transform).AddComponent<Animator>();
        var ai = drone.AddComponent<T>();
        ai.speed = speed;
        // Each drone's hum clip is named after the drone, e.g. "ScoutDroneHum".
        ai.myAudio = Clip(name + "Hum", 2);
        return ai;
    }

    /// <summary>A guard's gun: the aiming line, the muzzle and the shot it fires.</summary>
    static T Guard<T>(GameObject go, GameObject shot) where T : GuardDrone
    {
        go.AddComponent<LineRenderer>();
        // Reuses a component of type T already on the object, as the guard drone's from Drone is,
        // and adds one otherwise, as for the turret.
        var guard = go.GetComponent<T>() ?? go.AddComponent<T>();
        guard.origin = Node("Origin", go.transform).transform;
        // The muzzle is 1 unit ahead of the object.
        guard.origin.localPosition = new Vector3(0, 0, 1);
        guard.shotPrefab = shot;
        return guard;
    }

    static GameObject GuardShot()
    {
        var shot = new GameObject("GuardDroneShot");
        // A trigger sphere of radius 0.25, carrying the shot's sounds and hit prefabs.
        shot.AddComponent<SphereCollider>().radius = 0.25f;
        shot.GetComponent<SphereCollider>().isTrigger = true;
        var gds = shot.AddComponent<GuardDroneShot>();
        gds.explosionAudio = Clip("Shot", 1);
        gds.crashSounds = new[] { Clip("ShotHit", 1) };
        gds.hitParticles = Prefab(new GameObject("HitParticles"));
        gds.hitParticlesSmall = Prefab(new GameObject("HitParticlesSmall"));
        return Prefab(shot);
    }

    static GameObject GliderPrefab()
    {
        var root = new GameObject("GliderGame") { tag = "GliderGame" };
        var game = root.AddComponent<GliderGameManagerView>();
        var camera = Node("SecondCamera", root.transform);
        camera.AddComponent<Camera>();
        camera.AddComponent<SmoothCamera>();
        game.playerPrefab = GliderPlayer();
        // One shot prefab serves all three maps' turrets and the guard drone.
        var shot = GuardShot();
        // One map per biome, each in its own TransformArray, in the same sand, savanna and
        // mountains order as the desert prefab.
        game.mapPrefabs = new[] { "Sand", "Savanna", "Mountains" }.Select(t => new TransformArray { transforms = new[] { GliderMap(t + "Map", shot) } }).ToArray();
        // Drones appear five units above their spawner, at the glider's height.
        game.spawners = new[] { new Vector3(100, -5, -100), new Vector3(-100, -5, -120) }
            .Select((p, i) => { var s = Node("Spawner" + i, root.transform); s.transform.localPosition = p; return s.transform; }).ToArray();
        // The scout count is 2.
        game.scoutCount = 2;
        var scout = Drone<ScoutDrone>("ScoutDrone", "Enemy", 0.8f, 1000);
        scout.vortexParticle = Prefab(new GameObject("Vortex"));
        scout.callHelpAudio = Clip("CallHelp", 1);
        scout.suckingAudio = Clip("ScoutSucking", 2);
        game.scoutPrefab = Prefab(scout.gameObject).transform;
        game.guardPrefab = Prefab(Guard<GuardDrone>(Drone<GuardDrone>("GuardDrone", "Enemy", 0.8f, 1000).gameObject, shot).gameObject).transform;
        var harvester = Drone<HarvesterDrone>("Harvester", "HarvesterCollider", 3, 500);
        harvester.harvestingBuildUp = Clip("HarvestingBuildUp", 2);
        harvester.harvestingLoop = Clip("HarvestingLoop", 2);
        harvester.harvestObject = Node("HarvestObject", harvester.transform);
        harvester.harvestObject.AddComponent<SphereCollider>().radius = 5;
        harvester.harvestObject.GetComponent<SphereCollider>().isTrigger = true;
        harvester.harvestObject.AddComponent<HarvesterCollision>();
        // The harvest trigger starts switched off.
        harvester.harvestObject.SetActive(false);
        game.harvesterPrefab = Prefab(harvester.gameObject).transform;
        // The harvester countdown is 20.
        game.harvesterCountdown = 20;

        var spot = new GameObject("LandingSpotHiddenItem");
        // A 10 x 10 x 10 trigger with an animated cube, stored as the landing spot prefab.
        Box(spot, new Vector3(10, 10, 10), true);
        var landing = spot.AddComponent<LandingCollision>();
        landing.myAnimator = spot.AddComponent<Animator>();
        landing.cubeTransform = Model("Cube", spot.transform).transform;
        game.landingSpotPrefab = Prefab(spot).transform;
        return Prefab(root);
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// The tutorial's map, placed at (0, 0, 75): ground, the walkers, the place to walk to, the cloud and
    /// the town (each shown in its step) and the event's prefab; its root moves the camera as a desert's does.
    /// </summary>
    static GameObject TutorialPrefab()
    {
        var root = new GameObject("Tutorial") { tag = "DesertMap" };
        MapCamera(root, new Vector3(0, 100, 0));
        root.AddComponent<DesertGridMover>();
        var tutorial = root.AddComponent<TutorialController>();
        // 300 long and centred at x = 75, the ground spans x = −75 to 225. The start (−10), target
        // (40), cloud (90) and town (200) all lie on it.
        Box(Model("Ground", root.transform), new Vector3(300, 1, 150)).center = new Vector3(75, -0.5f, 0);
        Walkers(root.transform, new Vector3(-10, 1, 0));

        tutorial.movementTarget = Model("MovementTarget", root.transform);
        tutorial.movementTarget.transform.localPosition = new Vector3(40, 0, 0);
        // The movement target is a 10-unit trigger box carrying TutorialMovement.
        Box(tutorial.movementTarget, new Vector3(10, 10, 10), true);
        tutorial.movementTarget.AddComponent<TutorialMovement>();

        tutorial.tutorialCloud = Cloud("TutorialCloud", 12);
        // Cloud returns the prefab, which is then placed under the tutorial root at (90, 0, 30).
        tutorial.tutorialCloud.transform.SetParent(root.transform, false);
        tutorial.tutorialCloud.transform.localPosition = new Vector3(90, 0, 30);

        // Started by walking in, with no map button.
        tutorial.tutorialEventPrototype = EventPrefab(2, null);
        // EventPrefab(2, null) has no button to show, and withButton is set to false for it here
        // as well.
        tutorial.tutorialEventPrototype.GetComponent<DesertEventTrigger>().withButton = false;

        tutorial.tutorialCity = Model("TutorialCity", root.transform);
        tutorial.tutorialCity.transform.localPosition = new Vector3(200, 0, 0);
        // The town's trigger has the city gate's 10 x 10 x 150 shape and the same CityTrigger.
        Box(tutorial.tutorialCity, new Vector3(10, 10, 150), true);
        tutorial.tutorialCity.AddComponent<CityTrigger>();
        return Prefab(root);
    }

    #endregion
}
