/*
 * Tests the tank reveal panel. SetOpenTank shows only the model for the given tank and sets its
 * name label. Opening the panel pauses the game and closing it resumes play.
 */
using System.Linq;
using Xunit;

public class UIOpenTankTests : SceneTest
{
    private static string[] Shown()
    {
        return UIOpenTank.Instance.tanks.Where(t => t.activeSelf).Select(t => t.name).ToArray();
    }

    [Fact]
    public void RevealPausesShowsTheTankAndResumesWhenClosed()
    {
        ui.openTankGUI.SetActive(true);
        UIOpenTank.Instance.SetOpenTank(EnumData.HeroTank.GangTieXia);
        Assert.True(g.GamePause);
        Assert.Equal(new[] { "TK_gangtiexia" }, Shown());
        Assert.Equal("钢铁侠", UIOpenTank.Instance.tankname.text);

        ui.openTankGUI.SetActive(false);
        Assert.False(g.GamePause);
    }

    [Fact]
    public void OnlyTheMatchingModelIsShown()
    {
        // A second call replaces the first model. Null hides every model and clears the name.
        UIOpenTank.Instance.SetOpenTank(EnumData.HeroTank.HuiXiong);
        UIOpenTank.Instance.SetOpenTank(EnumData.HeroTank.TianQi);
        Assert.Equal(new[] { "TK_shanmao" }, Shown());

        UIOpenTank.Instance.SetOpenTank(EnumData.HeroTank.Null);
        Assert.Empty(Shown());
        Assert.Equal(string.Empty, UIOpenTank.Instance.tankname.text);
    }
}
