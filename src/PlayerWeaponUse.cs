/*
 * Aims both weapons along a ray through the screen centre. Each frame it sets the static
 * highlight, locked and lockTarget fields that HudGui and EnemyStats read, and picks the tracer
 * point. It then fires the Tab weapon or the Fire1 missile when the shared reload timer allows.
 */
using UnityEngine;

[System.Serializable]
public class PlayerWeaponUse : MonoBehaviour
{
	public ParticleEmitter weaponOne;
	public float reloadRateOne = 0.1f;
	public float reloadRateTwo = 0.2f;
	
	public static bool highlight = false;
	
	//Weapon target locking
	public static bool locked = false;
	public static string lockTarget = "None";
	
	public ParticleEmitter puffOne;
	
	public Transform playerCam;
	
	public GameObject missileOne;
	
	public float weaponOneDamage = 0.0f;
	public float weaponTwoDamage = 0.0f;
	
	Vector3 targetPoint = Vector3.zero;
	float reloadRate;
	
	void Update () {
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2, 0));
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 7500)) {
			
			if(hit.collider.name != "Terrain"){
				highlight = true;
				
				//Target lock
				if(Input.GetKeyDown(KeyCode.Mouse1)){
					if(!locked){
						locked = true;
						// The lock stores the collider's name, so EnemyStats clears it only for an
						// enemy of the same name.
						lockTarget = hit.collider.name;
						print(hit.collider.name);
					}
					else if(locked == true){
						locked = false;
						lockTarget = "None";
					}
				}
			}
			else{
				highlight = false;
				if(Input.GetKeyDown(KeyCode.Mouse1)){
					locked = false;
					lockTarget = "None";
				}
			}
			targetPoint = hit.point;
		}
		else{
			highlight = false;
			// With no hit, the tracer puff spawns at the ray's end.
			targetPoint = ray.origin + ray.direction * 7500;
		}
		
		// One timer serves both weapons, so firing either restarts the wait for both. With the
		// defaults, a missile must wait 0.2 s after a Tab shot.
		reloadRate += Time.deltaTime;
		if(Input.GetKeyDown(KeyCode.Tab)){
			Screen.lockCursor = true;
			if(reloadRate > reloadRateOne){
				weaponOne.Emit();
				reloadRate = 0;
				ParticleEmitter temp_tracerpuff = (ParticleEmitter)Instantiate(puffOne, targetPoint, Quaternion.identity);
				temp_tracerpuff.emit = true;
				// The Tab weapon applies weaponOneDamage.
				if(hit.collider != null && hit.collider.GetComponent<EnemyStats>())
					hit.collider.GetComponent<EnemyStats>().health -= weaponOneDamage;
			}
		}
		// Fire1 is read as an axis, so holding it fires each time the timer passes reloadRateTwo,
		// while Tab needs a fresh press per shot.
		if(Input.GetAxis("Fire1") != 0){
			Screen.lockCursor = true;
			if(reloadRate > reloadRateTwo){
				GameObject temp_missile = (GameObject)Instantiate(missileOne, transform.position + new Vector3(0, 0, 3), transform.rotation);
				Physics.IgnoreCollision(temp_missile.collider, collider);
				temp_missile.rigidbody.velocity = rigidbody.velocity;
				reloadRate = 0;
			}
		}
	}
}
