/*
 * Drives the scan screen: it wires the ghost box button, shows one language's caption, sets the
 * camera focus mode, and plays a catch texture sequence while Util.showCaughtMovie is set. Once
 * Util.showBlingBox turns true, the box image starts a repeating fade cycle. The catch sequence
 * advances like the loading animation, but on its last frame it fades the movie out instead of
 * changing page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScanPage : MonoBehaviour {

	public RawImage box;
	public RawImage countImage;
	public RawImage movie;
	private int frameCounter = 0;

	private object[] objects;
	private Texture[] textures;
	private bool blingFlag = true;
	
	// Use this for initialization
	void Start () {
		Util.showCaughtMovie = false;
		Util.updateCountImage (countImage);
		
		// attach events to GUI elements
		GameObject.Find ("GhostBoxButton").GetComponent<Button>().onClick.AddListener(delegate {
			boxButtonClick();
		});

		initLang ();

		StartCoroutine (Util.FadeOut (movie, 0f, 0));


		objects = Resources.LoadAll("SequenceImages/catch", typeof(Texture));
		textures = new Texture[objects.Length];
		
		print ("length: "+objects.Length);
		for(int i=0; i<objects.Length; i++){
			textures[i] = (Texture)objects[i];
		}

		// reset focusmode to continues focus
		try {
			Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
		} catch (System.Exception) {}
		try {
			Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
		} catch (System.Exception) {}
	}


	private void initLang(){
		// In Chinese mode the object CatchTextEng is hidden, otherwise the plain CatchText.
		string lang = Util.isChinese ? "Eng" : string.Empty;
		
		GameObject.Find ("CatchText"+lang).SetActive(false);
	}

	private void boxButtonClick(){
		Util.showBlingBox = false;
		Util.toBoxFromScan = true;
		Util.goToPage ("BoxPage");
	}
	
	private void blingTheBox(){
		StartCoroutine (Util.FadeOut (box, 1f, 0f));
		StartCoroutine (Util.FadeIn (box, 1f, 1f));
		StartCoroutine(doBlingAgain());
	}
	
	/// <summary>
	/// Waits two seconds and then restarts the fade pair, so the cycle repeats for as long as this
	/// behaviour runs.
	/// </summary>
	IEnumerator doBlingAgain(){
		yield return new WaitForSeconds(2f);
		blingTheBox ();
	}
	
	// Update is called once per frame
	void Update () {

		// blingFlag lets only the first frame with showBlingBox start the cycle; without it every
		// later frame would start another chain.
		if (Util.showBlingBox && blingFlag) {
			print ("update match");
			blingFlag = false;
			blingTheBox();
		}

		if (Util.showCaughtMovie == true){
			print ("showCaughtMovie activate");
			StartCoroutine("Play", 0.01f);
		}
		

		movie.texture = textures[frameCounter];
	
	}
	
	
	IEnumerator PlayLoop(float delay){
		yield return new WaitForSeconds(delay);
		print ("start loop");
		frameCounter = ++frameCounter % textures.Length;

		print ("end loop");
		StopCoroutine("PlayLoop");
	}
	
	IEnumerator Play(float delay){
		yield return new WaitForSeconds(delay);
		
		if (frameCounter == 0)
		{
			StartCoroutine(Util.FadeIn(movie, 0f, 0.025f));
		}
		
		print("start");
		if (frameCounter < textures.Length-1) {
			frameCounter++;
		} else {
			frameCounter = 0;
			Util.showCaughtMovie = false;
			StartCoroutine (Util.FadeOut (movie, 0f, 0));
		}
		print("end");
		StopCoroutine("Play");
	}

}
