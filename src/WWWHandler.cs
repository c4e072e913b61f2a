using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The game's calls to its server. On an error each prints it and leaves PlayerPrefs as they were.
/// </summary>
public class WWWHandler : MonoBehaviour {

	// The API's base URL, ending in "/".
	public static string rootPath = "http://localhost/";

	// Unix seconds from which the server's clock unlocks the frames.
	public static long unlockFrameTime = 0;

	public static IEnumerator getFlag(){
		return call("api_ghost_flag.php", null, text => PlayerPrefs.SetInt("flag", int.Parse(text)));
	}

	public static IEnumerator getDeviceID(){
		return call("api_ghost_init.php", null, text => PlayerPrefs.SetString("deviceID", text));
	}

	public static IEnumerator getServerTime(){
		return call("api_ghost_time.php", null, text => PlayerPrefs.SetInt("unlockFrame", long.Parse(text) >= unlockFrameTime ? 1 : 0));
	}

	//1: already recorded, -1: not yet
	public static IEnumerator checkUserUploaded(){
		return call("api_ghost_played.php", memberForm(), text => {
			if (text.Equals("1")) {
				PlayerPrefs.SetInt("upload", 1);
			} else if (text.Equals("-1")) {
				PlayerPrefs.SetInt("upload", 0);
			}
		});
	}

	public static IEnumerator postUserPlayed(){
		WWWForm postForm = memberForm();
		postForm.AddField("d", PlayerPrefs.GetString("deviceID"));
		return call("api_ghost_user_played.php", postForm, text => { });
	}

	public static IEnumerator postLog(string page, string message){
		WWWForm postForm = new WWWForm();
		postForm.AddField("d", PlayerPrefs.GetString("deviceID"));
		postForm.AddField("p", page);
		postForm.AddField("l", message);
		return call("api_ghost_log.php", postForm, text => { });
	}

	// The member ID is encrypted before it is sent.
	static WWWForm memberForm(){
		WWWForm postForm = new WWWForm();
		postForm.AddField("m", AESCrypt.Encrypt(PlayerPrefs.GetString("member")));
		return postForm;
	}

	static IEnumerator call(string api, WWWForm postForm, Action<string> use){
		WWW www = postForm == null ? new WWW(rootPath + api) : new WWW(rootPath + api, postForm);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			print(api + ": " + www.error);
		} else {
			print(api + ": " + www.text);
			use(www.text);
		}
	}
}
