using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// State shared between the pages, and the helpers they all call.
/// </summary>
public class Util : MonoBehaviour {

	public static bool isChinese = true;
	public static string page = "MainPage";

	public static bool showLoadingMovie = false;
	public static bool showCaughtMovie = false;
	public static bool showBlingBox = false;
	public static bool toBoxFromScan = false;
	public static bool showingPopup = false;

	public static float ratio = 1;
	public static float loadingPageTime = 0.5f;

	public static string latest_photo_path = "";
	public static string found_trackable = "";
	public static int last_caught_ghost = 1;

	/// <summary>
	/// The 1920 layouts are drawn 1080 wide.
	/// </summary>
	public static void updateRatio(){
		ratio = Screen.width / 1080.0f;
	}

	/// <summary>
	/// Screens squarer than 16:9 use the 640x960 "4_" levels.
	/// </summary>
	public static bool isIphone4(){
		return Screen.height * 1.0f / Screen.width < 1.7f;
	}

	public static bool isIpad(){
		return Screen.height * 1.0f / Screen.width < 1.4f;
	}

	public static void goToPage(string name){
		page = name;
		if (isIphone4()) {
			Application.LoadLevel("4_" + name);
		} else {
			Application.LoadLevel("1920_" + name);
		}
	}

	public static IEnumerator FadeIn(RawImage image, float duration, float delay){
		return fade(image, 1f, duration, delay);
	}

	public static IEnumerator FadeOut(RawImage image, float duration, float delay){
		return fade(image, 0f, duration, delay);
	}

	public static IEnumerator FadeHalf(RawImage image, float duration, float delay){
		return fade(image, 0.5f, duration, delay);
	}

	static IEnumerator fade(RawImage image, float alpha, float duration, float delay){
		yield return new WaitForSeconds(delay);
		image.CrossFadeAlpha(alpha, duration, false);
	}

	public static IEnumerator wait(int seconds){
		yield return new WaitForSeconds(seconds);
	}

	public static Texture2D LoadImage(string path){
		if (!File.Exists(path)) {
			return null;
		}
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	/// <summary>
	/// Named from the time to the second; a name already taken moves on a second.
	/// </summary>
	public static string createImageName(){
		for (DateTime time = DateTime.Now; ; time = time.AddSeconds(1)) {
			string name = time.ToString("yyyyMMddHHmmss") + ".jpg";
			if (!File.Exists(Path.Combine(Application.persistentDataPath, name))) {
				return name;
			}
		}
	}

	public static int getGhostCount(){
		int count = 0;
		for (int i = 1; i <= 4; i++) {
			if (PlayerPrefs.GetInt("ghost" + i) == 1) {
				count++;
			}
		}
		return count;
	}

	public static void updateCountImage(RawImage image){
		image.texture = Resources.Load("Count/" + getGhostCount()) as Texture2D;
	}

	/// <summary>
	/// The loyalty app opens this app with a URL whose query holds key, member and name after a
	/// login, or earn=true / earn=false after earning points. Each of them that came is stored.
	/// </summary>
	public static void handleDataFromMotherApp(GoogleAnalyticsV3 googleAnalytics){
		string query = CustomUrlSchemeAndroid.GetLaunchedUrlQuery();
		if (string.IsNullOrEmpty(query)) {
			return;
		}
		List<string> received = new List<string>();
		foreach (string pair in query.Split('&')) {
			string[] field = pair.Split(new char[] {'='}, 2);
			if (field.Length == 2 && (field[0] == "key" || field[0] == "member" || field[0] == "name" || field[0] == "earn")) {
				PlayerPrefs.SetString(field[0], Uri.UnescapeDataString(field[1]));
				received.Add(field[0]);
			}
		}
		print("data from mother app: " + string.Join(", ", received.ToArray()));
		googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Mother app").SetEventAction("Data from mother app").SetEventLabel(string.Join(",", received.ToArray())));
	}

	/// <summary>
	/// BoxPage sets PerformedLogin before sending the user to log in; once a member has come back,
	/// the user is told that the login worked.
	/// </summary>
	public static void checkLoginToPrompt(){
		if (PlayerPrefs.GetInt("PerformedLogin") == 1 && PlayerPrefs.GetString("member").Length != 0) {
			PlayerPrefs.SetInt("PerformedLogin", 0);
			string title = isChinese ? "登入成功" : "Logged in";
			string body = isChinese ? "你已登入，可以提交攝靈記錄。" : "You can now submit your report.";
			AndroidHandlerPlugin.showAlert(title, body, "ok");
		}
	}
}
