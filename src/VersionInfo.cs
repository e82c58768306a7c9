/*
 * Shows a small bottom-right label whose text is rebuilt every frame from the selected parts:
 * frame rate, version, screen resolution and quality level.
 */
using System;
using UnityEngine;

public class VersionInfo : MonoBehaviour 
{
	public string 			version;
	public EvilGuiLabel 	label;
	
	public bool showFPS;
	public bool showVERSION;
	public bool showRESOLUTION;
	public bool showQUALITY;

	
	float currentFPS;
	float averageFPS;
	float currentAverage;

	float howmanyFPSnumbers;
	
	float fps;
	string fpsstr;
	float elapsed = 0;	
	
	
	void Start()
	{
		
		Shader.globalMaximumLOD = 600;
		
		
		label = EvilGuiLabel.create("GameInfo.Version", version, 256, 16, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
		label.setAlignment (EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
		label.setCoordsType( EvilGuiComponent.CoordsType.Relative );
		label.x = 0.01f;
		label.y = 0.01f;
		label.fontScale = 0.5f;
		label.refresh();
		label.recalcSizeAndPos();
		label.setColor (new Color(1,1,1,.8f));
		
	}
	
	
	
	
	void Update()
	{

		string debugLine = string.Empty;

		
		elapsed+= Time.deltaTime;
		fps++;
		// Frames are counted until just over one second passes. averageFPS is a running sum, so
		// samples 60 and 58 give a sum of 118 over 2 samples and an average of 59.
		if (elapsed>1)
		{
			
			currentFPS=fps;
			fps = 0;
			elapsed= 0;
			
			averageFPS +=currentFPS;
			howmanyFPSnumbers++;
			currentAverage=averageFPS/howmanyFPSnumbers;
			
			
			
			
		}
		
		// The version text follows the FPS line with no newline of its own.
		if (showFPS) debugLine = "FPS:"+currentFPS.ToString()+" ("+String.Format("{0:0.##}", currentAverage)+")\n";
		if (showVERSION)debugLine += version;
		if (showRESOLUTION) debugLine += "\nRES:"+Screen.width+"x"+Screen.height;
		if (showQUALITY) debugLine += "\nQL: "+QualitySettings.GetQualityLevel()+" LOD: "+Shader.globalMaximumLOD.ToString();
		label.setText( debugLine );
		
	}
	
	

}
