/*
 * Demo Unity behaviour that drives a static Facebook API from immediate-mode buttons and shows the
 * latest outcome as text. Start subscribes anonymous handlers to the login and graph-request
 * events, and those handlers write into lastResponse, which OnGUI redraws every frame. A
 * successful login also starts a coroutine that downloads the user's profile picture onto the
 * portrait object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class FaceBookTest : MonoBehaviour
{
	public GameObject portrait;
	/// <summary>
	/// Shared between the event handlers, which overwrite it, and OnGUI, which displays it.
	/// </summary>
	string lastResponse = "last response: none";

	void Start()
	{
		// subscribe to call backs
		Facebook.onLogin += delegate (bool _success, JsonData _response){
			if (_success)
			{
				// Looks up the "/me" picture URL and downloads it in a coroutine, so the login
				// handler returns without waiting.
				StartCoroutine(getImage(Facebook.getProfilePictureURL("/me")));
                lastResponse = "Login OK";
                _response.ToString();
            }
			else
			{
                lastResponse = "Login Fail";
            }
		};

		Facebook.onGraphRequest += delegate (bool _success, JsonData _response){ 
			if (_success)
			{
                lastResponse = _response.ToJson();
			}
			else
			{
                lastResponse = "Request Fail";
            }
        };
    }

	/// <summary>
	/// Yields the WWW until the download completes, then assigns the image as the main texture of
	/// the portrait's renderer material; portrait must be set and have a renderer.
	/// </summary>
	public IEnumerator getImage(string _imageURL)
	{
		WWW www = new WWW(_imageURL);
		yield return www;
		portrait.renderer.material.mainTexture = www.texture;
	}

	// example UI
	void OnGUI()
	{
        GUI.Label(new Rect(140, 10, 400, 300), lastResponse);

        // GUI.Button returns true only in the frame it is clicked; the buttons sit in one column,
        // each 30 pixels below the last.
        if (GUI.Button(new Rect(10, 10, 120, 30), "Login/Authorize"))
		{
			Facebook.login("email,publish_actions,publish_stream");
		}

		if (GUI.Button(new Rect(10, 40, 120, 30), "AppRequest"))
		{
			Facebook.uiAppRequest("MyRequest","please use my app");
		}

		if (GUI.Button(new Rect(10, 70, 120, 30), "Feed request"))
		{
			Facebook.uiFeedRequest("http://www.developer.example", "http://www.developer.example/img/logo.png",
			                   	"Sample Developer - Unity3d Facebook integration", "Unity3d Facebook integration package",
			                   	"Unity3d Facebook integration package for webplayer only. Use facebook API from your unity project!");
		}

		if (GUI.Button(new Rect(10, 100, 120, 30), "User info"))
		{
			Facebook.graphRequest("/me");
		}

		if (GUI.Button(new Rect(10, 130, 120, 30), "Post screenshot"))
		{
			Facebook.uploadScreenShot("/me", "test!");
		}
	}
}
