/*
 * Drives the challenge scene from the console. Main saves the challenge number and the unlocked
 * count from its two arguments in PlayerPrefs, builds the scene with Load, then passes each input
 * line to Act. Act maps the line's first word to a UI call, a throttle value, a ring pass or a run
 * of frames. It then runs a zero-second frame and prints the active objects and a few values.
 * Manager is shared by all three and replaced on each Load.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Aeroplane;

/// <summary>Plays the engine's part for the scene "ChallengeGamePlay".</summary>
public static class Program
{
	static ChallengeGameManager Manager;

	public static void Main(string[] args)
	{
		PlayerPrefs.SetInt("ActiveChallengeNum", int.Parse(args[0]));
		PlayerPrefs.SetInt("UnlockedChallenges", int.Parse(args[1]));
		Load();
		// The first pass acts on an empty line, which matches no case but still runs a frame and
		// prints the state of the fresh scene; the loop ends when ReadLine gives null at the end
		// of input.
		for(var line = ""; line != null; line = Console.ReadLine())
			Act(line);
	}

	public static void Act(string line)
	{
		var action = line.Split(' ');
		var ui = Manager.ChallengeUIMan;
		switch(action[0]) {
			case "close": ui.CloseDialog(); break;
			case "pause": ui.OnPause(); break;
			case "resume": ui.OnResume(); break;
			case "restart": ui.OnRestart(); break;
			case "home": ui.GotoHome(); break;
			case "throttle": Manager.throttle.GetComponent<Scrollbar>().value = float.Parse(action[1]); break;
			case "ring":
				// Child 0 of the active level is its ring holder, and each pass sends its current
				// first ring, so rings go in order; once the holder is empty nothing is sent.
				var rings = Manager.activeLevel.transform.GetChild(0);
				if(rings.childCount > 0)
					Manager.activePlayer.SendMessage("OnTriggerEnter", rings.GetChild(0).GetComponent<Collider>());
				break;
			case "wait":
				// Advances in frames of 0.1 s, so "wait 32" runs about 320 frames, enough to run
				// out a 30 s clock.
				for(var left = float.Parse(action[1]); left > 0; left -= 0.1f)
					Engine.Frame(0.1f);
				break;
		}
		Engine.Frame(0);
		Console.WriteLine($"{string.Join(", ", Engine.Active.Select(o => o.name))} | kinematic {Manager.activePlayer.GetComponent<Rigidbody>().isKinematic} | unlocked {PlayerPrefs.GetInt("UnlockedChallenges")} | time scale {Time.timeScale}");
		// A restart asks for this scene and rebuilds it here; any other scene name is only printed
		// and recorded.
		if(Engine.sceneAsked == "ChallengeGamePlay")
			Load();
	}

	static void Load()
	{
		Engine.NewScene();
		Manager = new GameObject("Manager").AddComponent<ChallengeGameManager>();
		Manager.gameObject.AddComponent<LevelTimer>();
		Manager.gameObject.AddComponent<AudioSource>();
		Manager.challengeLevel = new GameObject("Levels");
		Manager.playerVehicle = new GameObject("Vehicles");
		// Level i gets vehicle kinds[i], so level 3 reuses the car; its clock of 30 + 10 * 3 = 60
		// s and its four rings make it the longest.
		var kinds = new[] { "Car", "Bike", "Plane", "Car" };
		for(int i = 0; i < 4; i++) {
			var level = Make("Level " + i, Manager.challengeLevel).AddComponent<ChallengeTimer>();
			level.Timer = 30 + 10 * i;
			level.Objectives = $"Pass {i + 1} ring(s) in {level.Timer} s";
			var rings = Make("Rings", level.gameObject, true);
			for(int ring = 1; ring <= i + 1; ring++)
				Make("Ring " + ring, rings, true).AddComponent<Collider>();
			Make("Spawn", level.gameObject, true).transform.position = new(10 * i, 0, 5);
			var vehicle = Make(kinds[i], Manager.playerVehicle);
			vehicle.AddComponent<DestroyRingsChallenge>();
			var body = vehicle.AddComponent<Rigidbody>();
			if(i == 1)
				vehicle.AddComponent<BikeControl>();
			else if(i == 2) {
				vehicle.AddComponent<AeroplaneController>();
				vehicle.AddComponent<AeroplaneUserControl4Axis>().enabled = false;
				body.isKinematic = true;
				body.constraints = RigidbodyConstraints.FreezeAll;
			}
			else
				vehicle.AddComponent<RCC_CarControllerV3>();
		}
		Manager.playerControls = kinds.Take(3).Select(kind => Make(kind + " Controls")).ToArray();
		Manager.throttle = Make("Throttle", Manager.playerControls[2], true);
		Manager.throttle.AddComponent<Scrollbar>();
		Manager.rcc_cam = Make("Car Camera");
		Manager.rcc_cam.AddComponent<RCC_Camera>().enabled = false;
		Manager.bike_cam = Make("Bike Camera");
		Manager.plane_cam = Make("Plane Camera");
		Manager.Map = new[] { Make("Ground Map"), Make("Air Map") };
		var ui = Manager.ChallengeUIMan = new GameObject("UI").AddComponent<ChallengeUIManager>();
		ui.gameObject.AddComponent<AudioSource>();
		ui._audioClip = new[] { "click", "cleared", "failed" }.Select(name => new AudioClip { name = name }).ToArray();
		ui.ChallengePauseScreen = Make("Pause Screen");
		ui.ChallengeClearedScreen = Make("Cleared Screen");
		ui.ChallengeFailedScreen = Make("Failed Screen");
		ui.LoadingScreen = Make("Loading Screen");
		ui.instructionBox = Make("Instructions");
		ui.textbox = Make("Objectives", ui.instructionBox, true).AddComponent<Text>();
		Engine.Frame(0);
	}

	/// <summary>
	/// Objects start inactive unless asked, so a child marked active still stays hidden until every
	/// ancestor is active.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = false)
	{
		var made = new GameObject(name);
		made.transform.SetParent(parent?.transform);
		made.SetActive(active);
		return made;
	}
}
