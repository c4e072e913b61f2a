/*
 * Checks start-up: seeding of ghost prefs, the level prefix chosen by screen size, the server
 * calls from the main page and what they store, the start button's tutorial-once rule, and running
 * with the server stopped. Tests that call Start twice depend on PlayerPrefs written by the first
 * call still being there for the second.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartSeedsGhostsAndOpensTheMainPage()
    {
        Assert.Contains("[level] 1920_MainPage", Start());
        // Keys ghost1 to ghost4 must each exist with value 0, the value ScanTests shows turning to
        // 1 on a catch.
        for (int i = 1; i <= 4; i++)
        {
            Assert.True(PlayerPrefs.HasKey("ghost" + i));
            Assert.Equal(0, PlayerPrefs.GetInt("ghost" + i));
        }
    }

    [Fact]
    public void RestartKeepsCaughtGhostsAndSmallScreensGetThe4Levels()
    {
        Start();
        PlayerPrefs.SetInt("ghost2", 1);
        // A 640x960 screen loads the 4_ levels instead of 1920_, and this second Start must not
        // reset ghost2.
        Assert.Contains("[level] 4_MainPage", Start("640x960"));
        Assert.Equal(1, PlayerPrefs.GetInt("ghost2"));
    }

    [Fact]
    public void MainPageFillsFlagDeviceAndUnlockFromTheServer()
    {
        Start();
        Run("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("flag"));
        Assert.NotEmpty(PlayerPrefs.GetString("deviceID"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockFrame"));
        Assert.False(PlayerPrefs.HasKey("upload"));
    }

    [Fact]
    public void MainPageAsksOnlyWhatIsMissingOrZero()
    {
        // The server answers flag 0 and unlockFrameTime is set to long.MaxValue before start, so
        // both stored values are expected to be 0.
        Start(server: new GameServer(flag: 0), setup: () => WWWHandler.unlockFrameTime = long.MaxValue);
        Run("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("flag"));
        Assert.Equal(0, PlayerPrefs.GetInt("unlockFrame"));
        string device = PlayerPrefs.GetString("deviceID");
        PlayerPrefs.SetInt("flag", 1);
        PlayerPrefs.SetString("member", "m1");
        // Now flag is 1 and member is set, so the flag and init requests are skipped. The time
        // request still runs, deviceID is kept and upload is written as 0.
        string again = Start() + Run("wait 0.1");
        Assert.DoesNotContain("api_ghost_flag.php", again);
        Assert.DoesNotContain("api_ghost_init.php", again);
        Assert.Contains("api_ghost_time.php", again);
        Assert.Equal(device, PlayerPrefs.GetString("deviceID"));
        Assert.Equal(0, PlayerPrefs.GetInt("upload"));
        Assert.True(PlayerPrefs.HasKey("upload"));
    }

    [Fact]
    public void StartButtonOpensTheTutorialOnceThenTheScanPage()
    {
        Start();
        Assert.Contains("[level] 1920_TutorPage", Run("click StartButton", "wait 0.1"));
        GoTo("MainPage");
        Run("click StartButton");
        Assert.NotNull(Find("loading"));
        Assert.Contains("[level] 1920_ScanPage", Run("wait 1"));
    }

    [Fact]
    public void WithTheServerDownTheGameGoesOnAndPrefsStayAsTheyWere()
    {
        GameServer down = new GameServer();
        down.Stop();
        // The refused connection is logged without an [error] entry, and no pref gets written.
        string started = Start(server: down) + Run("wait 0.1");
        Assert.Contains("api_ghost_flag.php: Connection refused", started);
        Assert.DoesNotContain("[error]", started);
        Assert.False(PlayerPrefs.HasKey("flag"));
        Assert.False(PlayerPrefs.HasKey("deviceID"));
        Assert.False(PlayerPrefs.HasKey("unlockFrame"));
        Assert.Contains("[level] 1920_TutorPage", Run("click StartButton", "wait 0.1"));
    }
}
