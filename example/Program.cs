using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part for a console: builds the scene, runs frames on typed lines of input, and prints
/// a status line and the GUI calls that the scripts drew.
/// </summary>
public static class Program
{
	static int frame;

	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Scene.Build(args.Length > 0 ? args[0] : "missile");
		string line;
		while ((line = Console.ReadLine()) != null)
			Play(line);
	}

	/// <summary>One typed line: key names held, mousex=N, mousey=N, click=LABEL (first frame), *N frames.</summary>
	public static void Play(string line)
	{
		var keys = new List<KeyCode>();
		float mouseX = 0, mouseY = 0;
		string click = null;
		int frames = 1;
		foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string lower = word.ToLowerInvariant();
			KeyCode key;
			if (lower.StartsWith("*"))
				frames = int.Parse(lower.Substring(1));
			else if (lower.StartsWith("mousex="))
				mouseX = float.Parse(lower.Substring(7), CultureInfo.InvariantCulture);
			else if (lower.StartsWith("mousey="))
				mouseY = float.Parse(lower.Substring(7), CultureInfo.InvariantCulture);
			else if (lower.StartsWith("click="))
				click = word.Substring(6);
			else if (Enum.TryParse(word, true, out key) && Enum.IsDefined(key))
				keys.Add(key);
			else
				Console.WriteLine("unknown word: " + word);
		}
		for (int i = 0; i < frames; i++)
		{
			Input.Set(keys.ToArray());
			Input.mouseAxes["Mouse X"] = mouseX;
			Input.mouseAxes["Mouse Y"] = mouseY;
			GUI.click = i == 0 ? click : null;
			Engine.Frame();
			frame++;
		}

		var player = GameObject.Find("Player Character");
		string status = "frame " + frame + " player " + player.transform.position + " speed " + player.rigidbody.velocity.magnitude.ToString("0.#", CultureInfo.InvariantCulture) + " lock " + PlayerWeaponUse.lockTarget;
		foreach (EnemyStats enemy in GameObject.Find("Enemies").GetComponentsInChildren(typeof(EnemyStats)))
			status += " | " + enemy.name + " " + enemy.transform.position + " health " + enemy.health;
		Console.WriteLine(status);
		foreach (var call in GUI.calls)
			Console.WriteLine("  " + call);
	}
}
