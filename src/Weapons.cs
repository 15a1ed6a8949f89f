/*
 * Holds only empty methods, so it has no run-time effect.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapons : MonoBehaviour
{
	public void Update()
	{
	}

	public void GetWeapon()
	{
	}

	public void WeaponDestruct()
	{
	}

	public void Main()
	{
	}
}
