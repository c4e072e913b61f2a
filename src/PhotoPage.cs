/*
 * Shows a live webcam feed on a RawImage under one of four overlay frames, and saves the framed
 * part of the screen as a JPG. Start finds the front and back camera names, starts the back camera
 * and wires the buttons. Update re-fits and rotates the preview whenever the feed's size changes
 * or camChanged is set. A capture tap hides the buttons, picks an output path and starts the
 * capture coroutine, which writes the file, stores its path in Util.latest_photo_path and opens
 * the share page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Vuforia;
using System.IO;

public class PhotoPage : MonoBehaviour {

	private string path;
	private string filename;
	public RawImage camPlane;
	public GameObject frame;
	public GameObject capture_button;
	public GameObject switch_button;
	public Texture2D frameTexture;
	public GameObject planeContainer;

	/// <summary>
	/// Static, so the choice outlives this component. It starts at 1, and frameButtonClick only
	/// swaps the frame texture when the clicked id differs from it.
	/// </summary>
	public static int selected_frame = 1;
	private Texture2D[] frames;
	private Texture2D[] frameThumbs;
	public Texture2D frame1;
	public Texture2D frame2;
	public Texture2D frame3;
	public Texture2D frame4;
	public Texture2D frame1Thumb;
	public Texture2D frame2Thumb;
	public Texture2D frame3Thumb;
	public Texture2D frame4Thumb;

	private WebCamTexture webCamTexture;
	private bool isUsingFrontCamera;
	private bool camChanged;
	private WebCamDevice[] devices;
	private Transform camera_org;
	private string front_cam_name = string.Empty;
	private string back_cam_name = string.Empty;
	private int camWidth;
	private int camHeight;
	private float camPlaneWidth;
	private float camPlaneHeight;
	
	// Use this for initialization
	void Start () {

		initLang();

		// Frame id N maps to index N-1 in both arrays.
		frames = new Texture2D[]{frame1,frame2,frame3,frame4};
		frameThumbs = new Texture2D[]{frame1Thumb,frame2Thumb,frame3Thumb,frame4Thumb};


		devices = WebCamTexture.devices;
		if (devices != null) {
			// If several devices face the same way, the last one listed wins. A name with no
			// matching device stays empty.
			for (int i = 0; i < devices.Length; ++i) {
				if(devices[i].isFrontFacing){
					front_cam_name = devices[i].name;
				}else{
					back_cam_name = devices[i].name;
				}
			}
		}
		// The plane's starting size is kept as the box that Update fits the feed into.
		camPlaneWidth = camPlane.GetComponent<RectTransform>().sizeDelta.x;
		camPlaneHeight = camPlane.GetComponent<RectTransform>().sizeDelta.y;

		isUsingFrontCamera = false;
		webCamTexture = new WebCamTexture(back_cam_name);
		webCamTexture.Play();

		capture_button.GetComponent<Button>().onClick.AddListener(() => {
			focusAndCapture();
		});

		switch_button.GetComponent<Button>().onClick.AddListener(() => {
			switchCamera();
		});

		// Frame 1 is always available. Frames 2 to 4 need the PlayerPrefs key "ghostN" set to 1.
		for(int i=1; i<=4 ; i++){
			if(i == 1 || 1 == PlayerPrefs.GetInt("ghost" + i)){
				GameObject.Find("Frame" + i + "Image").GetComponent<RawImage>().texture = frameThumbs[i-1];
			}
		}

		GameObject.Find("Frame1Button").GetComponent<Button>().onClick.AddListener(() => {
			frameButtonClick(1);
		});

		GameObject.Find("Frame2Button").GetComponent<Button>().onClick.AddListener(() => {
			frameButtonClick(2);
		});

		GameObject.Find("Frame3Button").GetComponent<Button>().onClick.AddListener(() => {
			frameButtonClick(3);
		});

		GameObject.Find("Frame4Button").GetComponent<Button>().onClick.AddListener(() => {
			frameButtonClick(4);
		});

		// Each focus call is wrapped on its own, so a failure in either one does not stop Start.
		try {
			#pragma warning disable 0618
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			#pragma warning restore 0618
		} catch (System.Exception e) {
		}

		try {
			#pragma warning disable 0618
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
			#pragma warning restore 0618
		} catch (System.Exception e) {
		}
	}

	void initLang(){

		// The objects for the other language are hidden. When Util.isChinese is true, "TitleEng"
		// and "NoticeEng" are turned off; otherwise "Title" and "Notice" are.
		string en = Util.isChinese ? "Eng" : string.Empty;

		GameObject.Find("Title" + en).SetActive(false);
		GameObject.Find("Notice" + en).SetActive(false);

	}

	// Update is called once per frame
	void Update () {
		
		// This skips frames while the texture still reports its small size from before it delivers
		// frames.
		if (webCamTexture.width > 16){

			if(camWidth != webCamTexture.width || camHeight != webCamTexture.height || camChanged){

				print("webcam width or height change, width: " + webCamTexture.width + ", height: " + webCamTexture.height);

				camWidth = webCamTexture.width;
				camHeight = webCamTexture.height;

				// The feed is scaled by the larger of the two ratios, so it covers the box and
				// keeps its aspect. For example, a 1080x1920 box and a 1280x720 feed give ratios
				// 0.84 and 2.67; the height ratio wins, so the result is 3413x1920.
				if(camPlaneWidth/camWidth > camPlaneHeight/camHeight){
					camPlane.GetComponent<RectTransform>().sizeDelta = new Vector2(camWidth * (camPlaneWidth * 1.0f/(camWidth*1.0f)), camHeight * (camPlaneWidth * 1.0f/(camWidth*1.0f)));
				}else{
					camPlane.GetComponent<RectTransform>().sizeDelta = new Vector2(camWidth * (camPlaneHeight * 1.0f/(camHeight*1.0f)), camHeight * (camPlaneHeight * 1.0f/(camHeight*1.0f)));
				}

				// A z rotation of 90 or 270 turns the feed a quarter turn. The front camera is
				// also turned 180 about y.
				if(isUsingFrontCamera){
					camPlane.transform.localScale = new Vector3(camPlane.transform.localScale.x, camPlane.transform.localScale.y, camPlane.transform.localScale.z);
					camPlane.transform.rotation = Quaternion.Euler(camPlane.transform.localRotation.eulerAngles.x, 180f, 90f);
					print("update using front cam");
				} else{
					camPlane.transform.localScale = new Vector3(camPlane.transform.localScale.x, camPlane.transform.localScale.y, camPlane.transform.localScale.z);
					camPlane.transform.rotation = Quaternion.Euler(camPlane.transform.localRotation.eulerAngles.x, 0f, 270f);
					print("update using back cam");
				}

				camPlane.texture = webCamTexture;
				// Once cleared, later frames skip this block until the size changes or the camera
				// is switched again.
				camChanged = false;
			}
		}
	}

	void OnDisable(){

		print("OnDisable");
		// Releases the camera whenever the page is disabled.
		webCamTexture.Stop();

	}

	public void focusAndCapture()
	{

		print("focusAndCapture");

		// Hidden before capture's end-of-frame read, so they are not drawn into the captured
		// pixels if they overlap the region.
		capture_button.SetActive(false);
		switch_button.SetActive(false);

		print("webCamTexture width: " + webCamTexture.width);
		print("webCamTexture height: " + webCamTexture.height);

		filename = Util.createImageName();
		path = Application.persistentDataPath + "/" + filename;

		try {
			#pragma warning disable 0618
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			#pragma warning restore 0618
		} catch (System.Exception e) {
		}

		try {
			#pragma warning disable 0618
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
			#pragma warning restore 0618
		} catch (System.Exception e) {
		}

		print("photo path: " + path);

		StartCoroutine(Util.wait(1));

		StartCoroutine(capture());

	}

	IEnumerator capture()
	{
		// ReadPixels needs the finished frame, so the read waits until rendering ends.
		yield return new WaitForEndOfFrame();

		print("cap");

		float width;
		float height;
		float x_pos;
		float y_pos;

		// iPhone 4 uses a 640x960 reference layout with the frame at 0.45 scale. Other devices use
		// 1080x1920. For example, on a 1080x1920 screen a 1000x1000 frame gives a width of 960, a
		// height of 1070, and an origin of (60, 510) measured from the bottom-left.
		if(Util.isIphone4())
		{
			print("frame.transform.position.x: " + frame.transform.position.x);
			print("texture.width/640.0f: " + Screen.width/640.0f);
			
			width  = frame.GetComponent<RectTransform>().sizeDelta.x * 0.45f * (Screen.width/640.0f);
			height = frame.GetComponent<RectTransform>().sizeDelta.y * 0.45f * (Screen.height/960.0f);
			x_pos  = (Screen.width - width) / 2.0f;
			y_pos  = (560 - frame.GetComponent<RectTransform>().sizeDelta.y * 0.45f / 2.0f) * (Screen.height/960.0f);
		}else{
			width  = (frame.GetComponent<RectTransform>().sizeDelta.x - 40) * (Screen.width/1080.0f);
			height = (frame.GetComponent<RectTransform>().sizeDelta.y + 70) * (Screen.height/1920.0f);
			x_pos  = (Screen.width - width) / 2.0f;
			y_pos  = (1010 - frame.GetComponent<RectTransform>().sizeDelta.y / 2.0f) * (Screen.height/1920.0f);

		}

		// Sizes are floored, so the texture can be up to one pixel smaller than the read
		// rectangle.
		Texture2D result_texture = new Texture2D((int)Mathf.Floor(width), (int)Mathf.Floor(height));

		result_texture.ReadPixels(new Rect(x_pos, y_pos, width, height), 0, 0);
		result_texture.Apply();

		print(x_pos + " " + y_pos);
		print(width + " " + height);

		File.WriteAllBytes(path, result_texture.EncodeToJPG());
		print("path: " + path);

		Util.latest_photo_path = path;

		StartCoroutine(Util.wait(2));
		Util.goToPage("SharePage");
	}

	/// <summary>
	/// An unlocked frame shows the preview, the frame and the buttons. A locked one hides them all,
	/// so no capture is possible. Either way the id becomes selected_frame and the thumbnails are
	/// refreshed.
	/// </summary>
	void frameButtonClick(int id){


		if (id == 1 || 1 == PlayerPrefs.GetInt("ghost" + id)) {

			planeContainer.SetActive(true);

			frame.SetActive (true);
			capture_button.SetActive (true);
			switch_button.SetActive (true);

			if(selected_frame != id){
				frame.GetComponent<RawImage> ().texture = frames [id - 1];
			}

		}else{
			planeContainer.SetActive(false);
			frame.SetActive (false);
			capture_button.SetActive (false);
			switch_button.SetActive (false);
		}

		selected_frame = id;
		frameThumbFade (id);

	}

	void frameThumbFade(int id){
		// The selected thumbnail gets FadeIn; the other three get FadeHalf.
		for (int i=1; i<=4; i++) {
			if (id == i) {
				StartCoroutine (Util.FadeIn (GameObject.Find ("Frame" + i + "Image").GetComponent<RawImage> (), 0.5f, 0));
			} else {
				StartCoroutine (Util.FadeHalf (GameObject.Find ("Frame" + i + "Image").GetComponent<RawImage> (), 0.5f, 0));
			}
		}

	}

	void switchCamera(){

		// Set before the swap so Update redoes the layout and rotation even when the new feed
		// reports the same size.
		camChanged = true;

		webCamTexture.Stop();
		if(isUsingFrontCamera){
			print("use back");
			webCamTexture = new WebCamTexture(back_cam_name);
		}else{
			print("use front");
			webCamTexture = new WebCamTexture(front_cam_name);
		}

		// The flag flips after the new texture is built, so it always names the camera now
		// playing.
		isUsingFrontCamera = ! isUsingFrontCamera;
		camPlane.texture = webCamTexture;
		webCamTexture.Play();
	}

}
