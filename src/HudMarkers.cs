/*
 * Overlays enemy markers and an artificial horizon. For each enemy Transform in
 * WorldObjects.enemyList it draws a clamped marker, its depth as a label and a health bar sized by
 * ComputeHealth. It then rotates the GUI by the player's roll and draws the horizon.
 */
using UnityEngine;

[System.Serializable]
public class HudMarkers : MonoBehaviour
{
	public Camera mainCam;
	private Transform cameraContainer;
	public Transform playerCharacter;
		
	public Texture targetMarker;
	public Texture artificialHorizon;
	public int horizonSize = 256;
	private int horiHalf = 128;//Half of the above
	public Texture healthFiller;
	private int healthTexMin = 0;
	private int healthTexMax = 0;
	static float health = 50.0f;
	private Vector3 enemyPos;
	private int enemyAmount = 0;
	float frameTime = 0.0f;
	
	void Update(){
		frameTime = Time.deltaTime;
	}
	
	void OnGUI () {
		enemyAmount = WorldObjects.enemyList.Length - 1;
		// The loop starts at 1, so entry 0 of the list never gets a marker.
		for(int i = 1; i <= enemyAmount; ++i){
			if((Transform)WorldObjects.enemyList[i] == null){
				continue;//Circumvent errors on object destruction.
			}
			else
				enemyPos = camera.WorldToScreenPoint(((Transform)WorldObjects.enemyList[i]).transform.position);
			// z is depth in front of the camera, so enemies behind it or beyond 10000 are skipped.
			// Screen y counts from the bottom and GUI y from the top, hence Screen.height minus y.
			if(enemyPos.z > 0 && enemyPos.z < 10000){
				GUI.DrawTexture (new Rect (Mathf.Clamp(enemyPos.x - 22, 8, Screen.width - 72), Mathf.Clamp(Screen.height - enemyPos.y - 20, 8, Screen.height - 40), 103, 46), targetMarker);
				GUI.Label(new Rect(Mathf.Clamp(enemyPos.x + 14, 36, Screen.width - 44), Mathf.Clamp(Screen.height - enemyPos.y - 6, 16, Screen.height - 32), 100, 30), Mathf.Round(Mathf.Abs(enemyPos.z)) + "");			
				ComputeHealth(((Transform)WorldObjects.enemyList[i]).GetComponent<EnemyStats>().health, ((Transform)WorldObjects.enemyList[i]).GetComponent<EnemyStats>().maxHealth);
				GUI.DrawTexture (new Rect (Mathf.Clamp((enemyPos.x+25)+healthTexMin, 4, Screen.width - 72), Mathf.Clamp(Screen.height - enemyPos.y + 20, 4, Screen.height - 40), healthTexMax, 6), healthFiller);
			}		
		}
				
		
		
		// The rotation stays on GUI.matrix for the rest of this pass, so only the horizon, drawn
		// last, is turned.
		GUIUtility.RotateAroundPivot(playerCharacter.eulerAngles.z, new Vector2 (Screen.width / 2, Screen.height / 2)); 
		GUI.DrawTexture (new Rect (Screen.width / 2 - horiHalf, Screen.height / 2 - horiHalf, horizonSize, horizonSize), artificialHorizon);
	}
	
	public void ComputeHealth(float value, float max){
		if(value < 0)
			value = 0; //Correction incase of error
		// For value 25 and max 100, procent is 0.75, healthTexMax rounds 41.25 to 41 and
		// healthTexMin is 14. A max of zero gives NaN or infinity, which Convert.ToInt32 rejects
		// with an exception.
		float procent = (max-value)/max; //What percentage of the bar has been lost
		int texLength = 55; //(Max-min) 55
		healthTexMax = System.Convert.ToInt32(texLength*procent);//How many pixels of the bar should be hidden
		healthTexMin = texLength - healthTexMax;//What part of the texture should be used
	}
	
	void Awake(){
		cameraContainer = mainCam.gameObject.transform;
	}
}
