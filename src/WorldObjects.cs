using System;
using UnityEngine;

/// <summary>
/// Spawns three test enemies under the Enemies object and keeps a static list of their transforms
/// for missiles to search.
/// </summary>
[Serializable]
public class WorldObjects : MonoBehaviour
{
	public object enemies;
	public static object[] enemyList = new object[0];
	public GameObject testCube;
	public GameObject testCylinder;
	public GameObject testSphere;
	private object cube;
	private object cylinder;
	private object sphere;
	public static Transform testSphereRef;
	public static Transform[] enemyTransforms;

	public void Start()
	{
		this.SpawnEnemies();
	}

	public void Update()
	{
		// Rebuilt every frame so destroyed enemies drop out; the list also holds the Enemies
		// transform itself, since GetComponentsInChildren includes the root.
		WorldObjects.enemyList = ((GameObject) this.enemies).GetComponentsInChildren(typeof(Transform));
		// Respawn only when the key is pressed and every spawned child is gone, so enemies never
		// stack.
		if (Input.GetKeyDown("m") && ((GameObject) this.enemies).transform.childCount == 0)
		{
			MonoBehaviour.print("Respawning Enemies");
			this.SpawnEnemies();
		}
	}

	public void SpawnEnemies()
	{
		this.cube = UnityEngine.Object.Instantiate(this.testCube, ((GameObject) this.enemies).transform.position, Quaternion.identity);
		((GameObject) this.cube).transform.parent = ((GameObject) this.enemies).transform;
		// Local offsets put the three enemies 1000 units apart along x, left, centre and right of
		// the Enemies object.
		Vector3 vector = new Vector3(1000f, 0f, 0f);
		((GameObject) this.cube).transform.localPosition = vector;
		this.cylinder = UnityEngine.Object.Instantiate(this.testCylinder, ((GameObject) this.enemies).transform.position, Quaternion.identity);
		((GameObject) this.cylinder).transform.parent = ((GameObject) this.enemies).transform;
		Vector3 vector2 = new Vector3(0f, 0f, 0f);
		((GameObject) this.cylinder).transform.localPosition = vector2;
		this.sphere = UnityEngine.Object.Instantiate(this.testSphere, ((GameObject) this.enemies).transform.position, Quaternion.identity);
		((GameObject) this.sphere).transform.parent = ((GameObject) this.enemies).transform;
		Vector3 vector3 = new Vector3(-1000f, 0f, 0f);
		((GameObject) this.sphere).transform.localPosition = vector3;
	}

	public void Awake()
	{
		// enemies is set here only; Start and Update cast it to GameObject and depend on it
		// holding the found object.
		this.enemies = GameObject.Find("Enemies");
	}
}
