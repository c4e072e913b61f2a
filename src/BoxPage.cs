/*
 * Shows four ghost boxes, one per ghost, whose caught state lives in the PlayerPrefs keys "ghost1"
 * to "ghost4": the selected box is drawn open, the others closed, and caught ghosts use the sealed
 * variants while the selected ghost image fades in. The upload button starts a flow that either
 * opens the mother app to log in or posts the member id to the server, and may then hand off to
 * the mother app to earn points. When the app resumes, checkEarn reads the "earn" result the
 * mother app left behind and shows a message or an alert. Start must fill the object arrays before
 * initLang and init run, because both index into them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BoxPage : MonoBehaviour {
	
	/// <summary>
	/// Parallel arrays where index i is box i+1: Close and Open are used while that ghost is
	/// uncaught, and SC and SO (sealed close and sealed open) once it is caught.
	/// </summary>
	GameObject[] boxClose, boxOpen, boxSC, boxSO;
	RawImage[] ghosts;
	Color[] ghost_color;

    public Texture2D ghost1Eng, ghost2Eng, ghost3Eng, ghost4Eng, unknown;
    Texture2D[] ghostsEng;
    
    public GameObject back_button, loading;

    GameObject ghost_unknown;

    float fadeTime = 1f;

    Color solidColor, fadedColor;
    /// <summary>
    /// 1-based id of the box most recently shown by boxClick.
    /// </summary>
    int clicked_id = 1;

    public GameObject error_image, error_area1, error_area2;
    GameObject[] error_areas;
    /// <summary>
    /// Kept in a field so that ErrorPopupClose can remove the exact delegate that
    /// hideAllErrorMessageAndShow added; a new lambda would not match in RemoveListener.
    /// </summary>
    UnityEngine.Events.UnityAction error_action;

    /// <summary>
    /// Set once the earn request has gone to the mother app, so a later "false" result only raises
    /// the failure alert for a request this page actually made.
    /// </summary>
    bool doEarn = false;

    public GoogleAnalyticsV3 googleAnalytics;

    /// <summary>
    /// Resuming (paused == false) is the point where control comes back from the mother app, so its
    /// data is handled before checkEarn reads the "earn" result.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        print("OnApplicationPause");
        if (!paused){
            Util.handleDataFromMotherApp(googleAnalytics);
            checkEarn();
            Util.checkLoginToPrompt();
        }
    }

    void Start () {
        Util.handleDataFromMotherApp(googleAnalytics);
        Util.checkLoginToPrompt();

        error_action = () => { ErrorPopupClose(); };

        // Box buttons pass 1-based ids; boxClick subtracts one to index the arrays.
        GameObject.Find("Box1").GetComponent<Button>().onClick.AddListener(() => { boxClick(1); });
        GameObject.Find("Box2").GetComponent<Button>().onClick.AddListener(() => { boxClick(2); });
        GameObject.Find("Box3").GetComponent<Button>().onClick.AddListener(() => { boxClick(3); });
        GameObject.Find("Box4").GetComponent<Button>().onClick.AddListener(() => { boxClick(4); });

        boxClose = new GameObject[4];
        boxOpen = new GameObject[4];
        boxSC = new GameObject[4];
        boxSO = new GameObject[4];
        ghosts = new RawImage[4];
        ghost_color = new Color[4];

        // Order must match ghosts[], because initLang copies ghostsEng[i] into ghosts[i].
        ghostsEng = new Texture2D[] { ghost1Eng, ghost2Eng, ghost3Eng, ghost4Eng };

        error_areas = new GameObject[] { error_area1, error_area2 };

        for (int i = 0; i < boxClose.Length; i++)
        {
            boxClose[i] = GameObject.Find("Box" + (i + 1) + "Close");
        }
        for (int i = 0; i < boxOpen.Length; i++)
        {
            boxOpen[i] = GameObject.Find("Box" + (i + 1) + "Open");
        }
        for (int i = 0; i < boxSC.Length; i++)
        {
            boxSC[i] = GameObject.Find("Box" + (i + 1) + "SealedClose");
        }
        for (int i = 0; i < boxSO.Length; i++)
        {
            boxSO[i] = GameObject.Find("Box" + (i + 1) + "SealedOpen");
        }
        for (int i = 0; i < ghosts.Length; i++)
        {
            ghosts[i] = GameObject.Find("Ghost" + (i + 1)).GetComponent<RawImage>();
        }
        
        // Must follow the Ghost lookup loop, since initLang assigns textures to ghosts[i].
        initLang();        

        // Picks the upload button for the language in use, since initLang has already hidden the
        // other one.
        string lang = Util.isChinese ? string.Empty : "Eng";
        GameObject upload_button = GameObject.Find("UploadButton"+lang);
        // The upload button is wired only when at least one ghost is caught and the "flag" pref is
        // 1; otherwise it is hidden.
        if (Util.getGhostCount() > 0 && PlayerPrefs.GetInt("flag") == 1)
        {
            upload_button.GetComponent<Button>().onClick.AddListener(() => { uploadButtonClick();  });
        } else {
            upload_button.SetActive(false);
        }
       

        // The back button exists only when the box page was opened from the scan page; pressing it
        // shows the loading overlay and sets the page and loading-movie values that drive the
        // return to ScanPage.
        if (Util.toBoxFromScan)
        {
            back_button.GetComponent<Button>().onClick.AddListener(() => {
                loading.SetActive(true);
                Util.page = "ScanPage";
                Util.showLoadingMovie = true;
            });
        }
        else
        {
            back_button.SetActive(false);
        }

        init();
    }

    void init()
    {
        print("init");
        hideAllBoxesAndGhosts();
        // Util.last_caught_ghost must be 1 to 4, because boxClick indexes ghosts[which - 1].
        boxClick(Util.last_caught_ghost);//always hide all other ghosts
    }

    void hideAllBoxesAndGhosts()
    {
        for (int i = 0; i < boxClose.Length; i++)
        {
            boxClose[i].SetActive(false);
        }
        for (int i = 0; i < boxOpen.Length; i++)
        {
            boxOpen[i].SetActive(false);
        }
        for (int i = 0; i < boxSC.Length; i++)
        {
            boxSC[i].SetActive(false);
        }
        for (int i = 0; i < boxSO.Length; i++)
        {
            boxSO[i].SetActive(false);
        }
    }

    /// <summary>
    /// For example, with which = 2, ghost2 caught and ghost1 uncaught: boxSO[1] is shown, box 1
    /// shows boxClose[0], and every ghost image is made transparent before ghost 2 fades in over
    /// 0.5 s.
    /// </summary>
    void boxClick(int which)
    {
        hideAllBoxesAndGhosts();

        for (int i = 0; i < 4; i++)
        {
            if (i == which - 1)
            {
                if (PlayerPrefs.GetInt("ghost" +(i+1)) == 1)
                {
                    boxSO[i].SetActive(true);
                }
                else
                {
                    boxOpen[i].SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("ghost" + (i + 1)) == 1)
                {
                    boxSC[i].SetActive(true);
                }
                else
                {
                    boxClose[i].SetActive(true);
                }
            }
        }
        for (int i = 0; i < ghosts.Length; i++)
        {
            // A duration of 0 makes the alpha change immediate, so only the selected ghost is
            // visible when the fade starts.
            ghosts[i].CrossFadeAlpha(0, 0, false);
        }
        StartCoroutine(Util.FadeIn(ghosts[which-1], 0.5f,0));
        clicked_id = which;
    }       

    void OpenMotherApp()
    {
        // The install check comes first; without it the login link would open nothing, so the
        // platform alert is shown instead.
        if (CustomUrlSchemeAndroid.IsPackageInstalled("com.dallatix.synodex"))
        {
            StartCoroutine(callMotherAppLogin());
        }
        else
        {
            AndroidHandlerPlugin.showMotherAppAlertView();
            print("Mother app not installed");
        }
    }

    void uploadButtonClick()
    {
        print("upload: " + PlayerPrefs.GetInt("upload"));

        // Login is requested only when key, member and name are all empty; PerformedLogin is set
        // before control leaves for the mother app.
        if (PlayerPrefs.GetString("key").Length == 0 && PlayerPrefs.GetString("member").Length == 0 && PlayerPrefs.GetString("name").Length == 0)
        {
            PlayerPrefs.SetInt("PerformedLogin", 1);
            OpenMotherApp();
        }
        else if (Util.getGhostCount() > 0)
        {
            StartCoroutine(checkUserUploadedWhenButtonClick());
        }
        // Logged on every click, whichever branch ran.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("BoxPage").SetEventAction("User clicked upload button"));
    }
    

    /// <summary>
    /// An id of 1 or 2 selects one error area; any other id shows the error image with both areas
    /// hidden.
    /// </summary>
    void hideAllErrorMessageAndShow(int id)
    {

        error_image.SetActive(true);
        error_area1.SetActive(false);
        error_area2.SetActive(false);

        if (id == 1)
        {
            error_area1.SetActive(true);
        }
        else if ( id == 2)
        {
            error_area2.SetActive(true);
        }

        // The suffix here is the reverse of the one in Start, so this finds and hides the error
        // text of the language not in use, if that object is present.
        string lang = Util.isChinese ? "Eng" : string.Empty;
        if(GameObject.Find("Error" + id+lang) != null)
        {
            GameObject.Find("Error" + id+lang).SetActive(false);
        }
        
        // A listener is added on each show and ErrorPopupClose removes it, so shows and closes
        // must pair up or the close handler runs more than once.
        GameObject.Find("ErrorCloseButton").GetComponent<Button>().onClick.AddListener(error_action);
    }

    void ErrorPopupClose()
    {
        GameObject.Find("ErrorCloseButton").GetComponent<Button>().onClick.RemoveListener(error_action);
        error_image.SetActive(false);
    }

    /// <summary>
    /// Hides the title and upload button of the unused language and uses English ghost textures
    /// when the UI is not Chinese; the later loop then gives every uncaught ghost the unknown
    /// texture, overriding the language choice.
    /// </summary>
    void initLang()
    {
        string lang = Util.isChinese ? "Eng" : string.Empty;
        GameObject.Find("Title"+lang).SetActive(false);
        GameObject.Find("UploadButton" + lang).SetActive(false);

        if (Util.isChinese == false)
        {
            for (int i = 0; i < 4; i++)
            {
                ghosts[i].texture = ghostsEng[i];
            }
        }
        
        for(int i = 0;i<4;i++){
            // GetInt returns 0 for a missing key, so ghosts that were never caught also get the
            // unknown texture.
            if(PlayerPrefs.GetInt("ghost"+(i+1)) == 0) {
                ghosts[i].texture = unknown;
            }
        }
    }

    /// <summary>
    /// A "true" earn result is cleared at once so that a later resume does not process it again,
    /// then the message in area 2 is shown, the played record is posted (after fetching a device id
    /// if none is stored) and "upload" is set to 1.
    /// </summary>
    void checkEarn()
    {
        print("checkEarn");
        if (PlayerPrefs.GetString("earn").Equals("true"))
        {
            print("checkEarn true");
            PlayerPrefs.SetString("earn", string.Empty);
            hideAllErrorMessageAndShow(2);

            if (!PlayerPrefs.HasKey("deviceID"))
            {
                StartCoroutine(getDeviceID());
            }
            else
            {
                StartCoroutine(WWWHandler.postUserPlayed());
            }

            PlayerPrefs.SetInt("upload", 1);
            
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Earn").SetEventAction("User earn point with Ghost app"));
        }
        else if (PlayerPrefs.GetString("earn").Equals("false") && doEarn)
        {
            string title = Util.isChinese? "提交失敗" : "Failed to submit your report";
            string body = Util.isChinese? "未能提交攝靈記錄，請再試。" : "Please try again.";
            AndroidHandlerPlugin.showAlert(title, body, "ok");
        }

        // Cleared on every call, so a failure alert is shown at most once per earn request.
        doEarn = false;
    }

    IEnumerator callMotherAppLogin()
    {
        // Yields before opening the URL, so the app switch happens after the current frame's work.
        yield return new WaitForSeconds(0);
        AndroidHandlerPlugin.openURL("appSynoDex://synodex.example/goto?from=pacimGhost&request=login");
    }

    IEnumerator callMotherAppEarn()
    {
        yield return new WaitForSeconds(0);
        AndroidHandlerPlugin.openURL("appSynoDex://synodex.example/goto?from=pacimGhost&request=earn");
        // Set only after the URL is opened, marking that a result should be expected on resume.
        doEarn = true;
    }

    /// <summary>
    /// Posts the encrypted member id: the server text "-1" means points can still be earned, so the
    /// earn request goes to the mother app; "1" means the record already exists, so area 1 is shown
    /// and "upload" is set. Any other text, or a network error, changes nothing.
    /// </summary>
    IEnumerator checkUserUploadedWhenButtonClick()
    {
        print("checkUserUploadedWhenButtonClick");
        WWWForm postForm = new WWWForm();
        postForm.AddField("m", AESCrypt.Encrypt(PlayerPrefs.GetString("member")));
        WWW upload = new WWW(WWWHandler.rootPath + "api_ghost_played.php", postForm);
        yield return upload;

        if (upload.error == null)
        {
            print("result: " + upload.text);
            //-1: Earn Point
            //1: already recorded

            if (upload.text.Equals("-1"))
            {
                StartCoroutine(callMotherAppEarn());
            }
            else if (upload.text.Equals("1"))
            {
                hideAllErrorMessageAndShow(1);
                PlayerPrefs.SetInt("upload", 1);
            }

        }
        else
        {
            print("error: " + upload.error);
        }
    }

    /// <summary>
    /// When the request fails, no deviceID is stored, so the next earn result tries again; on
    /// success the response text is stored as the device id before the played record is posted.
    /// </summary>
    IEnumerator getDeviceID()
    {
        WWW www = new WWW(WWWHandler.rootPath + "api_ghost_init.php");
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("getDeviceID: " + www.error);
        }
        else
        {
            print("getDeviceID: " + www.text);
            PlayerPrefs.SetString("deviceID", www.text);
            StartCoroutine(WWWHandler.postUserPlayed());
        }
    }

    void Update () {
	
	}
}
