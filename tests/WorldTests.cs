/*
 * Exercises civilians, follow and menu cameras, shake, sound managers and small effect scripts
 * inside a simulated engine. Each test builds objects in Engine.Build, then steps time with
 * Engine.Frame or Engine.Run before asserting on the outcome. Tests use shared helpers: QuietLevel
 * for a level and player, Zone for trigger volumes, and the Effects, Music and log recorders. Each
 * test sets up all the state it checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Builds a civilian with the script and its NavMeshAgent both disabled, so it stays idle until
	/// a detector or the test switches them on. Setup runs inside Engine.Build, and the caller gets
	/// the component back.
	/// </summary>
	static CiviliansAI Civilian(Vector3 at, Transform path)
	{
		CiviliansAI civilian = null;
		Engine.Build(() =>
		{
			var go = new GameObject("Civilian") { tag = "Civilians" };
			go.transform.position = at;
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<CapsuleCollider>();
			go.AddComponent<Animator>();
			go.AddComponent<AudioSource>();
			go.AddComponent<NavMeshAgent>().enabled = false;
			civilian = go.AddComponent<CiviliansAI>();
			civilian.enabled = false;
			civilian.path = path;
			civilian.scream = new AudioClip("Scream");
			civilian.leftFootStep = new AudioClip("Left");
			civilian.rightFootStep = new AudioClip("Right");
		});
		return civilian;
	}

	[Fact]
	public void CivilianStartsWalkingInADetectorAndLoopsItsRoute()
	{
		QuietLevel();
		var path = Scenes.Make("Path").transform;
		for (int i = 0; i < 3; i++)
		{
			var point = Scenes.Make("Point" + i, path);
			point.tag = "waypoint";
			// Lays the three waypoints out as a triangle: i=0 gives (100,0,100), i=1 gives
			// (110,0,100), and i=2 gives (105,0,110), since i%2 and i/2 pick the x and z offsets.
			point.transform.position = new Vector3(100 + 10 * (i % 2) + 5 * (i / 2), 0, 100 + 10 * (i / 2));
			point.AddComponent<SphereCollider>().isTrigger = true;
		}
		// The civilian and its detection zone share (95,0,80), so the civilian is inside the
		// detector on the first frame and starts walking.
		var civilian = Civilian(new Vector3(95, 0, 80), path);
		Zone<CivilianDetection>(new Vector3(95, 0, 80));
		Engine.Frame();
		Assert.True(civilian.enabled && civilian.GetComponent<NavMeshAgent>().enabled);
		Assert.True(civilian.GetComponent<Animator>().GetBool("walk"));

		int visits = 0;
		bool near = false;
		// Counts entries into a 2.1 radius around the first waypoint rather than frames spent
		// inside it. Exactly two entries within 1000 frames means the civilian reaches that point,
		// leaves it, and comes back once.
		for (int frame = 0; frame < 1000; frame++)
		{
			Engine.Frame();
			bool now = Vector3.Distance(civilian.transform.position, path.GetChild(0).position) < 2.1f;
			// Counts a visit only on the frame where the civilian goes from outside to inside, so
			// standing near the point is not counted twice.
			if (now && !near) visits++;
			near = now;
		}
		Assert.Equal(2, visits);
	}

	[Fact]
	public void CivilianRunsWhenHurtDiesOnceAndIsKilledByFastVehiclesOnly()
	{
		QuietLevel();
		var path = Scenes.Make("Path").transform;
		Scenes.Make("Point", path);
		var civilian = Civilian(new Vector3(100, 0, 0), path);
		// Switches on both the script and the agent directly, bypassing the detector used in the
		// first test.
		civilian.enabled = civilian.GetComponent<NavMeshAgent>().enabled = true;
		Engine.Frame();
		var agent = civilian.GetComponent<NavMeshAgent>();
		var animator = civilian.GetComponent<Animator>();
		var voice = civilian.GetComponent<AudioSource>();
		civilian.LeftFoot();
		civilian.RightFoot();
		// The footstep and scream clips must all land on the civilian's own AudioSource in call
		// order. A hit also stops the agent and sets the run flag.
		civilian.GetDamage(30);
		Assert.Equal(new[] { "Left", "Right", "Scream" }, voice.oneShots.Select(c => c.name));
		Assert.True(agent.isStopped && animator.GetBool("isRun"));
		// After one second the civilian moves again at 0.8. By 6.1 seconds it has slowed to 0.1
		// and no longer runs.
		Engine.Run(1f);
		Assert.False(agent.isStopped);
		Assert.Equal(0.8f, agent.speed);
		Engine.Run(5.1f);
		Assert.Equal(0.1f, agent.speed);
		Assert.False(animator.GetBool("isRun"));

		var car = Scenes.Make("Car");
		car.transform.position = new Vector3(100, 0, 10);
		car.AddComponent<BoxCollider>();
		var drive = car.AddComponent<VehicleControl>();
		drive.speed = 8;
		car.transform.position = civilian.transform.position;
		Engine.Frame();
		// Health stays at 70, the value left by the 30-point hit, so contact from a vehicle at
		// speed 8 does no damage.
		Assert.Equal(70f, civilian.health);
		// Moves the car away for a frame so the next placement is a fresh contact, not a
		// continuing one.
		car.transform.position = new Vector3(100, 0, 10);
		Engine.Frame();
		drive.speed = 20;
		car.transform.position = civilian.transform.position;
		Engine.Frame();
		Assert.True(animator.GetBool("Dead"));
		Assert.False(agent.enabled);
		// Extra damage on a dead civilian must not add a second Death clip to Effects.
		civilian.GetDamage(100);
		Assert.Single(Effects.oneShots, c => c.name == "Death");
		Engine.Run(2.6f);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// checks the civilian was removed within 2.6 seconds.
		Assert.True(civilian == null);
	}

	[Fact]
	public void CivilianVoicePlaysForPlayerAndThenWaitsTenSeconds()
	{
		var player = QuietLevel().player;
		var zone = Zone<CivilianVOTriggererScript>(new Vector3(40, 0, 0), t => t.gameObject.AddComponent<AudioSource>());
		var voice = zone.GetComponent<AudioSource>();
		// Each pass enters and leaves the zone. The second entry must stay silent, so only one
		// Civilian clip is expected.
		for (int i = 0; i < 2; i++)
		{
			player.transform.position = zone.transform.position;
			Engine.Frame();
			player.transform.position = Vector3.zero;
			Engine.Frame();
		}
		Assert.Equal("Civilian", voice.oneShots.Single().name);
		// After ten seconds a fresh entry plays the clip again, giving two one-shots in total.
		Engine.Run(10f);
		player.transform.position = zone.transform.position;
		Engine.Frame();
		Assert.Equal(2, voice.oneShots.Count);
	}

	[Fact]
	public void FollowCameraClosesBehindItsTargetAndStaysInFrontOfWalls()
	{
		CameraSmoothFollow cam = null;
		Transform target = null;
		Engine.Build(() =>
		{
			target = new GameObject("Car").transform;
			var stats = target.gameObject.AddComponent<CamStats>();
			stats.distance = 6;
			stats.height = 2;
			stats.heightDamping = 5;
			stats.rotationDamping = 10;
			cam = new GameObject("Camera").AddComponent<CameraSmoothFollow>();
			cam.target = target;
		});
		cam.InitalizeCam();
		Assert.Equal(6, cam.distance);
		Engine.Run(4f);
		// The target stays at the origin. With distance 6 and height 2, the camera should settle
		// near (0,2,-6), behind and above it.
		Assert.True(Vector3.Distance(cam.transform.position, new Vector3(0, 2, -6)) < 0.1f);
		// A dot product above 0.99 means the camera is aimed almost straight at the target.
		Assert.True(Vector3.Dot(cam.transform.forward, (target.position - cam.transform.position).normalized) > 0.99f);

		var wall = new GameObject("Wall");
		// The sphere covers z from -5 to -3, between the settled camera and the target. The camera
		// must end up between the wall's centre and the target.
		wall.transform.position = new Vector3(0, 1, -4);
		wall.AddComponent<SphereCollider>().radius = 1;
		Engine.Frame();
		Assert.True(cam.transform.position.z > -4 && cam.transform.position.z < -2);
	}

	[Fact]
	public void MenuCameraOrbitsThePlayerAndASwipeTurnsIt()
	{
		CamRoate orbit = null;
		Camera camera = null;
		Engine.Build(() =>
		{
			new GameObject("Showcase").tag = "Player";
			camera = new GameObject("MenuCamera") { tag = "MainCamera" }.AddComponent<Camera>();
			camera.transform.position = new Vector3(0, 0, -10);
			orbit = camera.gameObject.AddComponent<CamRoate>();
		});
		Engine.Run(1f);
		Vector3 slow = camera.transform.position;
		// A negative x at radius close to 10 shows the camera has circled the object at the origin
		// without changing distance.
		Assert.True(slow.x < -0.1f && System.Math.Abs(slow.magnitude - 10) < 0.05f);
		Assert.True(camera.fieldOfView < 60 && camera.fieldOfView > 40);
		Engine.Run(0.2f);
		float slowStep = Vector3.Distance(camera.transform.position, slow);
		slow = camera.transform.position;
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(50, 0) } };
		Engine.Run(0.2f);
		// A sideways touch delta must make the camera cover more than five times its unassisted
		// distance over the same 0.2 seconds.
		Assert.True(Vector3.Distance(camera.transform.position, slow) > 5 * slowStep);
		Assert.True(camera.fieldOfView <= 40);
	}

	[Fact]
	public void ShakeMovesTheObjectForItsDuration()
	{
		ShakeObject shake = null;
		Engine.Build(() => shake = new GameObject("Camera").AddComponent<ShakeObject>());
		Engine.Frame();
		shake.transform.position = Vector3.zero;
		shake.ShakeCamera(0.5f, 0.2f);
		Engine.Run(0.3f);
		Vector3 moved = shake.transform.position;
		Assert.NotEqual(Vector3.zero, moved);
		Engine.Run(0.2f);
		// Equal positions at 0.3 and 0.5 seconds mean the shake has stopped by 0.3 seconds. The
		// object is not returned to the origin.
		Assert.Equal(moved, shake.transform.position);
	}

	[Fact]
	public void GameSoundsLoopOnlyTheBackgroundAndPlayEffectsAsOneShots()
	{
		QuietLevel();
		var sound = GPSoundManager.Instance;
		Assert.True(Music.isPlaying && Music.loop);
		Assert.Equal("GameMusic", Music.clip.name);
		sound.TriggerBG(2);
		// Switching the background track to index 2 turns looping off.
		Assert.False(Music.loop);
		sound.TriggerPunchSFX(0);
		sound.TrigerWeaponSFX(0);
		sound.TriggerDeathSFX();
		sound.TriggerUISFX(0);
		sound.RoborTransformationSFX();
		sound.TriggerOtherSFX(0);
		sound.TriggerInGameVO(1);
		Assert.Equal(new[] { "Punch", "Gun", "Death", "Click", "Transform", "Agent", "VO1" }, Effects.oneShots.Select(c => c.name));
		sound.TriggerExplosionSFX();
		// The explosion plays as a one-shot on the music source, not on the effects source.
		Assert.Equal("Explosion", Music.oneShots.Single().name);

		TankSound tank = null;
		Engine.Build(() =>
		{
			tank = new GameObject("Tank").AddComponent<TankSound>();
			tank.gameObject.AddComponent<AudioSource>();
			tank.rb = tank.gameObject.AddComponent<Rigidbody>();
			tank.minPitch = 0.5f;
			tank.maxPitch = 1.5f;
			tank.maxVelocity = 20;
		});
		tank.rb.velocity = new Vector3(0, 0, 10);
		Engine.Frame();
		// Pitch scales linearly with speed between the limits: 10 of 20 gives 0.5 + (1.5 - 0.5) ×
		// 0.5 = 1.0, checked to three decimals.
		Assert.Equal(1f, tank.GetComponent<AudioSource>().pitch, 3);
	}

	[Fact]
	public void AudioManagerPlaysSoundsByNameAndWarnsOnUnknownOnes()
	{
		AudioManager manager = null;
		Engine.Build(() =>
		{
			manager = new GameObject("Audio").AddComponent<AudioManager>();
			manager.sounds = new[]
			{
				new Sound { name = "Theme", clip = new AudioClip("Theme"), volume = 0.5f, pitch = 1, loop = true },
				new Sound { name = "Horn", clip = new AudioClip("Horn"), volume = 1, pitch = 1 },
			};
		});
		// The manager creates one source per Sound during Build and copies each Sound's loop and
		// volume onto it.
		var sources = manager.sounds.Select(sound => sound.source).ToArray();
		Assert.Equal(2, sources.Length);
		Assert.True(sources[0].loop && sources[0].volume == 0.5f);
		manager.Play("Horn");
		Assert.True(sources[1].isPlaying);
		Assert.False(sources[0].isPlaying);
		// An unknown name only writes a warning to the log and plays nothing.
		manager.Play("Siren");
		Assert.Contains("Warning: Sound Siren is not found!", log.ToString());
	}

	[Fact]
	public void EffectsHideThemselvesSpawnCopiesAndScrollAndHelpersFindThePlayer()
	{
		var level = QuietLevel();
		var prefab = Engine.Prefab("Smoke");
		prefab.tag = "Effect";
		AutoDisablerScript disabler = null;
		ObjectInstantiateOnEnable spawner = null;
		AirEffectScript air = null;
		GameObject map = null;
		Engine.Build(() =>
		{
			disabler = new GameObject("Flash").AddComponent<AutoDisablerScript>();
			disabler.time = 1;
			spawner = new GameObject("Spawner").AddComponent<ObjectInstantiateOnEnable>();
			spawner.transform.position = new Vector3(3, 0, 0);
			spawner.obj = prefab;
			spawner.time = 0.5f;
			air = new GameObject("Air").AddComponent<AirEffectScript>();
			air.gameObject.AddComponent<MeshRenderer>();
			air.speed = 0.1f;
			map = new GameObject("MiniMap") { tag = "MiniMap" };
			map.AddComponent<MapCanvasController>();
			new GameObject("Plane").AddComponent<PlaneControllerHandler>();
		});
		Assert.Null(GameManager.instance.activePlayer);
		Engine.Run(1.1f);
		Assert.False(disabler.gameObject.activeSelf);
		// The player is unset before time runs and set afterwards, so one of the helper scripts
		// built here assigns it.
		Assert.Same(level.player, GameManager.instance.activePlayer);
		Assert.Equal(new Vector3(3, 0, 0), GameObject.FindGameObjectWithTag("Effect").transform.position);
		spawner.gameObject.SetActive(false);
		// Deactivating and reactivating the spawner triggers another enable. Two Effect objects
		// afterwards show each enable spawns a fresh copy.
		spawner.gameObject.SetActive(true);
		Engine.Run(0.5f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Effect").Length);
		Assert.Equal(1.5f, air.GetComponent<MeshRenderer>().material.mainTextureOffset.y, 2);
		Assert.Equal(6000f, map.GetComponent<MapCanvasController>().radarDistance);
	}
}
