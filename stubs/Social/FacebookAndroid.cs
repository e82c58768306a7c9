// Stand-in for the Android sign-in plug-in (FacebookAndroid, FacebookSessionDefaultAudience): logs
// what it is asked. There is no session here: a login fails and nothing is posted.
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience {
	FRIENDS
}

public static class FacebookAndroid {
	public static void init() {
		Debug.Log("FacebookAndroid.init");
	}

	public static bool isSessionValid() {
		Debug.Log("FacebookAndroid.isSessionValid: no session");
		return false;
	}

	public static List<object> getSessionPermissions() {
		Debug.Log("FacebookAndroid.getSessionPermissions: none, no session");
		return new List<object>();
	}

	public static void loginWithReadPermissions(string[] _permissions) {
		Debug.Log("FacebookAndroid.loginWithReadPermissions " + string.Join(",", _permissions) + ": login failed, no session");
	}

	public static void reauthorizeWithPublishPermissions(string[] _permissions, FacebookSessionDefaultAudience _audience) {
		Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions " + string.Join(",", _permissions) + " " + _audience + ": failed, no session");
	}

	public static void showDialog(string _method, Dictionary<string, string> _parameters) {
		Debug.Log("FacebookAndroid.showDialog " + _method + ": not shown, no session");
	}
}
