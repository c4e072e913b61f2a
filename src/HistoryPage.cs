using UnityEngine;

public class HistoryPage : MonoBehaviour {
    public GameObject loading;

    /// <summary>
    /// Evaluated when the component is created, so a language change afterwards is not seen here.
    /// </summary>
    string lang = Util.isChinese ? "Eng" : string.Empty;

    // Use this for initialization
    void Start () {
        initLang();
	}

    void initLang()
    {
        // Hides the other language's title, description and rule image.
        GameObject.Find("Title" + lang).SetActive(false);
        GameObject.Find("Desc" + lang).SetActive(false);
        GameObject.Find("RuleImage" + lang).SetActive(false);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
