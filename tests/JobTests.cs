/*
 * Plays the scripts' jobs through Scene.Build and Program.Play, then checks the scene,
 * PlayerWeaponUse's static fields, the console and the recorded GUI lines. Start rebuilds the
 * scene, which through Engine.Reset also reseeds Random, so each test sees the same numbers. It
 * then clears the static lock, plays 15 frames so the scripts have started and the three enemies
 * stand, and leaves any pause an earlier test left on. GUI.calls holds only the last frame's OnGUI
 * pass, so Drawn counts calls of that one pass.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests play one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played on typed lines through the scene that example/ builds.</summary>
public class JobTests
{
	static void Start(string missile = "missile")
	{
		Scene.Build(missile);
		// These lock fields are static and Scene.Build does not touch them, so each test resets
		// them by hand.
		PlayerWeaponUse.locked = false;
		PlayerWeaponUse.lockTarget = "None";
		Program.Play("*15");
		// HudGui's pause is static, so it outlives a scene: a test that failed while paused leaves it on.
		if (Drawn("Pause Menu") > 0)
			Program.Play("escape");
	}

	static string Printed(string line)
	{
		// The old writer is put back in finally, so a Play that throws still leaves the console
		// working for later tests.
		var console = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		try { Program.Play(line); }
		finally { Console.SetOut(console); }
		return text.ToString();
	}

	static GameObject Player { get { return GameObject.Find("Player Character"); } }
	/// <summary>
	/// A live enemy is a clone named with "(Clone)"; this takes the first in the scene with that
	/// name.
	/// </summary>
	static EnemyStats Enemy(string name) { return GameObject.Find(name + "(Clone)").GetComponent<EnemyStats>(); }
	static EnemyStats[] Enemies() { return GameObject.Find("Enemies").GetComponentsInChildren(typeof(EnemyStats)).Cast<EnemyStats>().ToArray(); }
	/// <summary>
	/// A sphere of radius 1e6 round the origin lists every collider in the scene; prefabs are not
	/// in it, so only launched missiles match.
	/// </summary>
	static Collider[] Missiles() { return Physics.OverlapSphere(Vector3.zero, 1e6f).Where(c => c.name == "Missile(Clone)").ToArray(); }
	/// <summary>
	/// The recorded line ends with a space and the text, so matching " " + text avoids hits on
	/// longer words that end the same.
	/// </summary>
	static int Drawn(string text) { return GUI.calls.Count(c => c.EndsWith(" " + text)); }

	[Fact]
	public void WaveSpawnsThreeEnemies1000ApartAndMRespawnsThemOnceAllAreGone()
	{
		Start();
		Assert.Equal(new[] { 1000f, 0, -1000 }, Enemies().Select(e => e.transform.localPosition.x));
		foreach (var e in Enemies())
			e.health = 0;
		// One empty frame lets the scripts act on the zero health before the check.
		Program.Play("");
		Assert.Empty(Enemies());
		Program.Play("m");
		Assert.Equal(3, Enemies().Length);
	}

	[Fact]
	public void MWhileAnEnemyIsLeftSpawnsNothing()
	{
		Start();
		// Two of the three are killed, so one is left when m is pressed.
		Enemy("Cube").health = Enemy("Sphere").health = 0;
		Program.Play("");
		Program.Play("m");
		Assert.Single(Enemies());
	}

	[Fact]
	public void EnemyIsPushedOnceEveryWanderRateSeconds()
	{
		Start();
		var body = Enemy("Cylinder").rigidbody;
		int pushes = 0;
		for (int frame = 0; frame < 250; frame++)
		{
			// With no push, one physics step scales speed by 1 - drag * 0.02, so any other change
			// counts as a push; 250 frames cover 5 seconds.
			float slowed = body.velocity.magnitude * (1 - body.drag * 0.02f);
			Program.Play("");
			if (Math.Abs(body.velocity.magnitude - slowed) > 1e-4f)
				pushes++;
		}
		Assert.Equal(2, pushes);
	}

	[Fact]
	public void EnemyPast3000TurnsBackAndResumesPatrolUnder500()
	{
		Start();
		var body = Enemy("Cylinder").rigidbody;
		var home = GameObject.Find("Enemies").transform.position;
		// 3500 along x from the container is past the 3000 limit.
		body.position = home + new Vector3(3500, 0, 0);
		string printed = Printed("");
		Assert.Contains("go back!", printed);
		// The turn it prints aims from the enemy back at the container, along -x.
		Assert.Matches(@"\(-\d+\.\d, 0\.0, 0\.0\)", printed);
		// 1000 away is still over 500, so patrol must not resume yet.
		body.position = home + new Vector3(1000, 0, 0);
		Assert.DoesNotContain("resuming patrol.", Printed(""));
		body.position = home;
		Assert.Contains("resuming patrol.", Printed(""));
	}

	[Fact]
	public void KilledEnemyExplodesIsRemovedAndClearsTheLock()
	{
		Start();
		Program.Play("mouse1");
		Assert.True(PlayerWeaponUse.locked);
		// weaponOneDamage is 25, so four hits take the cylinder from 100 to 0.
		for (int shot = 0; shot < 4; shot++)
		{
			Program.Play("*5");
			Program.Play("tab");
		}
		Assert.Null(GameObject.Find("Cylinder(Clone)"));
		// After the kill, markers remain for the two other enemies.
		Assert.Equal(2, Drawn("targetMarker"));
		Assert.True(GameObject.Find("Explosion(Clone)").particleEmitter.enabled);
		Assert.False(PlayerWeaponUse.locked);
		Assert.Equal("None", PlayerWeaponUse.lockTarget);
	}

	[Fact]
	public void KeysThrustAlongTheirAxesAndShiftBoosts()
	{
		Start();
		// d, r and w are the positive keys of Horizontal, Jump and Vertical.
		Program.Play("d r w *10");
		var v = Player.rigidbody.velocity;
		Assert.True(v.x > 0 && v.y > 0 && v.z > 0);
		// 40 frames on the negative keys are needed to undo the velocity built before.
		Program.Play("a f s *40");
		v = Player.rigidbody.velocity;
		Assert.True(v.x < 0 && v.y < 0 && v.z < 0);
		// Each run starts again from rest, so the two speeds compare like for like.
		Start();
		Program.Play("w *10");
		float normal = Player.rigidbody.velocity.magnitude;
		Start();
		Program.Play("leftshift w *10");
		Assert.True(Player.rigidbody.velocity.magnitude > 2 * normal);
	}

	[Fact]
	public void ZBrakesHardAbove50ThenWithPlayerDrag()
	{
		Start();
		var body = Player.rigidbody;
		Program.Play("w *50");
		// One frame of z above 50 sets the hard brake drag of 5.
		Program.Play("z");
		Assert.Equal(5, body.drag);
		Program.Play("z *50");
		Assert.True(body.velocity.magnitude < 50);
		Assert.Equal(Player.GetComponent<PlayerMovement>().playerDrag, body.drag);
	}

	[Fact]
	public void MouseAndRollKeysTurnTheCraft()
	{
		Start();
		// e is Roll's positive key; the mouse values feed pitch and yaw.
		Program.Play("mousex=1 mousey=1 e *5");
		var angles = Player.transform.eulerAngles;
		Assert.InRange(angles.x, 1, 90);
		Assert.InRange(angles.y, 1, 90);
		Assert.InRange(angles.z, 1, 90);
	}

	[Fact]
	public void EqualsAndMinusRaiseAndLowerEverySensitivity()
	{
		Start();
		var move = Player.GetComponent<PlayerMovement>();
		float x = move.sensitivityX, y = move.sensitivityY, roll = move.sensitivityRoll;
		Program.Play("equals");
		// equals adds senseFactor, 5 here, so roll goes from 20 to 25.
		Assert.Equal(roll + move.senseFactor, move.sensitivityRoll);
		Program.Play("minus");
		Assert.Equal(new[] { x, y, roll }, new[] { move.sensitivityX, move.sensitivityY, move.sensitivityRoll });
	}

	[Fact]
	public void CentreRayHighlightsAndRightClickLocksThenUnlocks()
	{
		Start();
		Assert.Equal(2, Drawn("crosshairsHighlight"));
		Program.Play("mouse1");
		Assert.Equal("Cylinder(Clone)", PlayerWeaponUse.lockTarget);
		Assert.Equal(2, Drawn("crosshairsLock"));
		// An empty frame is needed between the clicks, because GetKeyDown is false when the key
		// was also held in the frame before.
		Program.Play("");
		Program.Play("mouse1");
		Assert.False(PlayerWeaponUse.locked);
		Assert.Equal(2, Drawn("crosshairsHighlight"));
	}

	[Fact]
	public void RightClickOnTerrainUnlocks()
	{
		Start();
		Program.Play("mouse1");
		// Ten frames of mouse movement turn the craft until the centre ray rests on no enemy.
		Program.Play("mousey=1 *10");
		Assert.False(PlayerWeaponUse.highlight);
		Program.Play("mouse1");
		Assert.False(PlayerWeaponUse.locked);
	}

	[Fact]
	public void TabFiresWeaponOneWithAPuffAtTheHitAndItsDamage()
	{
		Start();
		Program.Play("tab");
		var weapons = Player.GetComponent<PlayerWeaponUse>();
		Assert.Equal(1, weapons.weaponOne.emitted);
		var puff = GameObject.Find("Puff(Clone)");
		Assert.True(puff.particleEmitter.emit);
		// The cylinder's box is 100 deep round z 1000, so the ray enters it at 950 and the puff is
		// placed there.
		Assert.Equal(950, puff.transform.position.z, 1);
		Assert.Equal(100 - weapons.weaponOneDamage, Enemy("Cylinder").health);
	}

	[Fact]
	public void TabWithNothingUnderTheCrosshairDamagesNothing()
	{
		Start();
		// Turning this way leaves no enemy under the crosshair; the gun still fires.
		Program.Play("mousey=-1 *10");
		Program.Play("tab");
		Assert.Equal(1, Player.GetComponent<PlayerWeaponUse>().weaponOne.emitted);
		Assert.All(Enemies(), e => Assert.Equal(e.maxHealth, e.health));
	}

	[Fact]
	public void Fire1LaunchesTheMissileWithTheCraftsVelocity()
	{
		Start();
		Program.Play("w *20");
		Program.Play("mouse0");
		var missile = Missiles().Single();
		Assert.Equal(Player.rigidbody.velocity, missile.rigidbody.velocity);
		// The missile starts 3 ahead of the player along z, since the craft still faces +z.
		Assert.Equal(Player.transform.position + new Vector3(0, 0, 3), missile.transform.position);
	}

	[Fact]
	public void GunAndMissileShareOneReloadTimer()
	{
		Start();
		Program.Play("tab");
		// A launch in the very next frame after the gun is held back by the shared reload.
		Program.Play("mouse0");
		Assert.Empty(Missiles());
		// Holding Fire1 for 11 frames outlasts the reload, so exactly one missile goes.
		Program.Play("mouse0 *11");
		Assert.Single(Missiles());
	}

	[Fact]
	public void StraightMissileDamagesAndPushesTheEnemyAndExplodes()
	{
		Start();
		Program.Play("mouse0");
		var damage = Missiles().Single().GetComponent<WeaponMissile>().damage;
		var cylinder = Enemy("Cylinder");
		// 75 frames are 1.5 s, enough for the missile to reach the cylinder near z 1000.
		Program.Play("*75");
		Assert.Empty(Missiles());
		Assert.Equal(cylinder.maxHealth - damage, cylinder.health);
		Assert.True(cylinder.rigidbody.velocity.z > 0);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void MissilesOfOneNameDoNotSetEachOtherOff()
	{
		Start();
		Program.Play("mouse0");
		Program.Play("mouse0 *11");
		var both = Missiles();
		// Moving one missile onto the other makes them overlap, so the next physics step sends
		// both OnTriggerEnter.
		both[1].rigidbody.position = both[0].rigidbody.position;
		Program.Play("");
		Assert.Equal(2, Missiles().Length);
	}

	[Theory]
	[InlineData("missile")]
	[InlineData("uplift")]
	[InlineData("itano")]
	public void MissileThatMissesGoesOffAfterItsLifespan(string missile)
	{
		Start(missile);
		// Aiming off every enemy makes the missile miss; 86 frames after launch (1.72 s) it still
		// flies, and after 106 (2.12 s) it has gone off.
		Program.Play("mousey=-1 *10");
		Program.Play("mouse0");
		Program.Play("*85");
		Assert.Single(Missiles());
		Program.Play("*20");
		Assert.Empty(Missiles());
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void UpliftMissileClimbsForHalfASecondThenFliesForwardIntoTheEnemy()
	{
		Start("uplift");
		Program.Play("mouse0");
		var missile = Missiles().Single().rigidbody;
		// 30 frames, 0.6 s, pass the half second of climb; the stub has no gravity, so y velocity
		// then stays as the climb left it.
		Program.Play("*30");
		var climbed = missile.velocity;
		Program.Play("*10");
		Assert.True(climbed.y > 0);
		Assert.Equal(climbed.y, missile.velocity.y);
		Assert.True(missile.velocity.z > climbed.z);
		Program.Play("*50");
		Assert.Empty(Missiles());
		Assert.True(Enemy("Cylinder").health < 100);
	}

	[Fact]
	public void HomingMissileSteersAtTheLockedEnemyFasterWhileClosingIn()
	{
		Start("itano");
		Program.Play("mouse1");
		// Turning away for 3 frames leaves the lock on the cylinder but the craft off it, so the
		// missile has to steer.
		Program.Play("mousex=1 *3");
		Program.Play("*20");
		Program.Play("mouse0");
		var missile = Missiles().Single().GetComponent<WeaponItanoMissile>();
		float launched = missile.speed;
		Program.Play("*10");
		Assert.True(missile.speed > launched);
		Program.Play("*100");
		// One missile's damage of 50 takes 100 to 50.
		Assert.Equal(50, Enemy("Cylinder").health);
	}

	[Fact]
	public void HomingMissileSlowsWhileItsTargetFallsAway()
	{
		Start("itano");
		Program.Play("mouse1");
		Program.Play("mouse0");
		Program.Play("*10");
		var missile = Missiles().Single().GetComponent<WeaponItanoMissile>();
		float closing = missile.speed;
		// The target jumps 5000 further away, so the missile is no longer closing in.
		Enemy("Cylinder").rigidbody.position += new Vector3(0, 0, 5000);
		Program.Play("");
		Assert.True(missile.speed < closing);
	}

	[Fact]
	public void HudShowsSpeedBrakeAndPanelsAndEscPausesTime()
	{
		Start();
		Program.Play("w *10");
		Assert.Equal(1, Drawn("Press ESC key for menu."));
		Assert.Equal(1, Drawn("Speed: " + Mathf.Round(Player.rigidbody.velocity.magnitude)));
		Assert.All(new[] { "Health", "Status", "Weapon", "Energy", "Ammo" }, panel => Assert.Equal(1, Drawn(panel)));
		Program.Play("z");
		Assert.Equal(1, Drawn("BRAKE"));
		Program.Play("escape");
		// While paused, the menu is drawn and the crosshair highlight is not.
		Assert.Equal(2, Drawn("Pause Menu"));
		Assert.Equal(0, Drawn("crosshairsHighlight"));
		var at = Player.transform.position;
		Program.Play("w *10");
		// Engine skips FixedUpdate and the physics step when Time.timeScale is 0 or less, so a
		// paused craft cannot move.
		Assert.Equal(at, Player.transform.position);
		Program.Play("click=Exit");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void ControlsScreenShowsTheWholeTextAndReturns()
	{
		Start();
		Program.Play("escape");
		Program.Play("click=Controls");
		// GUI.TextArea cuts at maxLength and writes newlines as \n, so matching the closing line
		// shows that the whole text got through.
		Assert.Contains(GUI.calls, c => c.StartsWith("TextArea") && c.EndsWith("Esc for mouse control and pause menu."));
		Program.Play("click=Return");
		Program.Play("click=Exit");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void QualityButtonCyclesFantasticGoodFastest()
	{
		Start();
		Program.Play("escape");
		Program.Play("click=Quality");
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
		Program.Play("click=Quality");
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Program.Play("click=Quality");
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
		Assert.Equal(2, Drawn("Best"));
		Program.Play("click=Exit");
	}

	[Fact]
	public void MarkersShowDistanceAndHealthAndTheHorizonTurnsWithRoll()
	{
		Start();
		Assert.Equal(3, Drawn("targetMarker"));
		Assert.Equal(3, Drawn("1700"));
		Program.Play("tab");
		Assert.Contains(GUI.calls, c => c.EndsWith(", 14, 6) healthFiller"));
		Program.Play("e *10");
		float roll = Player.transform.eulerAngles.z;
		Assert.InRange(roll, 1, 90);
		// The rotation line gives the roll with one decimal and the pivot at the centre of the 800
		// by 600 screen.
		Assert.Equal(1, Drawn(roll.ToString("0.#", CultureInfo.InvariantCulture) + " (400.0, 300.0)"));
		Assert.Equal(1, Drawn("artificialHorizon"));
	}

	[Fact]
	public void EnemiesBehindTheCameraGetNoMarker()
	{
		Start();
		// 150 boosted frames carry the player past z 2500, beyond the enemies near z 1000; points
		// behind the camera get a negative screen z.
		Program.Play("leftshift w *150");
		Assert.True(Player.transform.position.z > 2500);
		Assert.Equal(0, Drawn("targetMarker"));
	}
}
