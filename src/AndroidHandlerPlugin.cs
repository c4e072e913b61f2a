/*
 * Static bridge from Unity to an Android Java helper class for sharing images, saving photos,
 * showing alerts and toasts, opening links or web content, and checking for tablets. Every method
 * follows the same path: look up UnityPlayer, fetch its currentActivity, construct the helper with
 * that activity, then call one Java method by name. The using blocks release each Java reference
 * after the call, so no helper instance is kept between calls. All calls are made as void, so
 * nothing is returned to C#.
 */
using UnityEngine;

public class AndroidHandlerPlugin : MonoBehaviour {

    /// <summary>
    /// These static fields are initialised once, when the class is first touched. The methods below
    /// declare locals with the same names and use those instead.
    /// </summary>
    static AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    static AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

    public static void shareToWhatsapp(string path){
        // The path is logged before the Java call, so it shows up in the log even if the call
        // fails.
        print ("shareToWhatsapp: " + path);
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using ( AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo) )
            {
                // AndroidJavaObject.Call finds the Java method at runtime by name and argument
                // types. A renamed Java method or a changed parameter list fails only when the
                // call is made.
                jo2.Call( "shareToWhatsapp" , path);
            }
        }
    }

    public static void shareToFacebook(string path, string message){
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo) )
            {
                // This is the only share method that passes a message along with the path; the
                // Java side receives both in that order.
                jo2.Call( "shareToFacebook" , path, message);
            }
        }
    }

    public static void shareToLine(string path){
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                jo2.Call( "shareToLine" , path);
            }
        }
    }

    public static void shareToWeibo(string path){
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                jo2.Call( "shareToWeibo" , path);
            }
        }
    }

    public static void savePhoto(string path){
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                jo2.Call( "savePhoto" , path);
            }
        }
    }

    public static void showAlert(string title, string message, string ok){
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                // The three strings go to Java in the order title, message, button label.
                jo2.Call( "showAlert" , title, message, ok);
            }
        }
    }

    public static void openURL(string url){
        // Logged before the Java call, so this entry appears even if the helper cannot be created.
        Debug.Log("openURL!");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                jo2.Call( "openURL" , url);
            }
        }
    }

    public static void showContentInWebview(string path){
        // Logged before the Java call, so this entry appears even if the helper cannot be created.
        Debug.Log("showContentInWebview start!");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                jo2.Call( "showContentInWebview" , path);
            }
        }
    }

    public static void callIsAndroidTablet(){
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                // Because Call is used without a return type, any value isTablet produces is
                // discarded on the C# side.
                jo2.Call("isTablet");
            }
        }
    }

    public static void showToast(string message){
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                jo2.Call("showToast", message);
            }
        }
    }

    public static void showMotherAppAlertView(){
        string google_url = "https://play.google.com/store/apps/details?id=com.dallatix.synodex";

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject jo2 = new AndroidJavaObject("com.quabeliaGhost.Utilities" , jo))
            {
                // Util.isChinese selects the label language. Both branches pass five strings in
                // the order title, message, store link, confirm label, cancel label, with the same
                // link in each.
                if(Util.isChinese){
                    jo2.Call("showMotherAppAlertView", "未安裝樂園APP", "您想下載嗎?", google_url, "是", "否");
                }
                else{
                    jo2.Call("showMotherAppAlertView", "Mother app not installed", "Do you want to download it?", google_url, "Yes", "No");
                }
            }
        }
    }
}
