/*
 * Defines a component whose Update method has an empty body.
 */
using UnityEngine;

[System.Serializable]
public class UtilityFunctions : MonoBehaviour
{
	void Update () {
	
	}
}
