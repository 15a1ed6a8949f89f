/*
 * Keeps a scene's test enemies. Awake finds the Enemies object, and Start spawns a cube, cylinder
 * and sphere under it. Each frame Update publishes their transforms in the static enemyList that
 * homing missiles scan. Pressing M respawns the set once every child is gone.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldObjects : MonoBehaviour
{
	public GameObject enemies;
	public static object[] enemyList = new object[0];
	public GameObject testCube;
	public GameObject testCylinder;
	public GameObject testSphere;
	private GameObject cube;
	private GameObject cylinder;
	private GameObject sphere;
	public static Transform testSphereRef;
	public static Transform[] enemyTransforms;

	public void Start()
	{
		this.SpawnEnemies();
	}

	public void Update()
	{
		// The result includes the Enemies object's own transform as well as its children's, so
		// readers must skip it by name.
		WorldObjects.enemyList = this.enemies.GetComponentsInChildren(typeof(Transform));
		// Respawning only with no children left keeps repeated presses from stacking duplicate
		// enemies.
		if (Input.GetKeyDown("m") && this.enemies.transform.childCount == 0)
		{
			MonoBehaviour.print("Respawning Enemies");
			this.SpawnEnemies();
		}
	}

	public void SpawnEnemies()
	{
		// Children sit 1000 units either side of the parent along its local x, with the cylinder
		// at the parent's own position.
		this.cube = (GameObject) UnityEngine.Object.Instantiate(this.testCube, this.enemies.transform.position, Quaternion.identity);
		this.cube.transform.parent = this.enemies.transform;
		this.cube.transform.localPosition = new Vector3(1000f, 0f, 0f);
		this.cylinder = (GameObject) UnityEngine.Object.Instantiate(this.testCylinder, this.enemies.transform.position, Quaternion.identity);
		this.cylinder.transform.parent = this.enemies.transform;
		this.cylinder.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.sphere = (GameObject) UnityEngine.Object.Instantiate(this.testSphere, this.enemies.transform.position, Quaternion.identity);
		this.sphere.transform.parent = this.enemies.transform;
		this.sphere.transform.localPosition = new Vector3(-1000f, 0f, 0f);
	}

	public void Awake()
	{
		// enemies is set here only; Start and Update depend on it
		// holding the found object.
		this.enemies = GameObject.Find("Enemies");
	}
}
