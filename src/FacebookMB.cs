/*
 * Shares a Facebook post on Android after making sure the session has publish permissions.
 * loginAndPost stores the post's fields in static state, raises the posting flag, and either logs
 * in with read permissions or goes straight to onLogin. onLogin calls reAuth, which posts at once
 * when both publish permissions are held and otherwise asks for them; onReAuth then posts. post
 * shows the native publish dialog only while the flag is raised.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class FacebookMB {
	
	/// <summary>
	/// Raised by loginAndPost and cleared by post, so each loginAndPost call opens at most one
	/// dialog, and callbacks that arrive with no post pending do nothing.
	/// </summary>
	protected static bool posting = false;
	/// <summary>
	/// These fields hold the pending post between loginAndPost and the later post call.
	/// </summary>
	protected static string message = string.Empty;
	protected static string link = string.Empty;
	protected static string linkName = string.Empty;
	protected static string linkToImage = string.Empty;
	protected static string caption = string.Empty;
	
	public static void init() {
		Debug.Log("FACEBOOK calling Init");
		FacebookAndroid.init();
		Debug.Log("FACEBOOK called Init");
	}
	
	public static void onLogin () {
		Debug.Log("Calling REAUTH");
		reAuth();
		Debug.Log("Called REAUTH");
	}
	
	/// <summary>
	/// Both publish_actions and publish_stream must be present; if either is missing, both are
	/// requested with a FRIENDS audience.
	/// </summary>
	public static void reAuth () {
		List<object> currentPerms = FacebookAndroid.getSessionPermissions();
		if(currentPerms.Contains("publish_actions") && currentPerms.Contains("publish_stream"))
		{
			Debug.Log("Calling post from reauth");
			post();
			Debug.Log("Called post from reauth");
		} else {
			String[] perms = new String[]{"publish_actions","publish_stream"};
			Debug.Log("Calling reauthorizewithpublishpermissions");
			FacebookAndroid.reauthorizeWithPublishPermissions(perms,FacebookSessionDefaultAudience.FRIENDS);
			Debug.Log("Called reauthorizewithpublishpermissions");
		}
	}
	
	public static void onLoginFailed (string message) {
		Debug.Log("Login Fail: " + message);
	}
	
	public static void onReAuth () {
		Debug.Log("ReAuth OK");
		post ();
	}
	
	public static void post() {
		if(!posting) {
			return;	
		}
		// The flag is cleared before the dialog opens, so a repeated login or reauth callback
		// cannot open a second dialog.
		posting = false;
		
		Dictionary<string, string> postParams = new Dictionary<string, string>();
		// The stored fields map to dialog keys, and the message goes under "description".
		postParams.Add("link",link);
		postParams.Add("name",linkName);
		postParams.Add("picture",linkToImage);
		postParams.Add("caption", caption);
		postParams.Add("description", message);
		// native dialog
		FacebookAndroid.showDialog("stream.publish", postParams);		
	}
	
	public static void loginAndPost(string _caption,string _message) {
		Debug.Log("LoginAndPost");
		
		Lumos.Event("Facebook_Share",true);
		Lumos.Event("Player_Facebook_Share",false);
		
		link = "http://www.game.example";
		linkToImage = "http://multiplayer.developer.example/media/viva_icon.png";
		linkName = "Viva! Game";
		caption = _caption;
		message = _message;
		// The flag is raised before the session check, so the post is already pending whichever
		// branch continues the flow.
		posting = true;
		Debug.Log("Check is Session Valid");
		if(!FacebookAndroid.isSessionValid()) {
			Debug.Log("Session not valid, calling loginwithreadpermsissions");
	        String[] permissions = new String[]{"user_games_activity"};
	        FacebookAndroid.loginWithReadPermissions(permissions);
			Debug.Log("OK, called");
		} else {
			Debug.Log("session is valid, calling onLogin");
			FacebookMB.onLogin();
			Debug.Log("onlogin done");
		}
	}
}
