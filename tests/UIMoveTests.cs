/*
 * Tests the level-select pager. For swipes, arrow messages and different unlocked levels, it
 * checks which of the four page dots is highlighted, where the pager slides, and which arrows,
 * labels and markers it shows.
 */
using System;
using UnityEngine;
using Xunit;

public class UIMoveTests : SceneTest
{
    private readonly UIMove pager;

    public UIMoveTests()
    {
        pager = Program.Pager;
    }

    /// <summary>
    /// Returns the index of the dot that uses the chosen sprite, which is the current page, or -1
    /// when no dot uses it.
    /// </summary>
    private int Page()
    {
        UISprite[] dots = { pager.point01, pager.point02, pager.point03, pager.point04 };
        return Array.FindIndex(dots, d => d.spriteName == "choose_2");
    }

    [Fact]
    public void SwipesAndArrowsTurnPagesToTheLastAndBack()
    {
        // With level 16 unlocked the pager opens on page 1. Two leftward drags while pressed reach
        // page 2, and a rightward drag after release goes back to page 1.
        g.UnLockLevel = 16;
        ui.levelSelectGUI.SetActive(true);
        pager.gameObject.SendMessage("OnPress", true);
        pager.gameObject.SendMessage("OnDrag", new Vector2(-8, 0));
        pager.gameObject.SendMessage("OnDrag", new Vector2(-8, 0));
        Assert.Equal(2, Page());

        pager.gameObject.SendMessage("OnPress", false);
        pager.gameObject.SendMessage("OnDrag", new Vector2(8, 0));
        Assert.Equal(1, Page());

        // Three right steps from page 1 would reach page 4 but stop at the last page, 3. Each page
        // sits 600 units further left, so once the slide settles x is about -1800.
        for (int i = 0; i < 3; i++)
        {
            pager.gameObject.SendMessage("OnRight");
        }
        Program.Run(3);
        Assert.Equal(3, Page());
        Assert.Equal("第3章 战场废墟", pager.levelName.text);
        Assert.True(pager.wenHao.activeSelf && !pager.levelINfo.activeSelf);
        Assert.True(pager.buttonLeft.activeSelf && !pager.buttonRight.activeSelf);
        Assert.InRange(pager.transform.localPosition.x, -1801f, -1799f);

        pager.gameObject.SendMessage("OnLeft");
        Assert.Equal(2, Page());
        Assert.True(pager.levelINfo.activeSelf && !pager.wenHao.activeSelf && pager.buttonRight.activeSelf);
    }

    /// <summary>
    /// Levels up to 14 fall on the first chapter, 15 on the second and 30 on the third. The pager
    /// starts at -600 times the page index.
    /// </summary>
    [Theory]
    [InlineData(14, 0, 0f, "第1章 初露锋芒")]
    [InlineData(15, 1, -600f, "第2章 冰天雪地")]
    [InlineData(30, 2, -1200f, "第3章 战场废墟")]
    public void OpensOnTheChapterOfTheUnlockedLevel(int unlocked, int page, float x, string title)
    {
        g.UnLockLevel = unlocked;
        ui.levelSelectGUI.SetActive(true);
        Assert.Equal(page, Page());
        Assert.Equal(x, pager.transform.localPosition.x);
        Assert.Equal(title, pager.levelName.text);
        Assert.Equal(page != 0, pager.buttonLeft.activeSelf);
        Assert.True(pager.buttonRight.activeSelf && pager.levelINfo.activeSelf);
    }

    [Fact]
    public void TheFirstPageTurnsNoFurtherLeft()
    {
        // On page 0, neither the left arrow message nor a rightward drag moves the pager, and its
        // left arrow stays hidden.
        ui.levelSelectGUI.SetActive(true);
        pager.gameObject.SendMessage("OnLeft");
        pager.gameObject.SendMessage("OnDrag", new Vector2(8, 0));
        Program.Run(1);
        Assert.Equal(0, Page());
        Assert.Equal(0f, pager.transform.localPosition.x);
        Assert.False(pager.buttonLeft.activeSelf);
    }
}
