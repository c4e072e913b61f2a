/*
 * Checks the scan page: tracking and catching a ghost with the spell button, going to the box page
 * and back, and tap-to-focus. Each test starts the game and opens the page, then drives it with
 * text commands and matches the log they return. PlayerPrefs, Util statics and image textures
 * carry the results from one step to the next.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ScanTests : GameTest
{
    /// <summary>
    /// A tap that focuses must log both lines together and in this order. Blocked taps are checked
    /// by the absence of any [camera] line.
    /// </summary>
    const string focus = "[camera] focus FOCUS_MODE_TRIGGERAUTO\n[camera] focus FOCUS_MODE_CONTINUOUSAUTO";

    [Fact]
    public void SpellButtonCatchesTheTrackedGhostOnly()
    {
        Start();
        GoTo("ScanPage");
        Assert.Null(Find("spell"));
        string found = Run("track AR-01");
        Assert.Contains("[server] PacimGHost AR: User found ghost AR-01", found);
        Assert.True(Find("ghost_Shadow").GetComponent<Renderer>().enabled);
        Assert.True(Find("ghost_Shadow").GetComponent<Animation>().isPlaying);
        Assert.NotNull(Find("aim_found"));
        // Exactly one spellclick match is expected, so a click handled twice fails here.
        Assert.Single(Regex.Matches(Run("click spell"), "spellclick"));
        Assert.Equal(1, PlayerPrefs.GetInt("ghost1"));
        Assert.Equal(1, Util.last_caught_ghost);
        Assert.Equal("1", Image("countImage").texture.name);
        Assert.Equal("sealedText", Image("CatchText").texture.name);
        Run("wait 0.1");
        Assert.NotEqual("catch00", Image("movie").texture.name);
        Assert.Equal(1, Image("movie").alpha);
        Run("wait 1");
        Assert.False(Util.showCaughtMovie);
        Assert.Equal(0, Image("movie").alpha);
        Assert.Null(Find("ghost_Shadow"));
        // Losing the track reverts the catch text and removes the spell button. A different ghost
        // tracked next stays at ghost2 = 0.
        Run("lose AR-01");
        Assert.Equal("unsealedText", Image("CatchText").texture.name);
        Assert.Null(Find("spell"));
        Run("track AR-02");
        Assert.NotNull(Find("soldier_0514"));
        Assert.Equal(0, PlayerPrefs.GetInt("ghost2"));
    }

    [Fact]
    public void BoxButtonOpensTheBoxWithABackButton()
    {
        Start();
        GoTo("ScanPage");
        Assert.Contains("[level] 1920_BoxPage", Run("click GhostBoxButton", "wait 1"));
        Assert.Null(Find("SidemenuButton"));
        Assert.Contains("[level] 1920_ScanPage", Run("click back_button", "wait 1"));
        GoTo("BoxPage");
        // Opened directly rather than from the scan page, the box page shows no back button.
        Assert.Null(Find("back_button"));
    }

    [Fact]
    public void TapFocusesUnlessAGhostIsShownOrInTheTopStrip()
    {
        Start();
        GoTo("ScanPage");
        Assert.Contains(focus, Run("tap 540 900"));
        Assert.DoesNotContain("[camera]", Run("tap 540 1850"));
        Run("track AR-03");
        Assert.DoesNotContain("[camera]", Run("tap 540 900"));
    }
}
