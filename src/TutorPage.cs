/*
 * Tutorial screen: hides the other language's panels and, when Begin is pressed, starts the
 * loading animation toward ScanPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorPage : MonoBehaviour {

	public GameObject loading;
	// Use this for initialization
	void Start () {
		initLang ();

		// The reverse of initLang's suffix picks the button left active; GameObject.Find skips
		// inactive objects, so the hidden one could not be found.
		string lang = Util.isChinese ? string.Empty : "Eng";
		GameObject.Find ("BeginButton"+lang).GetComponent<Button>().onClick.AddListener(delegate {
			beginButtonClick();
		});
	}

	private void initLang(){
		string lang = Util.isChinese ? "Eng" : string.Empty;
		GameObject.Find ("Tutor1"+lang).SetActive(false);
		GameObject.Find ("Tutor2"+lang).SetActive(false);
		GameObject.Find ("Tutor3"+lang).SetActive(false);
		GameObject.Find ("Tutor4"+lang).SetActive(false);

		GameObject.Find ("HowToPlay"+lang).SetActive(false);
		GameObject.Find ("BeginButton"+lang).SetActive(false);
	}

	private void beginButtonClick(){
		loading.SetActive(true);
		Util.page = "ScanPage";
		Util.showLoadingMovie = true;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
