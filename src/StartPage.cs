/*
 * Boot scene: seeds the four ghost counters, prints diagnostic values including an AESCrypt round
 * trip, then loads the main page scene for an iPhone 4 or the 1920 variant.
 */
using UnityEngine;

public class StartPage : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Util.updateRatio ();

		// Each key is written only if absent, so counts saved in earlier runs are kept.
		if (!PlayerPrefs.HasKey ("ghost1")) {
			PlayerPrefs.SetInt ("ghost1", 0);
		}

		if (!PlayerPrefs.HasKey ("ghost2")) {
			PlayerPrefs.SetInt ("ghost2", 0);
		}
		if (!PlayerPrefs.HasKey ("ghost3")) {
			PlayerPrefs.SetInt ("ghost3", 0);
		}
		if (!PlayerPrefs.HasKey ("ghost4")) {
			PlayerPrefs.SetInt ("ghost4", 0);
		}

		
		print ("test value: "+PlayerPrefs.GetString ("test"));


		string text = "asd";

		string encBacon = AESCrypt.Encrypt(text);
		print(encBacon);

		string decBacon = AESCrypt.Decrypt(encBacon);
		print(decBacon);

		if (Util.isIphone4()) {
			Application.LoadLevel ("4_MainPage");
		} else {
			Application.LoadLevel("1920_MainPage");
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
