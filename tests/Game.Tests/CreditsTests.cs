using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreditsTests
{
    [Fact]
    public void CreditsScrollToTheEndAndStopWhenDragged()
    {
        using var game = new GameSession();
        ScrollRect scroll = GameObject.Find("CreditsPanel").GetComponent<ScrollRect>();

        game.Run("wait 0.5");
        float moved = scroll.horizontalNormalizedPosition;
        Assert.InRange(moved, 0.2f, 0.3f);

        game.Run("drag CreditsPanel CreditsPanel", "wait 1");
        Assert.Equal(moved, scroll.horizontalNormalizedPosition, 0.02f);
    }
}
