/*
 * Drives an enemy rigidbody in two modes chosen each physics step by its distance from the
 * container transform. While wandering it gets random pushes; while returning it steers toward the
 * container and thrusts forward.
 */
using UnityEngine;

[System.Serializable]
public class EnemyMovement : MonoBehaviour
{
	public Transform container;
	float wanderTime = 0.0f;
	public float wanderRate = 0.0f;
	float distanceWandered = 0.0f;
	string mode = "wander";
	
	void FixedUpdate()
	{
		distanceWandered = Vector3.Distance(rigidbody.position, container.position);
		// The thresholds differ, so at 2000 units a returning enemy keeps returning and a
		// wandering one keeps wandering.
		if(distanceWandered >= 3000 && mode == "wander"){
			mode = "return";
			print("go back!");
		}
		else if(distanceWandered < 500 && mode == "return"){
			mode = "wander";
			print("resuming patrol.");
		}
		
		if(mode == "return"){
			Vector3 tempTurn = Vector3.RotateTowards(rigidbody.velocity, container.position - rigidbody.position, 30, 30);
			print(tempTurn);
			rigidbody.AddRelativeTorque(tempTurn);
			rigidbody.AddRelativeForce(Vector3.forward * 200);
		}
		else if(mode == "wander"){
			// One push every wanderRate seconds.
			wanderTime += Time.deltaTime;
			if(wanderTime > wanderRate){
				rigidbody.AddRelativeForce(Random.insideUnitSphere * 1000);
				wanderTime = 0;
			}
		}
	}
}
