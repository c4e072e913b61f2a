/*
 * Drives the menus of the running game: the tutorial slides, the side menu with its back and swipe
 * gestures, page buttons, the language switch, the rules popup and the analytics hits. State is
 * read back through Animator states, named GameObjects, Util fields and Time.timeScale.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Animator state name of the side menu panel, e.g. 1920_SideMenuSlideIn once it has opened.
    /// </summary>
    static string Slide => Find("SideMenuPanel").GetComponent<Animator>().state;

    [Fact]
    public void TutorialSwipesMoveThePageAndDotsWithinOneToFour()
    {
        Start();
        Run("click StartButton", "wait 0.1", "swipe 300");
        // A right swipe on the first slide is expected to play nothing, and four left swipes end
        // on 3to4, so the page stays within 1 to 4.
        Assert.Null(Find("tutorSlidePanel").GetComponent<Animator>().state);
        Run("swipe -300", "swipe -300", "swipe -300", "swipe -300");
        Assert.Equal("TutorSlide3to4_1920", Find("tutorSlidePanel").GetComponent<Animator>().state);
        Assert.Equal("active_dot", Image("dot4").texture.name);
        Run("swipe 300");
        Assert.Equal("TutorSlide4to3_1920", Find("tutorSlidePanel").GetComponent<Animator>().state);
        Assert.Equal("active_dot", Image("dot3").texture.name);
        Assert.Equal("inactive_dot", Image("dot4").texture.name);
        Assert.Contains("[level] 1920_ScanPage", Run("click BeginButton", "wait 1"));
    }

    [Fact]
    public void SmallScreenTutorialPlaysItsOwnSlides()
    {
        // The 640x960 size plays slide states without the _1920 suffix used at the default
        // 1080x1920.
        Start("640x960");
        Run("click StartButton", "wait 0.1", "swipe -300");
        Assert.Equal("TutorSlide1to2", Find("tutorSlidePanel").GetComponent<Animator>().state);
    }

    [Fact]
    public void SideMenuOpensAndClosesAndHoldsGameTime()
    {
        Start();
        Run("click SidemenuButton", "wait 1");
        Assert.Equal("1920_SideMenuSlideIn", Slide);
        // With timeScale 0, Player.Frame adds no time, so Time.time stands still while the menu is
        // open.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("fade_loading"));
        Run("click SidemenuButton", "wait 1");
        Assert.Equal("1920_SideMenuSlideOut", Slide);
        Assert.Null(Find("fade_loading"));
        // Back toggles CloseArea, a right swipe of 100 shows it and a left one removes it;
        // clicking CloseArea slides the menu out and restores timeScale 1.
        Run("back");
        Assert.NotNull(Find("CloseArea"));
        Run("back");
        Assert.Null(Find("CloseArea"));
        Run("back", "swipe 100");
        Assert.NotNull(Find("CloseArea"));
        Run("swipe -100");
        Assert.Null(Find("CloseArea"));
        Run("back", "click CloseArea");
        Assert.Equal("1920_SideMenuSlideOut", Slide);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PageButtonOpensItsPage()
    {
        Start();
        Assert.Contains("[level] 1920_HistoryPage", GoTo("HistoryPage"));
        Assert.Equal("HistoryPage", Util.page);
        Assert.NotNull(Find("Title"));
        Assert.Null(Find("TitleEng"));
    }

    [Fact]
    public void LangPageSwitchesTheLanguageAndReloadsThePage()
    {
        Start();
        // The LangPage button toggles the language and reloads the page it was opened from,
        // MainPage here; opened from ScanPage it reloads ScanPage and turns Chinese back on.
        string english = GoTo("LangPage");
        Assert.Contains("[level] 1920_MainPage", english);
        Assert.Contains("[ga] screen MainPage (Eng)", english);
        Assert.NotNull(Find("StartButtonEng"));
        Assert.Null(Find("StartButton"));
        Assert.NotNull(Find("MainTextEng"));
        Assert.Null(Find("MainText"));
        GoTo("ScanPage");
        Assert.Contains("[level] 1920_ScanPage", GoTo("LangPage"));
        Assert.True(Util.isChinese);
        Assert.NotNull(Find("CatchText"));
    }

    [Fact]
    public void RuleButtonShowsAndClosesTheRules()
    {
        Start();
        Assert.Null(Find("rulePopup"));
        Run("click RuleButton");
        Assert.NotNull(Find("ruleScrollRect"));
        Assert.Null(Find("ruleScrollRectEng"));
        Assert.True(Util.showingPopup);
        Run("click close_rule_popup_button");
        Assert.Null(Find("rulePopup"));
        Assert.False(Util.showingPopup);
    }

    [Fact]
    public void AnalyticsNameTheScreenAndFollowPause()
    {
        // On a cold start the screen hit comes just before the session start; pause and resume
        // stop and start the session.
        Assert.Contains("[ga] screen MainPage (中)\n[ga] session start", Start());
        Assert.Contains("[ga] session stop", Run("pause"));
        Assert.Contains("[ga] session start", Run("resume"));
    }
}
