/*
 * Flies the player vehicle from keyboard and mouse. Update adjusts sensitivity, picks the speed
 * used by later physics steps, pins the camera to its default local pose and tracks a double-tap
 * dash state. FixedUpdate sets drag from the Stop button and current speed, then applies torque
 * from mouse and roll input and force from the movement axes, both in the vehicle's local frame.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMovement : MonoBehaviour
{
	public Rigidbody playerVehicle;
	public Rigidbody mainCamera;
	public Transform mainCamTransform;
	public float topSpeed;
	public float superSpeed;
	public float playerDrag;
	float speed = 0.0f;
	public float sensitivityX;
	public float sensitivityY;
	public float senseFactor;
	public float sensitivityRoll;
	public float stopSpeed;
	public float dashSpeed;
	private float pitch = 0.0f;
	private float yaw = 0.0f;
	private int roll = 0;
	Vector3 moveDirection = Vector3.zero;
	Vector3 turnRads = Vector3.zero;
	Vector3 turnScale = Vector3.zero;
	bool screenlock = true;
	float keyTime = 0.0f;
	int dashLevel = 0;
	KeyCode[] dashKeys = {KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.R, KeyCode.F}; //Forward, back, left, right, up, down
	Vector3[] dashVectors;
	public Vector3 defaultCameraPosition = new Vector3(0, 100, -700);
	public Quaternion defaultRotationOffset = Quaternion.Euler(0, 0, 0);
	public int swayFactor = 100; //How much the camera sways during evasive maneuvers
	Vector3 vectorScale = new Vector3(1, 1, 1);
	
	public PlayerMovement(){
		// Built in the constructor, so the vectors use whatever dashSpeed holds at construction.
		dashVectors = new Vector3[]{new Vector3(0, 0, dashSpeed), new Vector3(0, 0, dashSpeed*-1), new Vector3(dashSpeed, 0, 0), new Vector3(dashSpeed*-1, 0, 0), new Vector3(0, dashSpeed, 0), new Vector3(0, dashSpeed*-1, 0)}; //Forward, back, left, right, up, down
	}
	
	void Update() {
		// The = key is used for plus.
		if(Input.GetKeyDown(KeyCode.Equals)){
			sensitivityX += senseFactor;
			sensitivityY += senseFactor;
			sensitivityRoll += senseFactor;
			print("Sensitivity: " + sensitivityX + ", " + sensitivityY);
		}
		if(Input.GetKeyDown(KeyCode.Minus)){
			print("minus");
			// Nothing bounds sensitivity from below, so enough presses make it negative and
			// reverse the turn direction.
			sensitivityX -= senseFactor;
			sensitivityY -= senseFactor;
			sensitivityRoll -= senseFactor;
			print("Sensitivity: " + sensitivityX + ", " + sensitivityY);
		}
		
		if(Input.GetKey(KeyCode.LeftShift))
			speed = superSpeed;
		else
			speed = topSpeed;
		// Both are reset every frame, overriding any local offset set elsewhere.
		mainCamTransform.localPosition = defaultCameraPosition;
		mainCamTransform.localRotation = Quaternion.identity;
		keyTime += Time.deltaTime;
		for(int i = 0; i < dashKeys.Length; ++i){
						if(Input.GetButtonDown("Vertical"))
							print("bla");
						// Pressing any of the six keys at level 0 sets dashLevel to 1 and restarts
						// keyTime. Another press within 0.5 s sets it back to 0, while a press
						// after 0.5 s restarts at 1.
						if (Input.GetKeyDown (dashKeys [i]) && (dashLevel == 0 || keyTime >= .5f)) {
								keyTime = 0.0f;
								dashLevel = 1;
						}
						else if (keyTime < .5f && dashLevel == 1) {
								if (Input.GetKeyDown (dashKeys [i])) {
										keyTime = 0.0f;
										dashLevel = 0;
								}
						}
						
				}
		print(dashLevel);
	}
	
	void FixedUpdate(){
		// Above speed 50 Stop brakes with drag 5, below it drag becomes playerDrag, and without
		// Stop drag returns to 1.
		if(Input.GetButton("Stop") && playerVehicle.velocity.magnitude > 50){
			playerVehicle.drag = 5;
			playerVehicle.angularDrag = 5;
		}
		else if(Input.GetButton("Stop")){
			playerVehicle.drag = playerDrag;
			playerVehicle.angularDrag = 10;
		}else{
			playerVehicle.drag = 1;
			playerVehicle.angularDrag = 3;
		}
		moveDirection = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Jump"), Input.GetAxis("Vertical"));
		pitch = Input.GetAxis("Mouse Y");
		yaw = Input.GetAxis("Mouse X");
		// The cast truncates the axis, so only a full ±1 reading rolls, and a smoothed 0.6 becomes
		// 0.
		roll = (int)Input.GetAxis("Roll");
		turnRads = new Vector3(pitch, yaw, roll);
		// Sensitivity Y pairs with pitch on the x axis and sensitivity X with yaw on the y axis.
		turnScale = new Vector3(sensitivityY, sensitivityX, sensitivityRoll);
		playerVehicle.AddRelativeTorque(Vector3.Scale(turnRads, turnScale));
		moveDirection *= speed;
		playerVehicle.AddRelativeForce(moveDirection);
	}
}
