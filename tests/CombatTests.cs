/*
 * Tests that build combat objects in code, advance time with Engine.Frame and Engine.Run, and
 * check what the components leave behind: active flags, Animator bools and states, velocities and
 * masses, one-shot clips and counts of spawned objects. Most tests start from QuietLevel, and
 * several take its player as the target. Sound checks read the shared Music and Effects one-shot
 * lists, and spawned copies are counted by name. Helpers further down build reusable setups (a kit
 * vehicle, a TNT charge, an air strike) so that each test only states what differs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	[Fact]
	public void TransformationsSwapFormsAtTheRobotsPlaceAndBack()
	{
		QuietLevel();
		var enemy = Robot(new Vector3(0, 0, 100)).GetComponent<EnemyRobotShooter>();
		// The map is tagged "MiniMap", and the checks below read its playerTransform to see which
		// transform it follows after each switch.
		var map = New<MapCanvasController>("MiniMap").With(m => m.tag = "MiniMap");
		var robot = New<RoboWrapperScript>("Wrapper");
		// Every vehicle form, and every transformation clip, is made with false as the third
		// argument of Scenes.Make. The loop expects a form's body to show only after the relay
		// callback runs.
		GameObject Form(string n) => Scenes.Make(n, null, false);
		robot.roboAgent = Scenes.Make("Agent");
		robot.roboAgent.transform.position = new Vector3(5, 0, 5);
		// Index 3 of isRoboObj, "Target", is what the map must follow again once the robot is back
		// in robot form, as the last assertion checks.
		robot.isRoboObj = new[] { robot.roboAgent, Scenes.Make("Hud"), Scenes.Make("Cam"), Scenes.Make("Target") };
		robot.isCarObj = new[] { Form("CarCam"), Form("Car") };
		robot.isTankObj = new[] { Form("TankCam"), Form("Tank") };
		robot.isPlaneObj = new[] { Form("PlaneCam"), Form("Plane") };
		robot.carTransformationAnim = Form("CarAnim").With(a => a.AddComponent<Animator>());
		robot.tankTransformationAnim = Form("TankAnim").With(a => a.AddComponent<Animator>());
		robot.planeTransformationAnim = Form("PlaneAnim").With(a => a.AddComponent<Animator>());
		var relay = New<RoboCarTransformationController>("Relay").With(r => r.robo = robot);
		var agent = robot.roboAgent.transform;
		(System.Action click, System.Action shown, GameObject[] form, GameObject clip, string trigger)[] forms =
		{
			(robot.BtnOnCarTransformationClick, relay.OnAnimatorTrigger, robot.isCarObj, robot.carTransformationAnim, "isCar"),
			(robot.BtnOnTankTransformationClick, relay.OnAnimatorTriggerOnTank, robot.isTankObj, robot.tankTransformationAnim, "isTank"),
			(robot.BtnOnPLaneTransformationClick, relay.OnAnimatorTriggerOnPlane, robot.isPlaneObj, robot.planeTransformationAnim, "isPlane"),
		};
		foreach (var (click, shown, form, clip, trigger) in forms)
		{
			// Clearing the enemy's target before each round makes the NotNull check prove that
			// this switch set a target again.
			enemy.playerTarget = null;
			click();
			Assert.False(robot.roboAgent.activeSelf);
			// The clip is moved to the robot agent's position before it plays, so the animation
			// starts where the robot stood (5, 0, 5).
			Assert.Equal(agent.position, clip.transform.position);
			Assert.True(clip.activeSelf && clip.GetComponent<Animator>().GetBool(trigger));
			shown();
			Assert.True(form[1].activeSelf && !clip.activeSelf);
			Assert.Equal(agent.position, form[1].transform.position);
			if (trigger == "isCar") Assert.Same(form[1].transform, map.playerTransform);
			Assert.NotNull(enemy.playerTarget);
			// Moving the vehicle before switching back lets the test check that the robot
			// reappears where the vehicle ended up, at (9, 0, 9). The plane's position is not
			// checked.
			form[1].transform.position = new Vector3(9, 0, 9);
			// The same button, clicked while in vehicle form, sets "isRobo" on that form's clip
			// instead of its own trigger.
			click();
			Assert.True(clip.GetComponent<Animator>().GetBool("isRobo"));
			shown();
			Assert.True(robot.roboAgent.activeSelf && !form[1].activeSelf);
			if (trigger != "isPlane") Assert.Equal(new Vector3(9, 0, 9), agent.position);
		}
		Assert.Same(robot.isRoboObj[3].transform, map.playerTransform);
	}

	/// <summary>
	/// Builds a vehicle tagged "Vehicle" on its root and on a child BoxCollider at the same point.
	/// The child collider reaches the root's Rigidbody through attachedRigidbody, which searches
	/// the parents.
	/// </summary>
	static GameObject Car(string name, Vector3 at)
	{
		var car = new GameObject(name) { tag = "Vehicle" };
		car.transform.position = at;
		New<BoxCollider>("Body", at, car.transform).tag = "Vehicle";
		car.AddComponent<Rigidbody>();
		car.AddComponent<VehicleControl>();
		car.AddComponent<AIVehicle>();
		car.AddComponent<CarComponents>();
		car.AddComponent<DestroyGameObject>();
		car.AddComponent<AddExplotionEffectScript>();
		return car;
	}

	[Fact]
	public void ExplodeSwitchesOffAndPushesVehiclesInRadiusOnce()
	{
		// The robot stands at x 500. The near car is 3 units from it and the far car 30 units.
		var robot = New<RoboWrapperScript>("Robot", new Vector3(500, 0, 0));
		GameObject near = Car("Near", new Vector3(500, 0, 3)), far = Car("Far", new Vector3(500, 0, 30));
		robot.Explode();
		Assert.False(near.GetComponent<VehicleControl>().enabled);
		Assert.False(near.GetComponent<DestroyGameObject>().enabled);
		Vector3 pushed = near.GetComponent<Rigidbody>().velocity;
		Assert.NotEqual(Vector3.zero, pushed);
		// A second Explode leaves the near car's velocity exactly as before, so a vehicle is
		// switched off and pushed only once.
		robot.Explode();
		Assert.Equal(pushed, near.GetComponent<Rigidbody>().velocity);
		Assert.True(far.GetComponent<VehicleControl>().enabled);
		Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void EnemyRobotPatrolsThenChasesAndShootsThePlayerUntilItReloads()
	{
		var player = QuietLevel().player;
		// The patrol point lies 140 units beyond the robot at z 60, so 2.5 s of walking must carry
		// it forward along +z.
		var point = Scenes.Make("Point").transform;
		point.position = new Vector3(0, 0, 200);
		var robot = Robot(new Vector3(0, 0, 60), point);
		var animator = robot.GetComponent<Animator>();
		// The ground collider is placed at the robot's spot.
		New<SphereCollider>("Ground", new Vector3(0, 0, 60)).tag = "Ground";
		robot.GetComponent<EnemyRobotShooter>().bulletParticle.tag = "Bullet";
		Engine.Frame();
		Assert.False(robot.parachute.activeSelf);
		Engine.Run(2.5f);
		Assert.True(animator.GetBool("StartWalk") && robot.transform.position.z > 60);

		// The player is put 25 units behind the robot. After one frame the robot must have taken
		// it as its target.
		player.transform.position = robot.transform.position - new Vector3(0, 0, 25);
		Engine.Frame();
		Assert.True(robot.GetComponent<EnemyRobotShooter>().isTarget);
		Engine.Run(4f);
		Assert.True(animator.GetBool("Shoot"));
		// After 4 s of chasing, the robot holds between 10 and 14.5 units from the player.
		Assert.InRange(Vector3.Distance(robot.transform.position, player.transform.position), 10, 14.5f);
		Engine.Run(1f);
		Assert.True(Count("Bullet") > 0);
		Assert.Equal("RobotGun", robot.GetComponent<AudioSource>().oneShots.First().name);
		// The loop waits for the magazine to run out, with a cap of 300 frames so a missing reload
		// fails the assertion instead of hanging.
		for (int i = 0; i < 300 && !animator.GetBool("Reload"); i++) Engine.Frame();
		Assert.True(animator.GetBool("Reload") && !animator.GetBool("Shoot"));
	}

	[Fact]
	public void EnemyRobotDiesOnceAndDisableThingsKnocksItBack()
	{
		var level = QuietLevel();
		// Two enemies are counted so that the two deaths below bring the counter to 1 and then to
		// 0.
		level.enemyCounter = 2;
		var robot = Robot(new Vector3(0, 0, 100));
		robot.GetComponent<EnemyRobotShooter>().playerTarget = null;
		robot.ReduceEnemyHealth(40);
		Assert.Equal(60, robot.healthSlider.value);
		Engine.Run(3.1f);
		// Running 3.1 s after a hit that did not kill must not log any error.
		Assert.DoesNotContain("Error", log.ToString());
		robot.parachuteDrop = true;
		robot.ReduceEnemyHealth(60);
		Assert.True(robot.dead && !robot.mainCanvas.activeSelf);
		Assert.True(robot.GetComponent<Animator>().GetBool("Dead"));
		Assert.Contains(Effects.oneShots, c => c.name == "Death");
		Assert.Equal(3500, robot.destroyPoints);
		// A third hit on a dead robot leaves the counter at 1, so each death is counted once.
		robot.ReduceEnemyHealth(60);
		Assert.Equal(1, level.enemyCounter);
		Engine.Run(3.1f);
		// The dead robot is destroyed within 3.1 s, and a destroyed object compares equal to null.
		Assert.True(robot == null);

		var second = Robot(new Vector3(0, 0, 100));
		second.GetComponent<EnemyRobotShooter>().DisableThings();
		Assert.True(second.dead);
		Assert.NotEqual(Vector3.zero, second.GetComponent<Rigidbody>().velocity);
		Assert.Equal(0, level.enemyCounter);
	}

	[Fact]
	public void SoldierShootsInRangeCyclesItsPosesAndDiesOnce()
	{
		var player = QuietLevel().player;
		var soldier = New<EnemyFireGrounded1>("Soldier", new Vector3(0, 0, -10));
		var animator = soldier.gameObject.AddComponent<Animator>();
		soldier.gameObject.AddComponent<AudioSource>();
		var body = soldier.gameObject.AddComponent<CapsuleCollider>();
		var model = Scenes.Make("Model", soldier.transform);
		soldier.bullet = Prefab("Bullet");
		soldier.bulletSpawnLocation = soldier.detectionPt = soldier.transform;
		// Both rates are 0.1 s, so half a second is enough to see bullets and a rifle one-shot.
		soldier.fireRate = soldier.fireRateSound = 0.1f;
		soldier.gunSound = new AudioClip("Rifle");
		soldier.maxRange = 400;
		soldier.target = player.transform;
		soldier.enemyHealth = 50;
		soldier.Slider = New<UnityEngine.UI.Slider>("Bar");
		soldier.blast = Prefab("Blast");
		soldier.ragdollDummy = Prefab("Ragdoll").transform;
		soldier.animLength = 3;
		soldier.hideTime = soldier.walkTime = 1;
		Engine.Run(0.5f);
		Assert.True(animator.GetBool("Shoot") && Count("Bullet") > 0);
		Assert.Equal("Rifle", soldier.GetComponent<AudioSource>().oneShots.First().name);
		player.transform.position = new Vector3(0, 0, 100);
		Engine.Frame();
		Assert.False(animator.GetBool("Shoot"));

		// Each pose clears the other, so a single cycle never holds both.
		soldier.hide = soldier.walk = true;
		player.transform.position = new Vector3(0, 0, -20);
		bool hid = false, walked = false;
		// Engine.Frame runs in the loop's iterator, so each of the 1500 passes checks the poses
		// after one more frame.
		for (int i = 0; i < 1500; i++, Engine.Frame())
		{
			hid |= animator.GetBool("Hide");
			walked |= animator.GetBool("Walk");
			Assert.False(animator.GetBool("Hide") && animator.GetBool("Walk"));
		}
		Assert.True(hid && walked);

		soldier.ReduceEnemy(50);
		// The hit after death still lowers the slider, to −10, but only one ragdoll and one blast
		// are spawned.
		soldier.ReduceEnemy(10);
		Assert.Equal(-10, soldier.Slider.value);
		Assert.True(animator.GetBool("Dead") && !body.enabled && !model.activeSelf);
		Assert.Equal(1, Count("Ragdoll"));
		Assert.Equal(1, Count("Blast"));
		// The ragdoll is gone after 5.1 s while the soldier stays active. One more second switches
		// the soldier off.
		Engine.Run(5.1f);
		Assert.Equal(0, Count("Ragdoll"));
		Assert.True(soldier.gameObject.activeSelf);
		Engine.Run(1f);
		Assert.False(soldier.gameObject.activeSelf);
	}

	[Fact]
	public void GunFiresBulletsAtItsSpeedThatDieOnHitOrAfterTheirLifetime()
	{
		var gun = New<Gun>("Gun");
		gun.firePoint = gun.transform;
		gun.bulletSpeed = 40;
		gun.timeBetweenShots = 0.1f;
		var prefab = Prefab("Bullet");
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<SphereCollider>();
		gun.bullet = prefab.AddComponent<EnemyBulletMover>();
		gun.bullet.Lifetime = 1;
		// With 0.1 s between shots, 0.25 s of firing gives three bullets, each at speed 40 along
		// the gun's forward.
		gun.IsFiring(true);
		Engine.Run(0.25f);
		gun.IsFiring(false);
		var bullets = GameObject.FindGameObjectsWithTag("Bullet");
		Assert.Equal(3, bullets.Length);
		Assert.Equal(40f, bullets[0].GetComponent<Rigidbody>().velocity.magnitude, 3);
		// A Lifetime of 1 means every bullet is gone once another second has run.
		Engine.Run(1f);
		Assert.Equal(0, Count("Bullet"));

		// The wall sits 3 units ahead of the gun, which a bullet at speed 40 reaches in under 0.1
		// s. The bullet's own Rigidbody lets the pair count as a contact, and the bullet must be
		// gone within 0.2 s.
		New<SphereCollider>("Wall", new Vector3(0, 0, 3));
		gun.IsFiring(true);
		Engine.Frame();
		gun.IsFiring(false);
		Engine.Run(0.2f);
		Assert.Equal(0, Count("Bullet"));
	}

	[Fact]
	public void VehicleBlastsWhenItsHealthRunsOut()
	{
		QuietLevel();
		var humvee = Car("Humvee", Vector3.zero);
		var blast = New<Blast>("Body", default, humvee.transform);
		blast.explosion = Prefab("Fire");
		// The first 60 damage leaves 40 health. Only the next 40 destroys the whole humvee (the
		// Blast sits on its child), spawning one "Fire" and playing one "Explosion" on Music.
		blast.GetDamage(60, blast.gameObject);
		Engine.Frame();
		Assert.Equal(40, blast.health);
		Assert.True(humvee != null && Count("Fire") == 0);
		blast.GetDamage(40, blast.gameObject);
		Engine.Frame();
		Assert.True(humvee == null);
		Assert.Equal(1, Count("Fire"));
		Assert.Equal("Explosion", Music.oneShots.Single().name);
	}

	/// <summary>
	/// Builds a charge with a collider and renderer, a kinematic "Stick" child, a kinematic humvee
	/// and a guard with an Animator. The closing frame lets the new components start before the
	/// test looks at them.
	/// </summary>
	static TNT Charge(Vector3 at)
	{
		var tnt = New<TNT>("TNT", at);
		tnt.gameObject.AddComponent<BoxCollider>();
		tnt.gameObject.AddComponent<MeshRenderer>();
		var stick = Scenes.Make("Stick", tnt.transform);
		stick.AddComponent<Rigidbody>().isKinematic = true;
		stick.AddComponent<MeshRenderer>();
		tnt.humVee = Scenes.Make("Humvee");
		tnt.humVee.AddComponent<Rigidbody>().isKinematic = true;
		tnt.enemySoldier = Scenes.Make("Guard");
		tnt.enemySoldier.AddComponent<Animator>();
		tnt.blast = Prefab("Blast");
		tnt.maxRange = 100;
		tnt.powerOfExplosion = 50000;
		tnt.explotionRadius = 10;
		Engine.Frame();
		return tnt;
	}

	[Fact]
	public void TntDetonatesOnceNearThePlayerOrAtOnceAndCanBeShownAgain()
	{
		var player = QuietLevel().player;
		var tnt = Charge(player.transform.position + new Vector3(0, 0, 5));
		Engine.Frame();
		// While the charge's BoxCollider is enabled, the player 5 units away does not set it off.
		Assert.Null(tnt.enemySoldier.GetComponent<Animator>().state);
		tnt.GetComponent<BoxCollider>().enabled = false;
		Engine.Run(0.1f);
		// Once the collider is off, the charge goes off within 0.1 s. The guard plays "die", the
		// humvee becomes dynamic, the player's mass becomes 500, the stick turns black and one
		// blast is spawned.
		Assert.Equal("die", tnt.enemySoldier.GetComponent<Animator>().state);
		Assert.False(tnt.humVee.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(500, player.GetComponent<Rigidbody>().mass);
		Assert.Equal(Color.black, tnt.GetComponentInChildren<Rigidbody>().GetComponent<Renderer>().material.color);
		Assert.Equal(1, Count("Blast"));
		Engine.Run(4f);
		Assert.True(tnt == null);

		var second = Charge(new Vector3(0, 0, 100));
		// DisableTNT sets the charge off directly, without a nearby player, and tags the stick
		// "Done". EnableTNT then shows the renderer and collider again.
		second.DisableTNT();
		Assert.Equal("die", second.enemySoldier.GetComponent<Animator>().state);
		Assert.Equal("Done", second.GetComponentInChildren<Rigidbody>().tag);
		second.GetComponent<MeshRenderer>().enabled = false;
		second.EnableTNT();
		Assert.True(second.GetComponent<MeshRenderer>().enabled && second.GetComponent<BoxCollider>().enabled);
	}

	static AirStrike Strike(Transform target)
	{
		AirStrike strike = null;
		Engine.Build(() =>
		{
			strike = new GameObject("AirStrike").AddComponent<AirStrike>();
			Scenes.Make("Marker", strike.transform, false).AddComponent<Animation>();
			strike.missile = Prefab("Missile");
			strike.missileSpawner = strike.transform;
			strike.maxRange = 20;
			strike.mask = -1;
			strike.blast = Prefab("Blast");
			strike.powerOfExplosion = 1000;
			strike.explotionRadius = 30;
		});
		// setTarget is called only after the build, once every field has been set.
		strike.setTarget(target);
		return strike;
	}

	[Fact]
	public void AirStrikeMarksLaunchesAndBlastsThePlayerOnceOnly()
	{
		var player = QuietLevel().player;
		var skin = player.AddComponent<MeshRenderer>();
		var strike = Strike(player.transform);
		var decoy = New<SphereCollider>("Decoy", new Vector3(200, 0, 0));
		decoy.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		// The decoy strike and the disabled third strike are there to check that the player is hit
		// by one strike only.
		Strike(decoy.transform);
		var cancelled = Strike(player.transform);
		cancelled.enabled = false;
		var marker = strike.transform.GetChild(0).gameObject;
		// The marker stays hidden for just under 10 s, then shows and plays within the next 0.2 s,
		// placed within 10.01 units of the player.
		Engine.Run(9.9f);
		Assert.False(marker.activeSelf);
		Engine.Run(0.2f);
		Assert.True(marker.activeSelf && marker.GetComponent<Animation>().isPlaying);
		Assert.InRange(Vector3.Distance(strike.transform.position, player.transform.position), 0, 10.01f);
		Engine.Run(3f);
		Assert.False(marker.activeSelf);
		// Two missiles after the marker goes away means the disabled strike launched none.
		Assert.Equal(2, Count("Missile"));
		Engine.Run(0.5f);
		Assert.Equal(500, player.GetComponent<Rigidbody>().mass);
		Assert.NotEqual(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
		Assert.Equal(Color.black, skin.material.color);
		Assert.Equal(1, Count("Blast"));
		// The decoy keeps its mass of 1, and there is only one blast in all.
		Assert.Equal(1, decoy.GetComponent<Rigidbody>().mass);
		Engine.Run(5f);
		// A third missile appears during the next 5 s.
		Assert.Equal(3, Count("Missile"));
	}

	[Fact]
	public void PoliceCarExplodesOnceAtSixAndIsSwitchedOffLater()
	{
		QuietLevel();
		var police = New<PoliceCarDestroyer>("Police");
		police.explosion = Prefab("Boom");
		police.count = 5;
		// A count of 5 does nothing. Reaching 6 makes one explosion and one sound within 0.1 s.
		Engine.Frame();
		Assert.Equal(0, Count("Boom"));
		police.count = 6;
		Engine.Run(0.1f);
		Assert.Equal(1, Count("Boom"));
		Assert.Single(Music.oneShots);
		// The car is switched off between 4.9 s and 5.1 s after the explosion.
		Engine.Run(4.8f);
		Assert.True(police.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.False(police.gameObject.activeSelf);
	}

	[Fact]
	public void MeleeSwitchesItsCollidersAndTheJumpPushesEachNearBodyOnce()
	{
		QuietLevel();
		var melee = New<ThirdPersonControllerWrapper>("Agent");
		melee.punchObj = Scenes.Make("Fist", null, false);
		melee.legObj = Scenes.Make("Leg", null, false);
		melee.isAgent = true;
		melee.EnablingPunch();
		melee.EnablingLeg();
		Assert.True(melee.punchObj.activeSelf && melee.legObj.activeSelf);
		// Enabling both the punch and the leg plays a single "Punch" one-shot.
		Assert.Equal("Punch", Effects.oneShots.Single().name);
		melee.DisablingPunch();
		melee.DisablingLeg();
		Assert.False(melee.punchObj.activeSelf || melee.legObj.activeSelf);

		var near = New<Rigidbody>("Crate", new Vector3(0, 0, 5));
		near.gameObject.AddComponent<SphereCollider>();
		// The crate has its own collider plus a child "Handle" collider, so two colliders lead to
		// the same body, which must still be pushed only once.
		New<SphereCollider>("Handle", new Vector3(0, 0, 5), near.transform);
		var far = New<Rigidbody>("Far", new Vector3(0, 0, 30));
		far.gameObject.AddComponent<SphereCollider>();
		melee.TriggerJumpEffect();
		// The push is not applied at once. It only shows after the next frame.
		Assert.Equal(Vector3.zero, near.velocity);
		Engine.Frame();
		// √26 is the length of (0, 1, 5), the crate's offset from a point one unit below the
		// origin. Over a radius of 10 the falloff is 1 − 5.099/10 ≈ 0.49, so a force of 5 gives a
		// speed of about 2.45.
		Assert.Equal(5 * (1 - System.MathF.Sqrt(26) / 10), near.velocity.magnitude, 3);
		Assert.Equal(Vector3.zero, far.velocity);
	}
}
