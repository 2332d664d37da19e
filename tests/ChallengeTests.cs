/*
 * Runs the console driver the way a player would. Start seeds RemoveAds, sends Console output to a
 * StringWriter, feeds the actions in as input lines and calls Program.Main, which consumes them
 * all. Each test then adds lines with Program.Act and checks the printed status lines, object
 * flags and PlayerPrefs. All of this state is static, so each test sets every preference it reads
 * before the scene is rebuilt.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

/// <summary>The scene's jobs; one class, as the engine's state is global.</summary>
public class ChallengeTests
{
	StringWriter output = new();
	string printed => output.ToString();
	static ChallengeGameManager manager => ChallengeGameManager.instance;
	static ChallengeUIManager ui => manager.ChallengeUIMan;

	void Start(int challenge, int unlocked, int removeAds, params string[] actions)
	{
		PlayerPrefs.SetInt("RemoveAds", removeAds);
		Console.SetOut(output);
		Console.SetIn(new StringReader(string.Join("\n", actions)));
		Program.Main(new[] { challenge.ToString(), unlocked.ToString() });
	}

	[Theory]
	[InlineData(0, "Level 0, Rings, Ring 1, Spawn, Car, Car Controls, Car Camera, Ground Map")]
	[InlineData(1, "Level 1, Rings, Ring 1, Ring 2, Spawn, Bike, Bike Controls, Bike Camera, Ground Map")]
	[InlineData(2, "Level 2, Rings, Ring 1, Ring 2, Ring 3, Spawn, Plane, Plane Controls, Throttle, Plane Camera, Air Map")]
	public void StartShowsTheSavedChallenge(int challenge, string shown)
	{
		Start(challenge, 0, 0);
		// Active objects print in creation order, so what falls between Vehicles and UI is only
		// the chosen level with its rings and spawn, its vehicle, controls, camera and map.
		Contains($", Vehicles, {shown}, UI, Instructions, Objectives |", printed);
		// Child 1 of the level is its spawn point, where the vehicle must stand.
		Equal(manager.activeLevel.transform.GetChild(1).position, manager.activePlayer.transform.position);
		Equal(manager.activeLevel.GetComponent<ChallengeTimer>().Objectives, ui.textbox.text);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void TheClockRunsAfterTheObjectivesAndLoses(int removeAds)
	{
		// A hundred seconds with the objectives open must not lose; level 0 allows 30 s, so 32 s
		// after closing them must.
		Start(0, 0, removeAds, "wait 100");
		False(ui.ChallengeFailedScreen.activeSelf);
		Program.Act("close");
		Program.Act("wait 32");
		True(!manager.playerVehicle.activeSelf && ui.ChallengeFailedScreen.activeSelf);
		Contains("sound: failed", printed);
		Equal(removeAds == 0, printed.Contains("interstitial 4"));
	}

	[Fact]
	public void ThePlaneTakesOffAtAThrottleOf001()
	{
		Start(2, 0, 0, "throttle 0.009");
		Contains("kinematic True", printed);
		Program.Act("throttle 0.01");
		EndsWith("kinematic False | unlocked 0 | time scale 1\n", printed);
		True(manager.activePlayer.transform.GetComponents<Behaviour>().All(b => b.enabled));
	}

	/// <summary>
	/// Passing challenge 1 with 1 unlocked raises the count to 2; passing challenge 0, already
	/// below the count, or challenge 3 with 3 unlocked leaves it as it was.
	/// </summary>
	[Theory]
	[InlineData(1, 1, 2, 0)]
	[InlineData(0, 1, 1, 0)]
	[InlineData(3, 3, 3, 1)]
	public void EveryRingPassedWinsAndUnlocksAfterTheHighest(int challenge, int unlocked, int unlockedAfter, int removeAds)
	{
		Start(challenge, unlocked, removeAds, "close");
		var rings = manager.activeLevel.transform.GetChild(0);
		for(int left = rings.childCount; left > 0; left--) {
			Program.Act("ring");
			Equal(left - 1, rings.childCount);
		}
		Program.Act("wait 100");
		True(ui.ChallengeClearedScreen.activeSelf && !ui.ChallengeFailedScreen.activeSelf);
		Equal(removeAds == 0, printed.Contains("interstitial 3"));
		Equal(unlockedAfter, PlayerPrefs.GetInt("UnlockedChallenges"));
	}

	[Fact]
	public void PauseHoldsTheClockUntilResume()
	{
		// With time scale 0, every frame of the wait gets zero delta time, so the clock cannot
		// advance until resume.
		Start(0, 0, 0, "close", "pause", "wait 100");
		True(manager.playerVehicle.activeSelf && ui.ChallengePauseScreen.activeSelf && Time.timeScale == 0);
		Contains("interstitial 2", printed);
		Program.Act("resume");
		Program.Act("wait 32");
		True(ui.ChallengeFailedScreen.activeSelf);
	}

	[Theory]
	[InlineData("restart", "ChallengeGamePlay")]
	[InlineData("home", "MainMenu")]
	public void RestartAndHomeLoadTheirScene(string action, string scene)
	{
		Start(0, 0, 0, "pause", action);
		Equal(1, Time.timeScale);
		Contains("Loading Screen", printed);
		Contains("load scene: " + scene, printed);
	}
}
