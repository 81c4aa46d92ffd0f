/*
 * Sets the camera to clear with the skybox straight away, then, two seconds later and outside dev
 * mode, sets the fog density by the name of the loaded level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraAndFogColour : MonoBehaviour {
	public Color color6 = Color.white;
	public Color color5 = Color.black;
	public Color color4 = Color.green;
	public Color color3 = Color.blue;
	public Color color2 = Color.blue;
	public Color color1 = Color.black;
	Color color7 = Color.black;
	
public virtual IEnumerator Start (){
		Main();
		// The fog change lands two seconds after Start, while the skybox clear flag set by Main
		// applies from the first frame.
		yield return new WaitForSeconds(2);
		
		// Dev mode keeps the scene's own fog settings, and level names not listed below keep them
		// too.
		if(!staticV.isDev)
		{
			if(Application.loadedLevelName == "Bone Yard") RenderSettings.fogDensity = 0.03f;
			else if(Application.loadedLevelName == "Boss Arena") RenderSettings.fogDensity = 0.025f;
			else if(Application.loadedLevelName == "Year 2032") RenderSettings.fogDensity = 0.025f;
			else if(Application.loadedLevelName == "T-Rex City") RenderSettings.fogDensity = 0.03f;
			else if(Application.loadedLevelName == "Aftiki Beach") RenderSettings.fogDensity = 0.02f;
			else if(Application.loadedLevelName == "Hunters Den") RenderSettings.fogDensity = 0.025f;
			else if(Application.loadedLevelName == "Spino Storm") RenderSettings.fogDensity = 0.045f;
			else if(Application.loadedLevelName == "Chill out Spa"){
				// This level turns fog off entirely, and the density is zeroed as well.
				RenderSettings.fog = false;
				RenderSettings.fogDensity = 0.0f;
			}
			else if(Application.loadedLevelName == "Snow where to Hide") RenderSettings.fogDensity = 0.045f;
			else if(Application.loadedLevelName == "Lava Pit") RenderSettings.fogDensity = 0.025f;
			else if(Application.loadedLevelName == "Spaced Out") RenderSettings.fogDensity = 0.04f;
			else if(Application.loadedLevelName == "Sandy Castle") RenderSettings.fogDensity = 0.025f;
		}
	}
	
public virtual void  Main (){
		GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
	}
}
