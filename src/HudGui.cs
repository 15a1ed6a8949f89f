/*
 * Draws the player's HUD each GUI pass and runs a pause menu toggled by Escape. Pausing sets
 * Time.timeScale to 0 and frees the cursor, and unpausing restores both. The crosshair choice
 * reads the static lock and highlight flags from PlayerWeaponUse, and the speed label reads the
 * vehicle rigidbody.
 */
using UnityEngine;

[System.Serializable]
public class HudGui : MonoBehaviour
{
	public Rigidbody vehicleBody;
	public Texture crosshairs;
	public Texture crosshairsHighlight;
	public Texture crosshairsLock;
	/// <summary>
	/// Static, so every HudGui instance shares one paused state.
	/// </summary>
	static bool gamePaused = false;
	float currentFieldOfView = 160;
	bool gameHasNotStarted = true;
	string pureeiaStaahto = string.Empty;
	bool zoomFinished = false;
	/// <summary>
	/// Kept across pauses, so the menu reopens on whichever page was last shown.
	/// </summary>
	string pauseMode = "main";
	string controlsText = "\nControls:\nQ/E - roll\nmouse up/down - pitch\nmouse right/left - yaw\n\nA/D - move left/right\nW/S - forward/back\nR/F - up/down\n\nZ - stop\n- / + (= key) - mouse sensitivity\n\nEsc for mouse control and pause menu.";
	string qualityLevel = "Best";
	
	void Start(){
		
		Screen.lockCursor = true;
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape))
			pauseToggle();
	}

	void pauseToggle(){
		if(!gamePaused){
			gamePaused = true;
			Time.timeScale = 0;
			Screen.lockCursor = false;
		}
		else if(gamePaused == true){
			gamePaused = false;
			Time.timeScale = 1;
			Screen.lockCursor = true;
		}
	}

	void OnGUI () {
		Texture chTexture = null;
		// A lock takes priority over a highlight, which takes priority over the plain crosshair.
		if(PlayerWeaponUse.locked == true)
			chTexture = crosshairsLock;
		else if(PlayerWeaponUse.highlight == true)
			chTexture = crosshairsHighlight;
		else chTexture = crosshairs;
		
		// The 128-pixel texture is offset by half its size, 64, to centre it on screen.
		if(!gamePaused)
			GUI.DrawTexture (new Rect (Screen.width / 2 - 64, Screen.height / 2 - 64, 128, 128), chTexture);
		
		// OnGUI keeps running while timeScale is 0, so the menu still responds during a pause.
		if(gamePaused == true)
			displayPauseMenu();
		
		if(!gamePaused)
			GUI.DrawTexture (new Rect (Screen.width / 2 - 64, Screen.height / 2 - 64, 128, 128), chTexture);
		
		if(gamePaused == true)
			displayPauseMenu();
		
		GUI.Label(new Rect(5, 5, 150, 30), "Press ESC key for menu.");
		updateHud("speed", Mathf.Round(vehicleBody.velocity.magnitude));
		if(Input.GetButton("Stop"))
			updateHud("brake", "BRAKE");
	}

	void updateHud(object hudElement, object textContent){
		// The static object Equals compares these strings by value.
		if(Equals(hudElement, "speed"))
			GUI.Label(new Rect(25, 25, 100, 30), "Speed: " + textContent);
		if(Equals(hudElement, "brake")){
			if(textContent is Texture)
				GUI.Label(new Rect(25, 50, 100, 30), (Texture)textContent);
			else
				GUI.Label(new Rect(25, 50, 100, 30), textContent as string);
		}
		// On a 1280-wide screen leftSideWidth is 570, so Health stops 70 pixels short of the
		// centre, while Status starts at 640 and Weapon at 960, each 320 wide.
		var leftSideWidth = Screen.width/2-70;
		GUI.Box(new Rect(0, 0, leftSideWidth, 40), "Health");
		GUI.Box(new Rect(Screen.width/2, 0, Screen.width/2-Screen.width/4, 80), "Status");
		GUI.Box(new Rect(Screen.width/2+Screen.width/4, 0, Screen.width/4, 80), "Weapon");
		GUI.Box(new Rect(0, Screen.height-40, Screen.width/2-70, 40), "Energy");
		GUI.Box(new Rect(Screen.width/2+70, Screen.height-40, Screen.width/2, 40), "Ammo");
	}

	void displayPauseMenu(){
		if(pauseMode == "main"){
			GUI.BeginGroup (new Rect (Screen.width/2-50, Screen.height/2-70, 120, 160));
			
			GUI.Box (new Rect (10,10,100,140), "Pause Menu");
			
			if (GUI.Button (new Rect (20,40,80,20), "Controls")) {
				pauseMode = "controls";
			}
			
			if (GUI.Button (new Rect (20,70,80,20), "Quality")) {
				// Each click moves one step round Fantastic, Good, Fastest and back. At any other
				// level nothing changes, and the label starts at "Best" whatever the real level
				// is.
				if(QualitySettings.currentLevel == QualityLevel.Fantastic){
					QualitySettings.currentLevel = QualityLevel.Good;
					qualityLevel = "Good";
				}else if(QualitySettings.currentLevel == QualityLevel.Good){
					QualitySettings.currentLevel = QualityLevel.Fastest;
					qualityLevel = "Fast";
				}else if(QualitySettings.currentLevel == QualityLevel.Fastest){
					QualitySettings.currentLevel = QualityLevel.Fantastic;
					qualityLevel = "Best";
				}
			}
			GUI.Label(new Rect(40,95,40,20), qualityLevel);
			
			if (GUI.Button (new Rect (20,120,80,20), "Exit")) {
				pauseToggle();
			}
			
			GUI.EndGroup ();
		}else if(pauseMode == "controls"){
			GUI.BeginGroup (new Rect ((Screen.width-300)/2, (Screen.height-300)/2, 300, 300));
			
			GUI.Box (new Rect (0,0,300,300), "Default Controls");
			// The returned text is discarded, so any edit is lost on the next GUI pass.
			GUI.TextArea (new Rect (10, 10, 280, 240), controlsText, controlsText.Length);
			if (GUI.Button (new Rect (110,270,80,20), "Return")) {
				pauseMode = "main";
			}
			
			GUI.EndGroup ();
		}
	}
}
