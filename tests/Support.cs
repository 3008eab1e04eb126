using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine with the start's scenes registered.</summary>
public abstract class GameTest
{
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Engine.Reset();
		Scenes.Register();
		Console.SetOut(log);
	}

	protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	/// <summary>Launches with consent already given, so the menu loads at once.</summary>
	protected static void OpenMenu()
	{
		PlayerPrefs.SetInt("IsFirstTime", 1);
		Engine.LoadScene(0);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>From the menu into GamePlay with the given level.</summary>
	protected static LevelHandler OpenLevel(int id)
	{
		OpenMenu();
		MMHelperMethodsScript.Instance.ToSetLevelID(id);
		MMHelperMethodsScript.Instance.TriggerSceneWithName("GamePlay");
		Engine.Frame();
		return Find<LevelHandler>();
	}

	protected static TextMeshProUGUI DialogText => Scenes.DialogText;

	/// <summary>Level 0 of the start's GamePlay scene, its description emptied so the dialog stays free.</summary>
	protected static LevelHandler QuietLevel()
	{
		var level = OpenLevel(0);
		level.levelDes = "";
		return level;
	}

	protected static GPHelperMethodsScript GP => GPHelperMethodsScript.Instance;
	protected static AudioSource Music => GPSoundManager.Instance.GetComponent<AudioSource>();
	protected static AudioSource Effects => GPSoundManager.Instance.otherSource;

	/// <summary>A new object at a place, holding T.</summary>
	protected static T New<T>(string name, Vector3 at = default, Transform parent = null) where T : Component, new()
	{
		var go = Scenes.Make(name, parent);
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	protected static GameObject Prefab(string tag) => Engine.Prefab(tag).With(p => p.tag = tag);
	protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

	/// <summary>A trigger zone holding T, built as a scene would hold it; fields are set in setup.</summary>
	protected static T Zone<T>(Vector3 at, Action<T> setup = null) where T : MonoBehaviour, new()
	{
		T zone = null;
		Engine.Build(() =>
		{
			var go = new GameObject(typeof(T).Name);
			go.transform.position = at;
			go.AddComponent<SphereCollider>().isTrigger = true;
			zone = go.AddComponent<T>();
			setup?.Invoke(zone);
		});
		return zone;
	}

	/// <summary>A grounded enemy robot wired as its prefab is, started.</summary>
	protected static EnemyFireGroundedRobot Robot(Vector3 at, params Transform[] waypoints)
	{
		EnemyFireGroundedRobot robot = null;
		Engine.Build(() =>
		{
			var go = new GameObject("EnemyRobot");
			go.transform.position = at;
			go.AddComponent<Animator>();
			go.AddComponent<AudioSource>();
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<CapsuleCollider>();
			var sight = go.AddComponent<SphereCollider>();
			sight.isTrigger = true;
			sight.radius = 30;
			go.AddComponent<NavMeshAgent>().stoppingDistance = 10;
			go.AddComponent<EnemyRobotMover>();
			robot = go.AddComponent<EnemyFireGroundedRobot>();
			robot.enemyHealth = 100;
			robot.mainCanvas = Scenes.Make("Canvas", go.transform);
			robot.healthSlider = robot.mainCanvas.AddComponent<Slider>();
			robot.parachute = Scenes.Make("Parachute", go.transform);
			var shooter = go.AddComponent<EnemyRobotShooter>();
			shooter.wayPoint = new EnemyRobotShooter.WayPoints { wP = waypoints };
			shooter.isWalker = true;
			shooter.bulletParticle = Engine.Prefab("RobotBullet");
			shooter.bulletSpawnPoint = go.transform;
			shooter.bulletRate = 0.5f;
			shooter.gunSound = new AudioClip("RobotGun");
		});
		Engine.Frame();
		return robot;
	}
}

static class Wiring
{
	/// <summary>Sets fields on a component in one expression, as a scene file would.</summary>
	public static T With<T>(this T component, System.Action<T> setup)
	{
		setup(component);
		return component;
	}
}
