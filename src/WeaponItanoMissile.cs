/*
 * Runs a homing missile. Each physics step it picks the enemy, from the shared enemy list, whose
 * name matches the player's lock target. It speeds up while the gap to that enemy shrinks, slows
 * while the gap grows, and adds random sideways jitter. After a brief upward kick it turns to face
 * the target. Update ages it, and reaching lifespan or a qualifying trigger hit ends it through
 * Explode.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponItanoMissile : MonoBehaviour
{
	public GameObject explosion;
	public GameObject playerCharacter;
	public float power = 1000f;
	public float radius = 100f;
	public float lifespan = 2f;
	public float damage;
	private Vector3 forceVector = Vector3.zero;
	public float speed;
	public float uplift;
	public float randomTrajectoryScale;
	private Vector3 direction = Vector3.zero;
	private float distance;
	/// <summary>
	/// Closest distance seen so far; the large start makes the first measured distance count as
	/// closing.
	/// </summary>
	private float minDistance = 20000f;
	private float time;
	/// <summary>
	/// Keeps its last value when no list entry matches, so a found target is followed even after
	/// the lock changes to None.
	/// </summary>
	private Transform selectedTarget;

	public void Start()
	{
	}

	public void Update()
	{
		this.time += Time.deltaTime;
		if (this.time > this.lifespan)
		{
			this.Explode();
		}
	}

	public void OnTriggerEnter(Collider collision)
	{
		MonoBehaviour.print("Missile hit " + collision.name);
		if (collision.name == "Player Character")
		{
		}
		else
		{
			if (collision.name != this.name)
			{
				if (collision.GetComponent<EnemyStats>())
				{
					collision.GetComponent<EnemyStats>().health -= this.damage;
				}
				this.Explode();
			}
		}
	}

	public void FixedUpdate()
	{
		object[] enemies = WorldObjects.enemyList;
		// Every entry is checked, and a later name match overwrites an earlier one.
		for (int i = 0; i < enemies.Length; i++)
		{
			Transform enemy = (Transform) enemies[i];
			if (PlayerWeaponUse.lockTarget != null && PlayerWeaponUse.lockTarget == enemy.name && PlayerWeaponUse.lockTarget != "None")
			{
				this.selectedTarget = enemy;
			}
		}
		if (this.selectedTarget != null)
		{
			this.distance = (this.selectedTarget.rigidbody.position - this.rigidbody.position).magnitude;
		}
		// Distance stays 0 with no target, so speed never changes; with a target, each closer step
		// adds 5 and each farther step takes 10 down to 0, for example 100 closing steps add 500.
		if (this.distance < this.minDistance)
		{
			this.speed += 5f;
			this.minDistance = this.distance;
		}
		else
		{
			if (this.distance > this.minDistance)
			{
				this.speed = Math.Max(0f, this.speed - 10f);
			}
		}
		this.forceVector = new Vector3(0f, 0f, this.speed);
		// The difference of two uniform values lies between -1 and 1 and is most often near zero,
		// so the sideways push stays within plus or minus randomTrajectoryScale.
		float x = (UnityEngine.Random.value - UnityEngine.Random.value) * this.randomTrajectoryScale;
		this.forceVector += new Vector3(x, 0f, 0f);
		MonoBehaviour.print(this.forceVector);
		// The upward kick lasts only about three physics steps at Unity's default 0.02 second
		// step.
		if (this.time < 0.05f)
		{
			this.forceVector += new Vector3(0f, this.uplift, 0f);
		}
		// Once aimed at the target, the missile's local forward force heads toward it.
		if (this.time > 0.05f && this.selectedTarget != null)
		{
			this.transform.LookAt(this.selectedTarget.transform.position);
		}
		this.rigidbody.AddRelativeForce(this.forceVector);
	}

	public void Explode()
	{
		GameObject temp_ex = (GameObject) UnityEngine.Object.Instantiate(this.explosion, this.transform.position, this.transform.rotation);
		temp_ex.particleEmitter.enabled = true;
		Collider[] colliders = Physics.OverlapSphere(this.transform.position, this.radius);
		int i = 0;
		while (i < colliders.Length)
		{
			Collider collider = colliders[i];
			if (!collider)
			{
				i++;
				continue;
			}
			if (collider.rigidbody)
			{
				collider.rigidbody.AddExplosionForce(this.power, this.rigidbody.position, this.radius, 0f);
				i++;
				continue;
			}
			i++;
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public void Main()
	{
	}
}
