/*
 * Checks the box page in the running game: sealed or open boxes for caught ghosts, ghost art per
 * language, when the upload button appears, and the upload round with the loyalty app over custom
 * URL links. Each test cold-starts with GameTest.Start, marks ghosts caught by writing PlayerPrefs
 * keys, then reaches the page with GoTo so it reads those keys as it loads.
 */
using UnityEngine;
using Xunit;

public class BoxTests : GameTest
{
    const string app = "com.dallatix.synodex";

    /// <summary>
    /// Writes ghost&lt;n&gt; = 1 for each number, e.g. Caught(1, 3) sets ghost1 and ghost3; the
    /// page sees them only when it next loads.
    /// </summary>
    void Caught(params int[] ghosts)
    {
        foreach (int ghost in ghosts) PlayerPrefs.SetInt("ghost" + ghost, 1);
    }

    [Fact]
    public void BoxesAreSealedForCaughtGhostsAndArtFollowsTheLanguage()
    {
        Start();
        Caught(1, 3);
        // With ghosts 1 and 3 caught and 3 the last, box 3 is expected open and box 1 closed, both
        // sealed, and only ghost 3 at full alpha.
        Util.last_caught_ghost = 3;
        GoTo("BoxPage");
        Assert.NotNull(Find("Box3SealedOpen"));
        Assert.NotNull(Find("Box1SealedClose"));
        Assert.NotNull(Find("Box2Close"));
        Assert.Null(Find("Box2Open"));
        Assert.Equal(1, Image("Ghost3").alpha);
        Assert.Equal(0, Image("Ghost1").alpha);
        Assert.Equal("Ghost1", Image("Ghost1").texture.name);
        Assert.Equal("unknown", Image("Ghost2").texture.name);
        // Opening box 2 closes box 3, so one box is open at a time.
        Run("click Box2");
        Assert.NotNull(Find("Box2Open"));
        Assert.NotNull(Find("Box3SealedClose"));
        GoTo("LangPage");
        Assert.Equal("ghost1Eng", Image("Ghost1").texture.name);
        Assert.Equal("unknown", Image("Ghost4").texture.name);
        Assert.NotNull(Find("UploadButtonEng"));
    }

    [Fact]
    public void UploadNeedsACaughtGhostAndTheFlag()
    {
        // With the server's flag at 0 there is no upload button though ghost 2 is caught; the
        // second start stores flag 1 but, with ghost2 reset, still shows none, so both are needed.
        Start(server: new GameServer(flag: 0));
        Caught(2);
        GoTo("BoxPage");
        Assert.Null(Find("UploadButton"));
        PlayerPrefs.SetInt("ghost2", 0);
        Start();
        GoTo("BoxPage");
        Assert.Equal(1, PlayerPrefs.GetInt("flag"));
        Assert.Null(Find("UploadButton"));
        Caught(2);
        // Going away and back reloads the box page, so it reads the new ghost2 key.
        GoTo("MainPage");
        GoTo("BoxPage");
        Assert.NotNull(Find("UploadButton"));
    }

    [Fact]
    public void UploadRoundWithTheLoyaltyApp()
    {
        Start();
        Caught(1);
        GoTo("BoxPage");
        Assert.Contains("[android] showMotherAppAlertView(未安裝樂園APP", Run("click UploadButton"));
        Run("install " + app);
        // Once the app is installed, the same click opens its login link instead of the alert; the
        // reply link's member value is stored URL-decoded, so m%201 becomes m 1.
        Assert.Contains("[android] openURL(appSynoDex://synodex.example/goto?from=pacimGhost&request=login)", Run("click UploadButton", "wait 0.1"));
        Assert.Contains("[android] showAlert(登入成功", Run("open pacimghost://?key=k1&member=m%201&name=Ann"));
        Assert.Equal("m 1", PlayerPrefs.GetString("member"));
        Assert.Equal(0, PlayerPrefs.GetInt("PerformedLogin"));
        string earn = Run("click UploadButton", "wait 0.1");
        Assert.Contains("result: -1", earn);
        Assert.Contains("request=earn)", earn);
        Assert.Contains("[www] POST " + WWWHandler.rootPath + "api_ghost_user_played.php -> 1", Run("open pacimghost://?earn=true", "wait 0.1"));
        Assert.NotNull(Find("error_area2"));
        Assert.Null(Find("Error2Eng"));
        Assert.Equal(1, PlayerPrefs.GetInt("upload"));
        Run("click ErrorCloseButton");
        Assert.Null(Find("error_image"));
        Assert.Contains("result: 1", Run("click UploadButton", "wait 0.1"));
        Assert.NotNull(Find("error_area1"));
        Assert.Null(Find("error_area2"));
    }

    [Fact]
    public void EarnFailureShowsAnAlertOnlyAfterAskingToEarn()
    {
        Start(setup: () => CustomUrlSchemeAndroid.installedPackages.Add(app));
        Caught(4);
        PlayerPrefs.SetString("member", "m2");
        GoTo("LangPage");
        GoTo("BoxPage");
        // An earn=false reply before any upload click shows no alert, and only the first reply
        // after a click does.
        Assert.DoesNotContain("showAlert", Run("open pacimghost://?earn=false"));
        Run("click UploadButtonEng", "wait 0.1");
        Assert.Contains("[android] showAlert(Failed to submit your report, Please try again., ok)", Run("open pacimghost://?earn=false"));
        Assert.DoesNotContain("showAlert", Run("open pacimghost://?earn=false"));
    }
}
