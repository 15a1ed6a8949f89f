/*
 * Marks the enemy dead once health reaches zero or below, then spawns an explosion, destroys the
 * object and drops any player lock naming it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyStats : MonoBehaviour
{
	public float health = 0.0f;
	public float maxHealth = 0.0f;
	public bool alive = true;
	public bool defaultExplosion = true;
	public GameObject explosion;

	void Update(){
		if(health <= 0)
			alive = false;
		if(!alive && defaultExplosion == true){
			var temp_ex = (GameObject)Instantiate(explosion, transform.position, transform.rotation);
			temp_ex.particleEmitter.enabled = true;
			// Destroy takes effect after the frame, so the lock check below still runs.
			Destroy(gameObject);
			// A lock on this enemy is cleared here.
			if(PlayerWeaponUse.locked && PlayerWeaponUse.lockTarget == name){
				PlayerWeaponUse.lockTarget = "None";
				PlayerWeaponUse.locked = false;
			}
		}
	}
}
