/*
 * Controls a scene's slide-out side menu and its page buttons. The menu opens and closes by
 * button, by the Escape key, or by a leftward drag while open, and each change plays a
 * layout-specific Animator clip and switches Time.timeScale between 0 and 1. A page button either
 * toggles the language, shows a loading view, or fades out and loads the scene whose name combines
 * a layout prefix with Util.page. State shared with other scenes and scripts lives in Util's
 * static fields: page, isChinese, showLoadingMovie, showingPopup and toBoxFromScan.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SideMenuScript : MonoBehaviour {
    /// <summary>
    /// The index order is used by the listener wiring in Start. Each name is both the name of a
    /// button object and the scene suffix stored in Util.page, except LangPage, which only toggles
    /// the language.
    /// </summary>
    private string[] page_button = {"MainPage", "HistoryPage", "ScanPage", "TutorPage", "BoxPage", "PhotoPage", "LangPage"};
    private Button[] buttons = new Button[7];
    GameObject menu_button;
    GameObject close_menu_button;
    GameObject close_area;
    Button button;
    GameObject sideMenuPanel;
    private Animator anim;
    private bool isMenuOpened;
    public GameObject rulePopup;
    public GameObject ruleScrollRect;
    public GameObject ruleScrollRectEng;
    public GameObject close_rule_popup_button;
    public GameObject loading;
    public GameObject fade_loading;

    Vector2 start_pos;
    Vector2 end_pos;

    void Start() {
        Util.updateRatio();

        sideMenuPanel = GameObject.Find("SideMenuPanel");
        menu_button = GameObject.Find("SidemenuButton");
        // The single button field is reused for each lookup, so it only ever holds the component
        // fetched most recently.
        button = menu_button.GetComponent<Button>();
        button.onClick.AddListener(() => {
            menuButtonClickAction();
        });

        // set close menu
        close_area = GameObject.Find("CloseArea");
        button = close_area.GetComponent<Button>();
        button.onClick.AddListener(() => {
            closeMenu();
        });
        // The close area is found and wired before it is deactivated, because GameObject.Find does
        // not return inactive objects.
        close_area.SetActive(false);

        fade_loading.SetActive(true);
        // The fade overlay runs Util.FadeOut for Util.loadingPageTime, and hideLoadingRaw
        // deactivates the overlay after that same delay.
        StartCoroutine(Util.FadeOut(fade_loading.GetComponent<RawImage>(),Util.loadingPageTime, 0f));
        StartCoroutine(hideLoadingRaw());


        loading.SetActive(true);
        // Only one language's labels stay visible: Chinese labels and rules when isChinese is
        // false, English ones otherwise. Every named object must exist and be active, or Find
        // returns null and the SetActive call throws.
        if(!Util.isChinese) {
            GameObject.Find("MainText").SetActive(false);
            GameObject.Find("HistoryText").SetActive(false);
            GameObject.Find("ScanText").SetActive(false);
            GameObject.Find("BoxText").SetActive(false);
            GameObject.Find("PhotoText").SetActive(false);
            GameObject.Find("TutorText").SetActive(false);
            GameObject.Find("LangText").SetActive(false);

            ruleScrollRect.SetActive(false);
        }
        else {
            GameObject.Find("MainTextEng").SetActive(false);
            GameObject.Find("HistoryTextEng").SetActive(false);
            GameObject.Find("ScanTextEng").SetActive(false);
            GameObject.Find("BoxTextEng").SetActive(false);
            GameObject.Find("PhotoTextEng").SetActive(false);
            GameObject.Find("TutorTextEng").SetActive(false);
            GameObject.Find("LangTextEng").SetActive(false);

            ruleScrollRectEng.SetActive(false);
        }
        loading.SetActive(false);

        // add page button click action
        GameObject.Find(page_button[0]).GetComponent<Button>().onClick.AddListener(() => {
            pageButtonOnClick(page_button[0]);
        });
        GameObject.Find(page_button[1]).GetComponent<Button>().onClick.AddListener(() => {
            pageButtonOnClick(page_button[1]);
        });
        GameObject.Find(page_button[2]).GetComponent<Button>().onClick.AddListener(() => {
            pageButtonOnClick(page_button[2]);
        });
        GameObject.Find(page_button[3]).GetComponent<Button>().onClick.AddListener(() => {
            pageButtonOnClick(page_button[3]);
        });
        GameObject.Find(page_button[4]).GetComponent<Button>().onClick.AddListener(() => {
            pageButtonOnClick(page_button[4]);
        });
        GameObject.Find(page_button[5]).GetComponent<Button>().onClick.AddListener(() => {
            pageButtonOnClick(page_button[5]);
        });
        GameObject.Find(page_button[6]).GetComponent<Button>().onClick.AddListener(() => {
            pageButtonOnClick(page_button[6]);
        });
       
        // Time.timeScale survives scene loads, so it is reset here in case the menu was left open,
        // at 0, in the previous scene.
        Time.timeScale = 1;

        anim = sideMenuPanel.GetComponent<Animator>();
        // The Animator stays disabled until openMenu enables it, so no slide clip plays when the
        // scene loads.
        anim.enabled = false;


        rulePopup.SetActive(false);
        close_rule_popup_button.GetComponent<Button>().onClick.AddListener(() => {
            closeRulePopup();
        });

        // Arriving at this scene from the scan flow hides the menu button once; clearing the flag
        // means the next visit shows it again.
        if(Util.toBoxFromScan) {
            GameObject.Find("SidemenuButton").SetActive(false);
            Util.toBoxFromScan = false;
        }
    }

    public void Update() {
        // Escape toggles the menu. Input is polled in Update, so it still works while timeScale is
        // 0.
        if(Input.GetKeyUp(KeyCode.Escape) && !isMenuOpened) {
            openMenu();
        }
        else if(Input.GetKeyUp(KeyCode.Escape) && isMenuOpened) {
            closeMenu();
        }

        if(isMenuOpened) {
            if(Input.GetMouseButtonDown(0))
                start_pos = Input.mousePosition;
            if(Input.GetMouseButtonUp(0)) {
                end_pos = Input.mousePosition;
                // A release more than 50 pixels left of the press closes the menu. For example, a
                // press at x=300 and a release at x=220 gives 80, so the menu closes.
                if(start_pos.x - end_pos.x > 50)
                    closeMenu();

                // Positions are reset after each release, so a later release with no new press
                // cannot reuse an old start point.
                start_pos.x = end_pos.x = 0;
            }
        }
    }

    public void OnGUI() {  }

    public void menuButtonClickAction()
    {
        if(isMenuOpened == true)
            closeMenu();
        else
            openMenu();
    }

    public void openMenu(){
        anim.enabled = true;
        if(Util.isIphone4()){
            anim.Play("4_SideMenuSlideIn");
        }
        else{
            anim.Play("1920_SideMenuSlideIn");
        }
        isMenuOpened = true;
        // While the menu is open, time-scaled updates and waits are paused.
        Time.timeScale = 0;
        print("open");
        close_area.SetActive(true);
        // The drag positions are cleared on open, so a press made before the menu opened cannot
        // count as a swipe.
        start_pos.x = end_pos.x = 0;
    }

    public void closeMenu(){
        isMenuOpened = false;
        if(Util.isIphone4()){
            anim.Play("4_SideMenuSlideOut");
        }
        else{
            anim.Play("1920_SideMenuSlideOut");
        }
        Time.timeScale = 1;
        print("close");
        close_area.SetActive(false);
    }

    public void pageButtonOnClick(string name) {
        // timeScale is restored first because enterPage waits with WaitForSeconds, which would
        // never finish at a scale of 0.
        Time.timeScale = 1;
        string currentPage = Util.page;

        if(name == "RulePage") {
            showRulePopup();
            return;
        }
        // Scan and photo pages, and a language toggle made while on the scan page, switch on the
        // loading view and Util.showLoadingMovie when the target differs from the current page.
        if(name == "ScanPage" || name == "PhotoPage" || (name == "LangPage" && currentPage == "ScanPage")) {
            if(currentPage != name) {
                loading.SetActive(true);
                Util.showLoadingMovie = true;
            }
        }
        if(name == "LangPage") {
            // The language toggle leaves Util.page unchanged, so the reload after the fade returns
            // to the same page in the other language.
            Util.isChinese = !Util.isChinese;
        }
        else {
            Util.page = name;
        }
        // The fade and scene load happen only when showLoadingMovie is false. For example,
        // pressing HistoryPage while on MainPage sets Util.page to HistoryPage, fades, then loads
        // "1920_HistoryPage", or "4_HistoryPage" on the small layout.
        if(currentPage != name && !Util.showLoadingMovie) {
            print("fadeloading");
            fade_loading.SetActive(true);
            StartCoroutine(Util.FadeOut(fade_loading.GetComponent<RawImage>(), 0.0f, 0));
            StartCoroutine(Util.FadeIn(fade_loading.GetComponent<RawImage>(), Util.loadingPageTime, 0));
            StartCoroutine(enterPage());
        }
    }

    IEnumerator enterPage() {
        
        yield return new WaitForSeconds(Util.loadingPageTime); // delay
        
        if(Util.isIphone4()){
            print("go to iphone 4, " + Util.page);
            // The scene name is the layout prefix plus Util.page, so a scene with that exact name
            // must be in the build.
            Application.LoadLevel("4_" + Util.page);
        }
        else{
            print("go to 1920, " + Util.page);
            Application.LoadLevel("1920_" + Util.page);
        }
    }

    IEnumerator hideLoadingRaw() {
        yield return new WaitForSeconds(Util.loadingPageTime); // delay
        print("hideLoadingRaw");
        fade_loading.SetActive(false);
    }

    private void showRulePopup() {
        rulePopup.SetActive(true);
        // Util.showingPopup also blocks tutorial swipes in TutorSlideScript while the popup is
        // open.
        Util.showingPopup = true;
    }

    private void closeRulePopup() {
        rulePopup.SetActive(false);
        Util.showingPopup = false;
    }
}
