/*
 * Checks the main menu from start-up. The splash is followed by a menu that shows Continue but not
 * as a button when there is no save. Credits open and scroll on their own, stay put when dragged,
 * and close back to the menu. Quit asks the engine host to quit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    const string Menu = "UIs/UITabletDesktop/MainMenu/";

    [Fact]
    public void StartGoesFromSplashToTheMenuWhichOffersNoContinueWithoutASave()
    {
        using var game = new GameSession();
        string log = game.Run("wait 3", "screen");

        // The splash state comes before the main-menu state in the log.
        Assert.True(log.IndexOf("New GameState: SPLASH") < log.IndexOf("New GameState: MAINMENU"));
        Assert.Contains("text " + Menu + "MainPanel/ButtonRequestStart/Text: New Game", log);
        Assert.Contains("button " + Menu + "MainPanel/ButtonRequestStart", log);
        Assert.Contains("text " + Menu + "MainPanel/ButtonContinue/Text: Continue", log);
        // Continue shows as text only: without a save, it prints no button line.
        Assert.DoesNotContain("button " + Menu + "MainPanel/ButtonContinue", log);
        // Nothing of the splash screen is printed after the menu appears.
        Assert.DoesNotContain("SplashScreen", log.Substring(log.IndexOf("New GameState: MAINMENU")));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void CreditsOpenScrollStopWhenDraggedAndCloseBackToTheMenu()
    {
        using var game = new GameSession();
        string credits = game.Run("wait 3", "click ButtonCredits", "wait 1", "screen");
        Assert.Contains("text " + Menu + "CreditsPanel/Content/Text: Made by the development team.", credits);
        Assert.DoesNotContain("MainPanel", credits);

        ScrollRect scroll = GameObject.Find("CreditsPanel").GetComponent<ScrollRect>();
        float scrolled = scroll.horizontalNormalizedPosition;
        // The credits have scrolled on their own to between 0.05 and 0.15.
        Assert.InRange(scrolled, 0.05f, 0.15f);
        // Dragging the panel onto itself holds the scroll, so the position stays within 0.01.
        game.Run("drag CreditsPanel CreditsPanel", "wait 1");
        Assert.Equal(scrolled, scroll.horizontalNormalizedPosition, 0.01f);

        string back = game.Run("click ButtonBack", "screen");
        Assert.Contains("button " + Menu + "MainPanel/ButtonCredits", back);
        Assert.DoesNotContain("CreditsPanel", back);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        using var game = new GameSession();
        game.Run("wait 3", "click ButtonQuit");
        // ButtonQuit sets the host's quit request.
        Assert.True(EngineHost.QuitRequested);
    }
}
