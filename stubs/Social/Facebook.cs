// Stand-in for the web player sign-in plug-in (Facebook): logs what it is asked. There is no
// session here: a login or a graph request fails at once through its event, and nothing is posted.
using System;
using LitJson;
using UnityEngine;

public static class Facebook {
	public static event Action<bool, JsonData> onLogin;
	public static event Action<bool, JsonData> onGraphRequest;

	public static string getProfilePictureURL(string _id) {
		return "https://graph.facebook.com" + _id + "/picture";
	}

	public static void login(string _permissions) {
		Debug.Log("Facebook.login " + _permissions + ": failed, no session");
		if(onLogin != null) { onLogin(false, NoSession()); }
	}

	public static void graphRequest(string _path) {
		Debug.Log("Facebook.graphRequest " + _path + ": failed, no session");
		if(onGraphRequest != null) { onGraphRequest(false, NoSession()); }
	}

	public static void uiAppRequest(string _title, string _message) {
		Debug.Log("Facebook.uiAppRequest " + _title + ": not sent, no session");
	}

	public static void uiFeedRequest(string _link, string _picture, string _name, string _caption, string _description) {
		Debug.Log("Facebook.uiFeedRequest " + _link + ": not posted, no session");
	}

	public static void uploadScreenShot(string _path, string _message) {
		Debug.Log("Facebook.uploadScreenShot " + _path + ": not posted, no session");
	}

	static JsonData NoSession() {
		JsonData response = new JsonData();
		response["error"] = "no session";
		return response;
	}
}
