/*
 * Shows and shares the photo just taken. Start logs the capture to the server log and to
 * analytics, saves the photo through the Android plugin, wires the buttons, then loads the image
 * at Util.latest_photo_path into the RawImage. Continue raises the loading flag so the loading
 * animation plays and then opens PhotoPage. Each share button passes the same path to the plugin
 * and logs the network as the analytics label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharePage : MonoBehaviour {

	public RawImage captured_image;

	private Texture2D loaded_texture;

	public GameObject loading;
	public GoogleAnalyticsV3 googleAnalytics;

	// Use this for initialization
	void Start () {
		// A stored member name becomes a suffix: member "X" gives "User (X) took a photo with
		// frame 2", and no member gives "User took a photo with frame 2".
		string memberStr = string.IsNullOrEmpty (PlayerPrefs.GetString ("member")) ? string.Empty : " (" + PlayerPrefs.GetString("member") + ")";
		StartCoroutine (WWWHandler.postLog ("PhotoPage", "User" + memberStr + " took a photo with frame " + PhotoPage.selected_frame));
		googleAnalytics.LogEvent (new EventHitBuilder()
		                          .SetEventCategory("Photo")
		                          .SetEventAction("Take photo")
		                          .SetEventLabel("frame "+PhotoPage.selected_frame));

		AndroidHandlerPlugin.savePhoto (Util.latest_photo_path);
		
		GameObject.Find ("ContinueButton").GetComponent<Button>().onClick.AddListener(delegate {
			// Navigation happens later, when the loading animation reads Util.page at the end of
			// its sequence.
			loading.SetActive(true);
			Util.page = "PhotoPage";
			Util.showLoadingMovie = true;
		});
		GameObject.Find ("BackButton").GetComponent<Button>().onClick.AddListener(delegate {
			Util.goToPage("MainPage");
		});
		GameObject.Find ("FBButton").GetComponent<Button>().onClick.AddListener(delegate {
			fbButtonClick();
		});
		GameObject.Find ("WhatsappButton").GetComponent<Button>().onClick.AddListener(delegate {
			whatsappButtonClick();
		});
		GameObject.Find ("SinaButton").GetComponent<Button>().onClick.AddListener(delegate {
			sinaClick();
		});
		
		loaded_texture = Util.LoadImage (Util.latest_photo_path);

		// If the image cannot be loaded, the RawImage keeps whatever texture it already had in the
		// scene.
		if(loaded_texture != null){
			captured_image.texture = loaded_texture;
		}

		initLang ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void initLang(){
		// Hides the elements of the language not in use: Chinese mode hides the Eng-suffixed ones,
		// otherwise the unsuffixed ones.
		string lang = Util.isChinese ? "Eng" : string.Empty;

		GameObject.Find ("Saved"+lang).SetActive(false);
		GameObject.Find ("ContinueImage"+lang).SetActive(false);
		GameObject.Find ("BackImage"+lang).SetActive(false);

		GameObject.Find ("Share"+lang).SetActive(false);
	}
	
	private void fbButtonClick(){
		AndroidHandlerPlugin.shareToFacebook (Util.latest_photo_path, ""); 
		googleAnalytics.LogEvent (new EventHitBuilder()
		                         .SetEventCategory("Sharing")
		                         .SetEventAction("User clicked share")
		                         .SetEventLabel("Facebook"));
	}
	
	private void whatsappButtonClick(){
		AndroidHandlerPlugin.shareToWhatsapp (Util.latest_photo_path);
		googleAnalytics.LogEvent (new EventHitBuilder()
		                          .SetEventCategory("Sharing")
		                          .SetEventAction("User clicked share")
		                          .SetEventLabel("Whatsapp"));
	}
	
	private void sinaClick(){
		AndroidHandlerPlugin.shareToWeibo (Util.latest_photo_path);
		googleAnalytics.LogEvent (new EventHitBuilder()
		                          .SetEventCategory("Sharing")
		                          .SetEventAction("User clicked share")
		                          .SetEventLabel("Weibo"));
	}
	
	void OnDisable(){
		loaded_texture = null;
	}
}
