/*
 * Runs a four-page tutorial carousel. Horizontal drags move to the next or previous page by
 * playing an Animator clip chosen from the current page and the device layout. A row of dot images
 * marks the current page. currentPage counts from 1 to 4 while dots is indexed from 0, so page n
 * is shown by dots[n-1]. Swipes are ignored while Util.showingPopup is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorSlideScript : MonoBehaviour {
    public GameObject tutorSlidePanel;
    private Animator anim;
    private int currentPage = 1;
    Vector2 start_pos;
    Vector2 end_pos;
    public RawImage dot1;
    public RawImage dot2;
    public RawImage dot3;
    public RawImage dot4;
    public RawImage[] dots;
    public Texture2D active_dot;
    public Texture2D inactive_dot;

	void Start () {
        Util.updateRatio();

        // Time.timeScale is reset to 1 so Animator clips are not left paused by a timeScale set in
        // an earlier scene.
        Time.timeScale = 1;

        anim = tutorSlidePanel.GetComponent<Animator>();
        anim.enabled = false;

        // Start rebuilds dots from the four single fields, replacing any array assigned in the
        // inspector.
        dots = new RawImage[] {dot1, dot2, dot3, dot4};
	}

    public void Update() {
        if(Input.GetMouseButtonDown(0))
            start_pos = Input.mousePosition;
        if(Input.GetMouseButtonUp(0)) {
            end_pos = Input.mousePosition;
            // A drag right of more than 20 pixels goes back a page, and a drag left of more than
            // 20 goes forward. For example, a press at x=100 and a release at x=150 gives 50, so
            // prevPage runs; drags of 20 pixels or less do nothing.
            if(end_pos.x - start_pos.x >20){
                print("swipe to left");
                prevPage();
            }
            if(end_pos.x - start_pos.x < -20){
                print("swipe to right");
                nextPage();
            }
        }
    }

    public void nextPage(){
        if(currentPage < 4 && !Util.showingPopup){
            anim.enabled = true;
            if(Util.isIphone4()){
                if(currentPage == 1){
                    anim.Play("TutorSlide1to2");
                }
                if(currentPage == 2){
                    anim.Play("TutorSlide2to3");
                }
                if(currentPage == 3){
                    anim.Play("TutorSlide3to4");
                }
            }
            else{
                if(currentPage == 1){
                    anim.Play("TutorSlide1to2_1920");
                }
                if(currentPage == 2){
                    anim.Play("TutorSlide2to3_1920");
                }
                if(currentPage == 3){
                    anim.Play("TutorSlide3to4_1920");
                }                
            }
            // For example, moving from page 2 turns dots[1] inactive and dots[2] active, then
            // currentPage becomes 3. The guard at 4 keeps dots[currentPage] inside the
            // four-element array.
            dots[currentPage-1].texture = inactive_dot;
            dots[currentPage].texture = active_dot;
            currentPage++;
        }
    }

    public void prevPage(){
        if(currentPage > 1 && !Util.showingPopup){
            anim.enabled = true;
            if(Util.isIphone4()){
                if(currentPage == 2){
                    anim.Play("TutorSlide2to1");
                }
                if(currentPage == 3){
                    anim.Play("TutorSlide3to2");
                }
                if(currentPage == 4){
                    anim.Play("TutorSlide4to3");
                }
            }
            else{
                if(currentPage == 2){
                    anim.Play("TutorSlide2to1_1920");
                }
                if(currentPage == 3){
                    anim.Play("TutorSlide3to2_1920");
                }
                if(currentPage == 4){
                    anim.Play("TutorSlide4to3_1920");
                }                
            }
            // The page count is decremented first, so dots[currentPage] is the page just left and
            // dots[currentPage-1] is the page now shown.
            currentPage--;
            print(currentPage);
            dots[currentPage].texture = inactive_dot;
            dots[currentPage-1].texture = active_dot;
        }
    }
}
