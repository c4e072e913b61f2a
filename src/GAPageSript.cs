/*
 * Logs the current page name, tagged with its language, as a screen view, and stops and restarts
 * the analytics session as the app pauses and resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GAPageSript : MonoBehaviour {   
    public GoogleAnalyticsV3 googleAnalytics;

    void Start () {

        string lang = Util.isChinese ? " (中)" : " (Eng)";
        googleAnalytics.LogScreen(Util.page + lang);
        googleAnalytics.StartSession();

    }

    void Update () {
	
	}

    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus) {
            googleAnalytics.StopSession();
        } else {
            googleAnalytics.StartSession();
        }
    }
}
