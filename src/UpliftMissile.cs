/*
 * Runs a physics-driven missile that climbs briefly and then flies forward. FixedUpdate pushes it
 * along its own axes, and Update counts its age. Reaching lifespan, or entering any trigger except
 * the player or an object with its own name, calls Explode. Explode spawns the effect, pushes
 * nearby rigidbodies and destroys the missile.
 */
using System;
using UnityEngine;

/// <summary>
/// Missile that climbs for its first half second and then flies forward; it explodes on contact
/// or after lifespan seconds.
/// </summary>
[Serializable]
public class UpliftMissile : MonoBehaviour
{
	public GameObject explosion;
	public int speed = 15;
	public int uplift = 25;
	public float power = 1000f;
	public float radius = 200f;
	public float lifespan = 1.8f;
	public float damage;
	private Vector3 forceVector = Vector3.zero;
	/// <summary>
	/// Seconds since the first Update; FixedUpdate reads it to decide whether uplift still applies.
	/// </summary>
	private float time;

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
		MonoBehaviour.print(collision.name);
		if (collision.name == "Player Character")
		{
		}
		else
		{
			if (collision.name != this.name)
			{
				// Only objects carrying EnemyStats lose health, but any other hit still explodes
				// the missile.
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
		this.forceVector = new Vector3(0f, 0f, this.speed);
		// Forces are relative to the missile's axes, so with defaults the first half second pushes
		// (0, 25, 15) and later only (0, 0, 15).
		if (this.time < 0.5f)
		{
			this.forceVector += new Vector3(0f, this.uplift, 0f);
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
			// Colliders without a rigidbody are skipped; the rest are pushed from the missile's
			// centre, falling off over radius with no upward bias.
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
