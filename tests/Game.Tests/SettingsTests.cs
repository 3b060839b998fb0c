/*
 * Runs the main menu's settings panel: language, difficulty and resolution. Without a save, a
 * language or difficulty choice goes straight into PlayerPrefs. With a save, each choice first
 * shows a ChangeWarning. Confirming a language change drops the save, so ButtonContinue keeps its
 * text but is no longer a button. Quest 67 in the QuestDatabase serves as a sample of quest text,
 * which follows the language. Menu and Settings build the paths the screen command prints.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    const string Menu = "UIs/UITabletDesktop/MainMenu/";
    const string Settings = Menu + "SettingsPanel/";

    [Fact]
    public void ALanguageSwitchChangesTheMenuTextsAndTheQuests()
    {
        using var game = new GameSession();
        string english = game.Run("wait 3", "click ButtonSettings", "click Language/ButtonToggleDropdown", "screen");
        Assert.Contains("text " + Settings + "Language/ButtonToggleDropdown/Text: ENGLISH", english);
        Assert.Contains("text " + Settings + "Language/Dropdown/ButtonChoseLanguage(Clone)/Text: DEUTSCH", english);
        Assert.StartsWith("An old man", game.Model.QuestDatabase.QuestByID(67).eventText);

        // Without a save the language changes at once.
        string german = game.Run("click ButtonChoseLanguage(Clone)", "click ButtonBack(true)", "screen");
        Assert.Contains("text " + Menu + "MainPanel/ButtonRequestStart/Text: Neues Spiel", german);
        Assert.StartsWith("Ein alter Mann", game.Model.QuestDatabase.QuestByID(67).eventText);
        // The language is stored as the code "de".
        Assert.Equal("de", PlayerPrefs.GetString("Language"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void WithASaveLanguageAndDifficultyAskFirstThenTheLanguageDropsTheSave()
    {
        string dir;
        // This session only makes a save. The next one opens its directory so the menu finds it.
        using (var first = new GameSession())
        {
            dir = first.DataDir;
            first.StartNewGame();
        }
        using var game = new GameSession(dir);
        game.Run("wait 3", "click ButtonSettings");

        // Choosing HARD over a save only shows the warning. The stored level stays MEDIUM until
        // confirmDifficulty is clicked.
        string asked = game.Run("click startChangingDifficultyLevel(HARD)", "screen");
        Assert.Contains("text " + Settings + "Difficulty/ChangeWarning/Text: Change the difficulty", asked);
        Assert.Equal("MEDIUM", PlayerPrefs.GetString("DifficultyLevel"));
        game.Run("click confirmChangeDifficulty");
        Assert.Equal("HARD", PlayerPrefs.GetString("DifficultyLevel"));
        // Confirming over a save also sets DifficultyChanged to TRUE.
        Assert.Equal("TRUE", PlayerPrefs.GetString("DifficultyChanged"));

        // The warning is in the chosen language; nothing changes until it is confirmed.
        string warned = game.Run("click Language/ButtonToggleDropdown", "click ButtonChoseLanguage(Clone)", "screen");
        Assert.Contains("text " + Settings + "Language/ChangeWarning/Text: Wenn du die Sprache wechselst", warned);
        Assert.Contains("text " + Settings + "Language/ChangeWarning/ButtonChangeLanguage/Text: Sprache wechseln", warned);
        // Only the warning follows the chosen language. The panel's title is still English.
        Assert.Contains("text " + Settings + "Language/Title: Language", warned);

        string changed = game.Run("click ButtonChangeLanguage", "click ButtonBack(true)", "screen");
        Assert.Contains("text " + Menu + "MainPanel/ButtonContinue/Text: Fortsetzen", changed);
        // The German menu still shows Continue's text, but no longer as a button, because the
        // language change dropped the save.
        Assert.DoesNotContain("button " + Menu + "MainPanel/ButtonContinue", changed);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void DifficultyWithoutASaveIsStoredAtOnceAndTheLevelsTipShowsWhileThePointerIsOnIt()
    {
        using var game = new GameSession();
        string easy = game.Run("wait 3", "click ButtonSettings", "click startChangingDifficultyLevel(EASY)", "screen");
        Assert.Equal("EASY", PlayerPrefs.GetString("DifficultyLevel"));
        // The pointer stays on EASY after the click, so its tip shows. The chosen level stops
        // being a button, and no warning appears without a save.
        Assert.Contains("text " + Settings + "Difficulty/startChangingDifficultyLevel(EASY)/Tip: Walking uses little water", easy);
        Assert.DoesNotContain("button " + Settings + "Difficulty/startChangingDifficultyLevel(EASY)", easy);
        Assert.DoesNotContain("Difficulty/ChangeWarning", easy);

        // Moving to MEDIUM takes the pointer off EASY, and no tip is left on screen.
        Assert.DoesNotContain("Tip:", game.Run("click startChangingDifficultyLevel(MEDIUM)", "click ButtonBack(true)", "screen"));
        Assert.Equal("MEDIUM", PlayerPrefs.GetString("DifficultyLevel"));
    }

    [Fact]
    public void AnUnconfirmedResolutionRevertsAfterTenSeconds()
    {
        using var game = new GameSession();
        // The first ChangeResolution entry sets 1280 x 720, starting from a width of 1920.
        string changed = game.Run("wait 3", "click ButtonSettings", "click Resolution/ButtonToggleDropdown", "click ChangeResolution(Clone)",
            "wait 1", "screen");
        Assert.Equal(1280, Screen.width);
        Assert.Contains("text " + Settings + "Resolution/ButtonToggleDropdown/Text: 1280 x 720", changed);
        Assert.Contains("text " + Settings + "Resolution/WarningWindow/ChangeResolutionBack/Text: Revert (8)", changed);

        // Nine more seconds without confirming put the width back to 1920 and close the warning
        // window.
        string reverted = game.Run("wait 9", "screen");
        Assert.Equal(1920, Screen.width);
        Assert.Contains("text " + Settings + "Resolution/ButtonToggleDropdown/Text: 1920 x 1080", reverted);
        Assert.DoesNotContain("WarningWindow", reverted);
    }
}
