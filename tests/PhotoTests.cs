/*
 * Plays the photo page: locked and unlocked frames, the camera switch, and capture through to the
 * share page. Captures are read back from Util.latest_photo_path, which lies in the test's data
 * folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PhotoTests : GameTest
{
    [Fact]
    public void FramesStayLockedUntilTheirGhostIsCaught()
    {
        Start();
        PlayerPrefs.SetInt("ghost2", 1);
        GoTo("PhotoPage");
        // Frame 1 needs no catch and frame 2 opens with ghost2; locked frame 3 keeps its own
        // placeholder texture.
        Assert.Equal("frame1Thumb", Image("Frame1Image").texture.name);
        Assert.Equal("frame2Thumb", Image("Frame2Image").texture.name);
        Assert.Equal("Frame3Image", Image("Frame3Image").texture.name);
        // Picking a locked frame still selects it and dims the others to 0.5, but hides the
        // capture button and the overlay.
        Run("click Frame3Button");
        Assert.Null(Find("capture_button"));
        Assert.Null(Find("frame"));
        Assert.Equal(3, PhotoPage.selected_frame);
        Assert.Equal(0.5f, Image("Frame1Image").alpha);
        Run("click Frame2Button");
        Assert.NotNull(Find("capture_button"));
        Assert.Equal("frame2", Image("frame").texture.name);
        Assert.Equal(1, Image("Frame2Image").alpha);
    }

    [Fact]
    public void SwitchingCameraTurnsTheFeed()
    {
        Start();
        GoTo("PhotoPage");
        Assert.Equal("back camera", Image("camPlane").texture.name);
        // The back feed is turned 270 degrees about z; the front feed is expected mirrored, 180
        // about y.
        Assert.Equal(270, Find("camPlane").transform.rotation.eulerAngles.z);
        Run("click switch_button", "wait 0.1");
        Assert.Equal("front camera", Image("camPlane").texture.name);
        Assert.Equal(180, Find("camPlane").transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void CaptureWritesTheFrameCropAndTheSharePageShowsAndSharesIt()
    {
        Start();
        PlayerPrefs.SetString("member", "m3");
        GoTo("PhotoPage");
        string shared = Run("click capture_button", "wait 0.1");
        Assert.Contains("[level] 1920_SharePage", shared);
        string path = Util.latest_photo_path;
        Assert.Equal(data, Path.GetDirectoryName(path));
        Texture2D photo = Util.LoadImage(path);
        // At 1080x1920 the crop is 860x1270; with no frame picked the server log names frame 1.
        Assert.Equal((860, 1270), (photo.width, photo.height));
        Assert.Contains("[server] PhotoPage: User (m3) took a photo with frame 1", shared);
        Assert.Contains("[android] savePhoto(" + path + ")", shared);
        Assert.Equal(860, Image("captured_image").texture.width);
        // Each share button passes the saved path; the Facebook call gets an empty second
        // argument.
        Assert.Contains("[android] shareToFacebook(" + path + ", )", Run("click FBButton"));
        Assert.Contains("[android] shareToWhatsapp(" + path + ")", Run("click WhatsappButton"));
        Assert.Contains("[android] shareToWeibo(" + path + ")", Run("click SinaButton"));
        Assert.Contains("[level] 1920_PhotoPage", Run("click ContinueButton", "wait 1"));
        Run("click capture_button", "wait 0.1");
        // A second capture writes a new file rather than reusing the first path.
        Assert.NotEqual(path, Util.latest_photo_path);
    }

    [Fact]
    public void SmallScreenCropFollowsThe640Layout()
    {
        Start("640x960");
        GoTo("PhotoPage");
        Run("click capture_button", "wait 0.1");
        Texture2D photo = Util.LoadImage(Util.latest_photo_path);
        // At 640x960 the crop is 405x540, not 860x1270 scaled: 860 * 640 / 1080 would give about
        // 510.
        Assert.Equal((405, 540), (photo.width, photo.height));
    }
}
