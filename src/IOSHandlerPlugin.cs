using UnityEngine;
using System.Runtime.InteropServices;

public class IOSHandlerPlugin : MonoBehaviour {
    #if UNITY_IPHONE
	[DllImport("__Internal")]
	private static extern void shareImageToWhatsapp(string message, string path);

	[DllImport("__Internal")]
	private static extern void shareImageToFacebook(string message, string path);

	[DllImport("__Internal", EntryPoint="shareImageToSina")]
	private static extern void shareImageToSina(string message, string path);

	[DllImport ("__Internal")]
	private static extern void saveImageToAlbum(string path);
    #endif

    public static void shareImgToWhatsapp(string title, string message)
    {
        #if UNITY_IPHONE
        shareImageToWhatsapp(title,message);
        #endif
    }

    public static void shareImgToFacebook(string title, string message)
    {
        #if UNITY_IPHONE
        shareImageToFacebook(title, message);
        #endif
    }

    public static void shareImgToSina(string title, string message)
    {
        #if UNITY_IPHONE
        shareImageToSina(title, message);
        #endif
    }

	public static void saveImgToAlbum(string path)
	{
        #if UNITY_IPHONE
        saveImageToAlbum(path);
		#endif
	}
}
