/*
 * Runs an unguided missile that pushes forward with a fixed force each physics step and counts its
 * age in Update. Reaching lifespan, or touching a trigger other than the player or a same-named
 * object, calls Explode. Explode spawns the effect, pushes nearby rigidbodies and destroys the
 * missile.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponMissile : MonoBehaviour
{
	public GameObject explosion;
	public GameObject playerCharacter;
	public int fwd = 1000;
	public float power = 1000f;
	public float radius = 100f;
	public float lifespan = 2f;
	public float damage;
	private float time;

	public void Start()
	{
		// Replaces any inspector value; GameObject.Find yields null when no object has that name.
		this.playerCharacter = GameObject.Find("Player Character");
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
		MonoBehaviour.print(collision.name);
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
		// The same local forward force is applied every step, whatever the missile's age.
		this.rigidbody.AddRelativeForce(new Vector3(0f, 0f, this.fwd));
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
