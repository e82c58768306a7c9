/*
 * Runs a chest-compression minigame. On entry it resets LevelMan and loads the RIANIMAZIONE level.
 * It spawns the hands off-screen and a background animation and a progress bar at their
 * placeholders. Each frame _1U moves the hands to the mouse, picks a hand animation by distance to
 * the massage point and beeps on three target frames. It scores a click only when the hands are
 * close and the frame is near a target. Reaching twenty compressions tears the scene down and
 * switches to FINALE; idle time and mistimed clicks take compressions away.
 */
using UnityEngine;
using System;

public class State_Game_MASSAGGIO : State
{
	public int state;
	
	public int manineID;
	public int barraID;
	public int backAnimRianimazioneID;
	
	public LevelMan LM;
	
	public string manineAnim;
	
	public Vector3 massagePoint;
	
	
	public float radius0;
	public float radius1;
	
	
	public int f1;
	public int f2;
	public int f3;
	
	public int fScartoPrima;
	public int fScartoDopo;
	
	public bool posizioneCorretta;
	
	public int compressioniFatteOK;
	public int compressioniPerVincere;

	public float elapsedTapOK;
	
	public bool manineInPress;
	public float deltaFrameBarra;
	public float currentBarraValue;
	
	public bool bip1;
	public bool bip2;
	public bool bip3;
	public EvilGuiLabel uppingScore;
	
	
	
	
	public State_Game_MASSAGGIO():base()
	{
		
	}
	
	public override void onStateEnter()
	{
		
		Resources.UnloadUnusedAssets();
		LM = LevelMan.S;
		
		LM.Initialize();
		
        EvilCameraManager.Self.FadeIn(1.0f,EasingType.Linear);
		
		LM.LoadAndAddLevel("RIANIMAZIONE",false,false);
		LM.ActivateLevel("RIANIMAZIONE",Vector3.zero,false);
		
		EvilAudioManager.Self.StopMusic();
		
		manineID = LM.AddObject("object_MANINE",new Vector3(-100,0,0));
		backAnimRianimazioneID = LM.AddObject("object_BACKANIMRIANIMAZIONE",LM.GetPlaceholderPos("#BACKANIM"));
		barraID =  LM.AddObject("object_BARRA",LM.GetPlaceholderPos("#BARRA"));
		
		
		
		LM.objectsMCB[barraID].movieClip.gotoAndStop(0);
		
		massagePoint = LM.GetPlaceholderPos("#MASSAGEPOINT");

		CameraMan.S.SetCameraSize(5.8f);
		
		CameraMan.S.stopped = false;
		CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#CAMERALOOKAT"));
		
		LM.exitingFromLevel=false;
		
		// Target frames of the background animation; a click counts from 3 frames before to 4
		// after each, so for f1 that is frames 81 to 88.
		f1=84;
		f2=58;
		f3=71;
		fScartoPrima = 3;
		fScartoDopo = 4;
		
		state = 1;
		radius0 = 2.5f;
		radius1 = 5.0f;
		
		compressioniPerVincere = 20;
		
		// Maps the count to a bar frame: 200/19 is about 10.53, so 10 compressions give frame 105
		// and 19 give frame 200.
		deltaFrameBarra = 200f/(compressioniPerVincere-1);
		
		compressioniFatteOK=0;
		elapsedTapOK = 0.0f;
		
		manineInPress = false;

		currentBarraValue = 0;
		
		LM.ShowScore();

	}
	
	public void InitializeLM()
	{
		UnityEngine.Object o = Resources.Load("#LevelMan");
		GameObject g = Instantiate(o, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		LM = g.GetComponent<LevelMan>();
		LM.Initialize();
	}
	
	public override void update()
	{
		if(LM == null)
		{
			// Recreates LevelMan from the '#LevelMan' prefab if it has been destroyed.
			InitializeLM();
			
		}
		
		if(LM.backToMenu)
		{
			LM.UnloadALL();
			
			Destroy(LM.gameObject);
			Resources.UnloadUnusedAssets();
			goToState("MainMenu");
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
		Vector3 manineTargetPos = CameraMan.S.myCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,25));
		LM.objectsObjs[manineID].transform.position = manineTargetPos;
		
		float distanza = Vector2.Distance(new Vector2(manineTargetPos.x,manineTargetPos.y),new Vector2(massagePoint.x,massagePoint.y));
		
		int fcorrente = LM.objectsMCB[backAnimRianimazioneID].movieClip.getCurrentFrame();
		
		if(manineInPress)
		{
			// The press animation was started with the 'FINITOPRESS' tag; once it reports
			// finishing, the hover animations may change again.
			if(LM.objectBehaviours[manineID].onAnimFinished == "FINITOPRESS")
			{
				LM.objectBehaviours[manineID].ResetAnimFinishedStatus();
				manineInPress=false;
			}
		}
		
		
		
		// Beyond 5 units shows one hand, 2.5 to 5 shows both hands, and under 2.5 locks them, the
		// only zone where clicks count. A distance exactly equal to a radius matches no branch and
		// keeps the previous values.
		if(distanza>radius1)
		{
			if(!manineInPress)
			{
				SetManineAnim("MANINA",true);
			}
			posizioneCorretta=false;
		}
		else if(distanza<radius1 && distanza > radius0)
		{
			if(!manineInPress)
			{
				SetManineAnim("MANINE",true);
			}
			posizioneCorretta=false;
		}
		else if(distanza<radius0)
		{
			if(!manineInPress)
			{
				SetManineAnim("MANINE-Lock",false);
			}
			posizioneCorretta=true;
		}
		
		
		
		elapsedTapOK+=Time.deltaTime;
		
		// Every 2 seconds without a good compression, the count drops by one and the bar shrinks.
		if(elapsedTapOK>2 && compressioniFatteOK>0)
		{
			elapsedTapOK=0;
			compressioniFatteOK--;
			AggiornaBarra();
			Debug.Log(compressioniFatteOK);
		}
		
		if(fcorrente == f1 && !bip1)
		{	
			// Each beep flag clears the other two, so a target frame beeps once per pass and
			// rearms after another target is reached.
			EvilAudioManager.Self.PlaySFX("Beep","sfx",.5f,0,0,false);
			bip1=true;
			bip2=false;
			bip3=false;
		}
		
		if(fcorrente == f2 && !bip2)
		{	
			EvilAudioManager.Self.PlaySFX("Beep","sfx",.5f,0,0,false);
			bip1=false;
			bip2=true;
			bip3=false;
		}
		
		if(fcorrente == f3 && !bip3)
		{	
			EvilAudioManager.Self.PlaySFX("Beep","sfx",.5f,0,0,false);
			bip1=false;
			bip2=false;
			bip3=true;
		}
		
		if(LM.clicked)
		{
			// The click is consumed even when the hands are off the point, so it cannot count
			// later.
			LM.clicked = false;
			if(posizioneCorretta)
			{
				if( (fcorrente <= f1+fScartoDopo && fcorrente >= f1-fScartoPrima)
					|| (fcorrente <= f2+fScartoDopo && fcorrente >= f2-fScartoPrima)
					|| (fcorrente <= f3+fScartoDopo &&fcorrente >= f3-fScartoPrima) )
				{
					

					
					elapsedTapOK=0;
					compressioniFatteOK++;
					LM.AddScore(10,string.Empty,new Vector3(0,0,0));
					AggiornaBarra();
					
					LM.objectBehaviours[manineID].MyStopAnimation();
					LM.objectBehaviours[manineID].PlayAnim("MANINE-Press",1,"FINITOPRESS");
					manineInPress=true;
					
					// A win removes the level and the three spawned objects and resets LevelMan
					// before switching to FINALE.
					if(compressioniFatteOK>=compressioniPerVincere)
					{
						Debug.Log("***********VINTOOOOOOOOOOOOOOOOOOOOOO*************"); 
						GameObject go = GameObject.Find("RIANIMAZIONE");
						
						Destroy(go);
						Destroy(LM.objectsObjs[manineID]);
						Destroy(LM.objectsObjs[backAnimRianimazioneID]);
						Destroy(LM.objectsObjs[barraID]);
							
						LM.UnloadALL();
						LM.Initialize();
						
						myManager.changeToState("FINALE"); 
					}
				}
				else if(compressioniFatteOK>0)
				{
					// A mistimed click on the point costs one compression; the count never goes
					// below zero.
					compressioniFatteOK--;
					AggiornaBarra();
					Debug.Log(compressioniFatteOK);
				}
			}
		}
	}
	
	public void AggiornaBarra()
	{
		currentBarraValue = compressioniFatteOK*deltaFrameBarra;
			
		LM.objectsMCB[barraID].movieClip.gotoAndStop(Mathf.RoundToInt(currentBarraValue));
	}
	
	public void SetManineAnim(string _anim,bool _andStop)
	{
		// Caching the name stops the animation restarting every frame while the hands stay in one
		// zone.
		if(manineAnim != _anim)
		{
			if(_andStop)
			{
				LM.objectBehaviours[manineID].PlayAnimAndStop(_anim);
			}
			else
			{
				LM.objectBehaviours[manineID].PlayAnim(_anim);
			}
							
			manineAnim =  _anim;
		}
	}
	
	
	private void _2U()
	{

	}
	
	public void NextState()
	{
		int i = state;
		state++;
		Debug.Log("STATE CHANGE: "+i+" TO "+state);
	}
	
	public void goToState(string statename)
	{
		myManager.changeToState(statename);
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
