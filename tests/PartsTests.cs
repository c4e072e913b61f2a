/*
 * Tests single parts: AES round trips, style sizes against the screen size, and the AR trackable
 * handlers on targets built in code. Target gives a TrackableBehaviour with child renderers and
 * Spell a clickable button; each handler test waits a frame so the handler's Start runs before
 * SetStatus reports a found or lost target.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void AesRoundTripAndEmptyText()
    {
        // Encrypt changes the text and Decrypt restores it; empty text encrypts to null and null
        // decrypts to null.
        Assert.Equal("member 42", AESCrypt.Decrypt(AESCrypt.Encrypt("member 42")));
        Assert.NotEqual("member 42", AESCrypt.Encrypt("member 42"));
        Assert.Null(AESCrypt.Encrypt(""));
        Assert.Null(AESCrypt.Decrypt(null));
    }

    [Fact]
    public void StyleSizesFollowTheScreen()
    {
        Start("540x960");
        Assert.Equal(20, StyleUtil.getSmallTextStyle(TextAnchor.MiddleCenter, true, Color.white).fontSize);
        Assert.Equal(18, StyleUtil.getCombineBlessStyle(600, 600).fontSize);
        StyleUtil.initBlessLabelRect();
        // At 540 wide the label width is 540 * 0.575 * 0.6 = 186.3; at 1440 it is 1440 * 0.4 * 0.6
        // = 345.6, both checked to three decimals.
        Assert.Equal(540 * 0.575f * 0.6f, StyleUtil.bless_label_0_rect.width, 3);
        Start("1440x1920");
        // Sizes scale by width over 1080: 32 * 1440 / 1080 = 42.67 truncates to 42, and 60 gives
        // 80.
        Assert.Equal((int)(32 * 1440 / 1080f), StyleUtil.getSmallTextStyle(TextAnchor.MiddleCenter, false, Color.white).fontSize);
        Assert.Equal((int)(60 * 1440 / 1080f), StyleUtil.getLargeTextStyle(TextAnchor.MiddleCenter, false).fontSize);
        // Called again after the new Start so the rect is measured at the new width.
        StyleUtil.initBlessLabelRect();
        Assert.Equal(1440 * 0.4f * 0.6f, StyleUtil.bless_label_0_rect.width, 3);
        Assert.NotNull(StyleUtil.getButtonStyle().normal.background);
    }

    static TrackableBehaviour Target(string name, params string[] children)
    {
        // The object and TrackableName share the name, and each child gets a Renderer for handlers
        // to show and hide.
        GameObject target = new GameObject(name);
        TrackableBehaviour trackable = target.AddComponent<TrackableBehaviour>();
        trackable.TrackableName = name;
        foreach (string child in children)
        {
            GameObject o = new GameObject(child);
            o.transform.SetParent(target.transform);
            o.AddComponent<Renderer>();
        }
        return trackable;
    }

    static GameObject Spell() => new GameObject("spell").AddComponent<Button>().gameObject;

    [Fact]
    public void Target1HandlerCatchesGhost1()
    {
        Start();
        TrackableBehaviour target = Target("AR-01", "ghost");
        Target1TrackableEventHandler handler = target.gameObject.AddComponent<Target1TrackableEventHandler>();
        handler.spell = Spell();
        handler.countImage = new GameObject("count").AddComponent<RawImage>();
        // AddComponent wakes the handler at once, as no level is loading, but Start only runs on
        // the next frame, which this wait supplies.
        Run("wait 0.1");
        Assert.False(GameObject.Find("ghost").GetComponent<Renderer>().enabled);
        // Extended tracking counts as found for this handler: the ghost's renderer turns on.
        target.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.True(GameObject.Find("ghost").GetComponent<Renderer>().enabled);
        // Casting the spell removes the ghost, stores ghost1 = 1 and sets the count texture to 1.
        Run("click spell");
        Assert.Null(GameObject.Find("ghost"));
        Assert.Equal(1, PlayerPrefs.GetInt("ghost1"));
        Assert.Equal("1", handler.countImage.texture.name);
    }

    [Fact]
    public void Target2HandlerPlaysTheSmokeFrames()
    {
        Start();
        TrackableBehaviour target = Target("AR-02", "pPlane10", "pPlane11", "pPlane10 1", "pPlane11 1", "pPlane10 2", "pPlane11 2", "soldier_motion");
        GameObject.Find("soldier_motion").AddComponent<Animation>();
        Target2TrackableEventHandler handler = target.gameObject.AddComponent<Target2TrackableEventHandler>();
        handler.spell = Spell();
        handler.aim = new GameObject("aim");
        handler.aim_found = new GameObject("aim_found");
        Material smoke = GameObject.Find("pPlane11 2").renderer.material;
        Run("wait 0.1");
        Assert.Equal("smoke00", smoke.mainTexture.name);
        target.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.True(GameObject.Find("soldier_motion").GetComponent<Animation>().isPlaying);
        // The smoke frames change while the target is tracked and are back at smoke00 after
        // another second.
        Run("wait 0.2");
        Assert.NotEqual("smoke00", smoke.mainTexture.name);
        Run("wait 1");
        Assert.Equal("smoke00", smoke.mainTexture.name);
        Run("click spell");
        Assert.Equal(1, PlayerPrefs.GetInt("ghost2"));
        Assert.Null(GameObject.Find("pPlane10"));
        // After the catch, losing the target brings pPlane10 and the aim back.
        target.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        Assert.NotNull(GameObject.Find("pPlane10"));
        Assert.NotNull(GameObject.Find("aim"));
    }

    [Fact]
    public void WireframeHandlerTurnsItsWireframesOnAndOff()
    {
        Start();
        TrackableBehaviour target = Target("word", "mesh");
        WireframeBehaviour wireframe = GameObject.Find("mesh").AddComponent<WireframeBehaviour>();
        target.gameObject.AddComponent<WireframeTrackableEventHandler>();
        Run("wait 0.1");
        Assert.False(wireframe.enabled);
        target.SetStatus(TrackableBehaviour.Status.DETECTED);
        Assert.True(wireframe.enabled);
        // Unlike the ghost handler above, this one turns its wireframe off on extended tracking;
        // DETECTED turns it on.
        target.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.False(wireframe.enabled);
    }
}
