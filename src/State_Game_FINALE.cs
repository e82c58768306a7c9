/*
 * Plays a level's closing scene. On entry, for a LevelMan scenaPrecedente of '01', '02' or '03',
 * it loads and activates the matching finale level and spawns the player or the bidello at
 * '#FINALESCENA'. It then aims the camera there, awards 100 points and starts the finale
 * animation. The forward icon only raises LM.backToMenu; on the next frame update unloads
 * everything, destroys the LevelMan object and moves to LevelSelection. Otherwise update does
 * nothing while paused and dispatches on the state counter, which starts at 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class State_Game_FINALE : State
{
	public int state;
	
	
	public LevelMan LM;
	
	public int playerObjectID;
	public int bidelloObjectID;
	
	
	static Dictionary<string, int> em;
	
	
	public State_Game_FINALE():base()
	{
		
	}
	
	public override void onStateEnter()
	{
		Resources.UnloadUnusedAssets();
		LM = LevelMan.S;
		
        EvilCameraManager.Self.FadeIn(1.0f,EasingType.Linear);
		
		CameraMan.S.stopped = false;
		
		EvilAudioManager.Self.PlayMusic("Ending", false);
			
		EvilAudioManager.Self.PlaySFX("CLAP","sfx",1,0,0,false);
		
		
		if(LM.scenaPrecedente == "01")
		{
			Lumos.Event("Ended_CAMPETTO",true);
			Lumos.Event("Player_Win_CAMPETTO",false);
			
			LM.LoadAndAddLevel("CAMPETTO_FINALE",false,false);
			LM.ActivateLevel("CAMPETTO_FINALE",Vector3.zero,false);
			
			CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#FINALESCENA"));
			playerObjectID = LM.AddObject("object_PLAYER",LM.GetPlaceholderPos("#FINALESCENA"));
			
			CameraMan.S.smoothFollowTime=1;
			CameraMan.S.smoothZoomTime=1;
			CameraMan.S.SetZoom(.6f);
			// Replaces the target set just above, adding a 2-unit upward offset.
			CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#FINALESCENA"),new Vector3(0,2,0));
			
			
			LM.AddScore(100,CatalogManager.Self["SEQCORRETTA1"],LM.GetPlaceholderTransform("#FINALESCENA").position);
		}
		
		if(LM.scenaPrecedente == "02")
		{
			Lumos.Event("Ended_CASA",true);
			Lumos.Event("Player_Win_CASA",false);
			
			LM.LoadAndAddLevel("CASA_FINALE",false,false);
			LM.ActivateLevel("CASA_FINALE",Vector3.zero,false);
			CameraMan.S.smoothFollowTime=1;
			CameraMan.S.smoothZoomTime=1;
			CameraMan.S.SetZoom(.6f);
			CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#FINALESCENA"));
			playerObjectID = LM.AddObject("object_PLAYER",LM.GetPlaceholderPos("#FINALESCENA"));
			
			LM.AddScore(100,CatalogManager.Self["SEQCORRETTA2"],LM.GetPlaceholderTransform("#FINALESCENA").position);
		}
		
		if(LM.scenaPrecedente == "03")
		{
			Lumos.Event("Ended_SCUOLA",true);
			Lumos.Event("Player_Win_SCUOLA",false);
			
			LM.LoadAndAddLevel("SCUOLA_FINALE",false,false);
			LM.ActivateLevel("SCUOLA_FINALE",Vector3.zero,false);
			
			CameraMan.S.smoothFollowTime=1;
			CameraMan.S.smoothZoomTime=1;
			CameraMan.S.SetZoom(.6f);
			CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#FINALESCENA"),new Vector3(-2,0,0));
			bidelloObjectID = LM.AddObject("object_BIDELLO",LM.GetPlaceholderPos("#FINALESCENA"));
			
			LM.AddScore(100,CatalogManager.Self["SEQCORRETTA3"],LM.GetPlaceholderTransform("#FINALESCENA").position);
		}
		
		
		// Animations start in a second pass, after the scene's object has been spawned and its ID
		// stored.
		if(LM.scenaPrecedente == "01")
		{
			LM.objectBehaviours[playerObjectID].PlayAnim("FINALE01");
		}
		
		if(LM.scenaPrecedente == "02")
		{
			LM.objectBehaviours[playerObjectID].PlayAnim("FINALE02");
		}
		if(LM.scenaPrecedente == "03")
		{
			LM.objectBehaviours[bidelloObjectID].PlayAnimAndStop("FINALE03");
		}
		
		
		LM.HideUppingScore();
		LM.ShowScore();
		
		
		
		
		// A square icon one sixth of the screen height, with a margin one sixth of that: at 1080
		// pixels high, w and h are 180 and m is 30, so x is Screen.width-210.
		int w = Screen.height/6;
		int h = Screen.height/6;
		
		int m = h/6;
		
		EvilGuiImage levelIcon = EvilGuiImage.create("FINALE.menu",Resources.Load("textures/icons/forward_icon") as Texture,Screen.width-m-w,m,w,h,null,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
		levelIcon.registerDelegate("onMouseUp",this.hMenu);
		
		levelIcon.zorder = 10;
		levelIcon.recalcSizeAndPos();
		levelIcon.refresh();
		
		state = 1;
	}
	
	public void hFacebook(Vector3 coords, EvilGuiComponent cmp)
	{
		facebookShare();
	}
	
	public void hMenu(Vector3 coords, EvilGuiComponent cmp)
	{
		EvilGui.Self.destroyGui("FINALE");		
		// Teardown is left to update, which checks this flag each frame.
		LM.backToMenu=true;
	}
	
	public override void update()
	{
		if(LM.backToMenu)
		{
			LM.UnloadALL();
			Destroy(LM.gameObject);
			EvilGui.Self.destroyGui("FINALE");
			goToState("LevelSelection");
			return;
		}
		
		if(LM.pause)
		{
			return;
		}
		
		switch(state)
        {
	      case 1:
	        	_1U();
	        break;
	      case 2:
		        _2U();
	        break;
		}
	        
	}
	
	
	private void _1U()
	{

	}
	private void _2U()
	{

	}
	
	public void NextState()
	{
		int i = state;
		// Advances the update dispatch; only states 1 and 2 have handlers.
		state++;
		Debug.Log("STATE CHANGE: "+i+" TO "+state);
	}
	
	public void goToState(string stateName)
	{
		myManager.changeToState(stateName);
	}
	
	public void facebookShare()
	{
			// levelName stays empty for any scene other than 01, 02 or 03.
			string levelName = string.Empty;
		string punteggio = string.Empty;
		
		switch(LM.scenaPrecedente)
		{
		case "01":
			levelName = CatalogManager.Self["NOMELIV1"];
			break;
		case "02":
			levelName = CatalogManager.Self["NOMELIV2"];
			break;
		case "03":
			levelName = CatalogManager.Self["NOMELIV3"];
			break;
		default:
			break;
		}

		punteggio = LM.puntiTotali.ToString();
		// The two catalog strings are format patterns, filled with the level name and the total
		// score.
		string firstMessage =string.Format(CatalogManager.Self["IM_PLAYING"],levelName);
		string secondMessage = string.Format(CatalogManager.Self["PLAYING_VIVATHEGAME"],punteggio);
		FacebookMB.loginAndPost(firstMessage,secondMessage);
	}
	
	
	
	
	
	public override void resetState ()
	{
		
	}
	
	public override void onStateExit ()
	{
		
	}
	
	
	public override void onStateAdded()
	{

	}
	
	
	public void handleControls()
	{
		
	}
}
