/*
 * At startup, sets the orthographic size of every camera in cameraList to 1.1 on iPhone 3GS, 4 and
 * 4S and on first- to fourth-generation iPads, and leaves other devices unchanged. IsIphoneMode
 * returns true for the same set of generations, so the two device lists must be kept in sync.
 */
using UnityEngine;

public class CamaraIphoneMode : MonoBehaviour {
	
	public Camera[] cameraList;
	
	/// <summary>
	/// 네모난 핸드폰일 경우의 카메라 사이즈
	/// </summary>
	private float iphoneMode_cameraSize	= 1.1f;	
	
	
	// Use this for initialization
	void Start () {
		

		// The empty branches, including the final else, leave the cameras at their scene-set
		// sizes.
		if(iPhoneSettings.generation == iPhoneGeneration.iPhone){
				
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPhone3G){
		
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPhone3GS){
			setCameraSize();
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPhone4S){
			setCameraSize();	
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPhone4){
			setCameraSize();	
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen){
			
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen){
			
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen){
			
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen){
			
		}else if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen			
			|| iPhoneSettings.generation == iPhoneGeneration.iPad2Gen
			|| iPhoneSettings.generation == iPhoneGeneration.iPad3Gen
			|| iPhoneSettings.generation == iPhoneGeneration.iPad4Gen){
			setCameraSize();
		}else{
			
		}
		
		
	}
	
	/// <summary>
	/// 카메라 사이즈 조절
	/// </summary>
	private void setCameraSize () {
		
		foreach( Camera c in cameraList){
			// Overwrites each listed camera's orthographic size. This only affects how a camera
			// renders if it is orthographic.
			c.orthographicSize	= iphoneMode_cameraSize;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static bool IsIphoneMode () {
		
		bool returnBool = false;
		
		// This list must match the generations that call setCameraSize in Start. Otherwise this
		// method would disagree with the camera size actually in use.
		if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen			
			|| iPhoneSettings.generation == iPhoneGeneration.iPad2Gen
			|| iPhoneSettings.generation == iPhoneGeneration.iPad3Gen
			|| iPhoneSettings.generation == iPhoneGeneration.iPad4Gen

			//아이폰 3GS, 4S, 4
			|| iPhoneSettings.generation == iPhoneGeneration.iPhone3GS
			|| iPhoneSettings.generation == iPhoneGeneration.iPhone4S	
			|| iPhoneSettings.generation == iPhoneGeneration.iPhone4){
			returnBool = true;
		}	
			

		return returnBool;
	}
}
