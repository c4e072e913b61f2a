/*
 * Runs the start page: on launch and on each resume it handles data from the mother app and checks
 * whether to prompt for login, and at launch it also starts server requests for the flag, the
 * device id, the server time and the member's upload state, each only when its stored value calls
 * for it. The start button sends first-time users to the tutorial and everyone else to the scan
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPage : MonoBehaviour {
	public Text textview;
	public GameObject loading;

    public GoogleAnalyticsV3 googleAnalytics;

    void OnApplicationPause(bool paused)
    {
        print("OnApplicationPause");
        if (!paused) {
            Util.handleDataFromMotherApp(googleAnalytics);
            Util.checkLoginToPrompt();
        }
    }

    void Start () {
        Util.updateRatio();
        Util.handleDataFromMotherApp(googleAnalytics);
        Util.checkLoginToPrompt();

        string lang = Util.isChinese ? string.Empty : "Eng";
        GameObject start_button = GameObject.Find("StartButton"+lang);
        start_button.GetComponent<Button>().onClick.AddListener(() => { startButtonClick(); });

        // The flag is fetched when it has never been stored or is still 0; once it is 1 no further
        // request is made.
        if(PlayerPrefs.HasKey("flag")) {
            if(PlayerPrefs.GetInt("flag") == 0) {
                StartCoroutine(WWWHandler.getFlag());
            }
        } else {
            StartCoroutine(WWWHandler.getFlag());
        }

        if (!PlayerPrefs.HasKey("deviceID"))
        {
            StartCoroutine(WWWHandler.getDeviceID());
        } else {
            print("deviceID: " + PlayerPrefs.GetString("deviceID")); 
        }

        //only check unlockFrame when it is 0
        if(!PlayerPrefs.HasKey("unlockFrame") || PlayerPrefs.GetInt("unlockFrame") == 0) {
            StartCoroutine(WWWHandler.getServerTime());
        }

        // The upload check runs only for a stored member id, since the request needs it.
        if(PlayerPrefs.GetString("member").Length != 0) {
            StartCoroutine(WWWHandler.checkUserUploaded());
        }

        initLang();
    }

    void launchButtonClick()
    {
		
        print ("launchButtonClick");
        AndroidHandlerPlugin.openURL("appSynoDex://synodex.example/goto?from=ghost&request=login");
    }

    void earnButtonClick()
    {
        print("earnButtonClick");
        AndroidHandlerPlugin.openURL("appSynoDex://synodex.example/goto?from=ghost&request=earn");
    }

    void startButtonClick()
    {
        // The first press records tutorDisplayed and opens the tutorial; later presses show the
        // loading overlay and set the scan page as the next page.
        if(PlayerPrefs.GetInt("tutorDisplayed") == 1) {
            loading.SetActive(true);
            Util.page = "ScanPage";
            Util.showLoadingMovie = true;
        } else {
            PlayerPrefs.SetInt("tutorDisplayed", 1);
            Util.goToPage("TutorPage");
        }
    }

    void initLang()
    {
        string lang = Util.isChinese ? "Eng" : string.Empty;
        GameObject.Find("Title" + lang).SetActive(false);
        GameObject.Find("Desc" + lang).SetActive(false);

        // In Chinese mode, lang is "Eng", so the English second description is hidden as well.
        if(Util.isChinese)
        {
            GameObject.Find("Desc" + lang + "2").SetActive(false);
        }

        GameObject.Find("StartButton" + lang).SetActive(false);
        GameObject.Find("RuleImage" + lang).SetActive(false);
    }

	// Update is called once per frame
	void Update () { }
}
