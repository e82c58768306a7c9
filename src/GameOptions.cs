/*
 * Holds designer-set options in one scene object, reached through a static Self that is found on
 * first access and cached. The fields are grouped under boolean header fields and cover logging,
 * pooling, script folders, language, menu timing, scoring, camera values, link strings and AI file
 * paths. Only targetFPS is acted on here.
 */
using UnityEngine;

public class GameOptions : MonoBehaviour {

	protected static GameOptions _self;
	public static GameOptions Self {
		get {
			if(_self == null)
				_self = GameObject.FindObjectOfType(typeof(GameOptions)) as GameOptions;
			return _self;
		}
	}

    public ConsoleLogLevel EvilConsole_LogLEvel = ConsoleLogLevel.Info;

	public bool ___Generic;
    public bool cheatMode;
	public int defaultPoolerSize;
	public int defaultPoolerIncrement;
	public int targetFPS;

	public bool ___LuaScripting;
	public string gameStartupScriptsFolder;
	public string rpgStartupScriptsFolder;
	public string[] scriptsFolersToPreload;
	
	public bool ___LanguageManagement;
	public bool useSystemLanguage;
	public SystemLanguage gameLanguage;
	public SystemLanguage fallbackLanguage;

	public bool ___GameConstants;
	public float menuAppearTime;
	public float menuAppearXDistance;
	public float menuInterMenuDelay;
	public float pointCountTime;
	public string gameUnitsPath;
	public int scoreSpeed, sustainabilitySpeed;
    public float scoreToMoneyRatio;
	
	public bool ___GameCamera;
	public float wantedDistance;
	public float stiffness;
	public float height;
	public float lookAtHeightOffset;
	public Vector3 cameraStartingPosition;
	
	public bool ___LinkURL;
	public string localMoreInfo;
	public string disclaimer;
	public string facebook_URL;
	public string twitter_URL;
	public string youtube_URL;
	public string viva_URL;

	public bool ___AI;
	public string aiFilesPath;
	public string aiStartingPanelName;

	void Start () {
		// A zero or negative value leaves the frame rate set elsewhere, such as in
		// ActiveGameManager, unchanged.
		if(targetFPS > 0) {
			Application.targetFrameRate = targetFPS;
		}
	}
}
