/*
 * Drives the challenge scene's overlays: the instruction, pause, result and loading screens, with
 * sounds played on the first AudioSource. Closing the instruction dialog starts the level timer
 * through the game manager. Restart and home reset the time scale, then load a scene
 * asynchronously behind the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ChallengeUIManager : MonoBehaviour
{
	public GameObject ChallengePauseScreen;
	public GameObject ChallengeClearedScreen;
	public GameObject ChallengeFailedScreen;
	public GameObject LoadingScreen;
	AsyncOperation loadScene;
	public AudioClip[] _audioClip;
	AudioSource[] _audioSource;
	public Text textbox;
	public GameObject instructionBox;
	string instructions;

	void Start()
	{
		_audioSource = GetComponents<AudioSource>();
		// Reads the game manager's activeLevel, so that manager's Start must already have picked
		// the level.
		showInstructions();
	} 
	public void OnPause()
	{
		PlayClip(0);

		// A time scale of 0 freezes physics and scaled time. Every exit path sets it back to 1,
		// because the value persists across scene loads.
		Time.timeScale=0;
		ChallengePauseScreen.SetActive(true);	
		if(PlayerPrefs.GetInt("RemoveAds")==0)
			ConsoliAds.Instance.ShowInterstitial(2);	
	}
	
	public void OnResume()
	{
		Time.timeScale=1;
		PlayClip(0);
		ChallengePauseScreen.SetActive(false);		
	}
	
	public void OnRestart()
	{
		PlayClip(0);

		Time.timeScale=1;
		deActiveAllScreens();
		StartCoroutine(Loading("ChallengeGamePlay"));		
	}

	public void PlayClip(int Clipno)
	{
		// Clip 0 plays on button presses, clip 1 on a cleared challenge and clip 2 on a failed
		// one.
		_audioSource[0].PlayOneShot(_audioClip[Clipno]);
	}
 	public void showInstructions()
	{
		instructionBox.SetActive(true);
		instructions = ChallengeGameManager.instance.activeLevel.GetComponent<ChallengeTimer>().Objectives.ToString();
		textbox.text = instructions;
	}
	public void CloseDialog()
	{
		instructionBox.SetActive(false);
		ChallengeGameManager.instance.StartTimerNow();
	}

	void deActiveAllScreens()
	{
		ChallengePauseScreen.SetActive(false);
		ChallengeClearedScreen.SetActive(false);
		ChallengeFailedScreen.SetActive(false);
	}
	
	public void GotoHome()
	{
		PlayClip(0);

		Time.timeScale=1;
		deActiveAllScreens();	
		StartCoroutine(Loading("MainMenu"));
	}
	
	public void LevelclearedScreen()
	{
		PlayClip(1);
		ChallengeClearedScreen.SetActive(true);		
	}
	
	public void LevelfailedScreen()
	{
		PlayClip(2);
		ChallengeFailedScreen.SetActive(true);		
	}

	IEnumerator Loading (string sceneName)
	{
		LoadingScreen.SetActive(true);
		loadScene = SceneManager.LoadSceneAsync(sceneName);
		// The loading screen stays up until the new scene replaces this one.
		yield return loadScene;
	}

}
