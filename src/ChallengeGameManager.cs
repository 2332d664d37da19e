/*
 * Sets up a challenge scene from a saved challenge index. The index picks a child under the level
 * root and the child at the same position under the vehicle root. The vehicle is placed at the
 * level's spawn child. The matching controls, camera and minimap are then turned on by checking
 * which controller component the vehicle carries. Start runs these steps in a fixed order because
 * each later step reads activeLevel or activePlayer set by an earlier one. Other scripts report
 * the result through isCheckPointEmpty and ChallengeGameOver, which stop the timer, hide the
 * vehicles, update unlock progress and schedule the result screen and ads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets;
using UnityStandardAssets.Vehicles.Aeroplane;

public class ChallengeGameManager : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake so other scripts' Start methods, such as the UI manager's instruction
	/// lookup, can reach this manager.
	/// </summary>
	public static ChallengeGameManager instance;
	public GameObject playerVehicle;
	public GameObject challengeLevel;
	public GameObject[] playerControls;
	public GameObject activePlayer;
	public GameObject activeLevel;
	public GameObject rcc_cam, bike_cam, plane_cam;
	public ChallengeUIManager ChallengeUIMan;
	public GameObject throttle;
	public float TargetTime;
	/// <summary>
	/// Makes the plane release below run once, on the first frame the throttle scrollbar reaches
	/// 0.01.
	/// </summary>
	bool flyOnce = true;
	LevelTimer TimerScript;
	/// <summary>
	/// The same index selects both the level child and the vehicle child, so both roots must list
	/// their children in matching order.
	/// </summary>
	int challengeActivateNo;
	public GameObject[] Map;
	
    void Awake()
	{
		instance = this;
		TimerScript = GetComponent <LevelTimer>();

	}
	
	void Start()
	{
		ActivateChallengeLevel();
		ActivatePlayerVehicle();
		ActivateController();
		SetCameraTarget();
		SetMapCamera(); 
	}
	
	void Update()
	{
		if(throttle.GetComponent<Scrollbar>().value >=0.01f && flyOnce) {
			flyOnce = false;
			activePlayer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			activePlayer.GetComponent<Rigidbody>().isKinematic = false;
			activePlayer.GetComponent<AeroplaneUserControl4Axis>().enabled = true;
		}

	}
	
	void ActivateChallengeLevel()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first challenge loads by default.
		challengeActivateNo = PlayerPrefs.GetInt("ActiveChallengeNum");
		activeLevel = challengeLevel.transform.GetChild(challengeActivateNo).gameObject;
		activeLevel.SetActive(true);
		TargetTime = activeLevel.GetComponent<ChallengeTimer>().Timer;
		TimerScript.StartTimer(TargetTime);
	}
	
	void ActivatePlayerVehicle()
	{
		activePlayer = playerVehicle.transform.GetChild(challengeActivateNo).gameObject;
		activePlayer.SetActive(true);
		// Child 1 of the level is the spawn point, and child 0 holds the checkpoints read by
		// isCheckPointEmpty.
		activePlayer.transform.position = activeLevel.transform.GetChild(1).transform.position;
		activePlayer.transform.rotation = activeLevel.transform.GetChild(1).transform.rotation;
	}

	public void isCheckPointEmpty()
	{
		// Win once the checkpoint container has no children left; otherwise re-arm the vehicle's
		// ring flag so the next ring can report.
		if(activeLevel.transform.GetChild(0).childCount == 0) {
			ChallengeGameOver("win");
			return;
		}
		else 
			activePlayer.GetComponent<DestroyRingsChallenge>().once = true;
	}
	
	public void ChallengeGameOver(string status)
	{
		TimerScript.stop = true;
		DisAbleAllPlayers();

		if(status == "win") {
			// The result screen is delayed by 0.3 seconds and the ad by 1 second, so the screen
			// appears before the ad.
			Invoke("CallLevelCleared",0.3f);
			// Progress advances only when the highest unlocked challenge is won. For example, with
			// Unlocked 1 and Active 1 it becomes 2, while replaying challenge 0 leaves it at 1;
			// index 3 never advances further.
			if(PlayerPrefs.GetInt("UnlockedChallenges") == PlayerPrefs.GetInt("ActiveChallengeNum") && PlayerPrefs.GetInt("ActiveChallengeNum") != 3) {
				PlayerPrefs.SetInt("UnlockedChallenges", PlayerPrefs.GetInt("ActiveChallengeNum") + 1);
			}
			if(PlayerPrefs.GetInt("RemoveAds")==0)
				Invoke("ShowChallengeClearedAd",1);	
		}
		else 
		if(status == "lose") {
			Invoke("CallLevelFailed",0.3f);
			if(PlayerPrefs.GetInt("RemoveAds")==0)
				Invoke("ShowChallengeFailedAd",1);	
		}

	}

	void ActivateController()
	{
		// The component checks choose playerControls index 0 for a car, 1 for a bike and 2 for a
		// plane.
		if(activePlayer.GetComponent<RCC_CarControllerV3>() != null) {
			playerControls[0].SetActive(true);
			activePlayer.GetComponent<RCC_CarControllerV3>().canControl = true;
		}
		else 
		if(activePlayer.GetComponent<BikeControl>() != null) { 
			playerControls[1].SetActive(true);
			activePlayer.GetComponent<BikeControl>().activeControl = true;
		}
		else 
		if(activePlayer.GetComponent<AeroplaneController>() != null) { 
			playerControls[2].SetActive(true);
			activePlayer.GetComponent<AeroplaneController>().m_Rigidbody = activePlayer.GetComponent<Rigidbody>();
		}
	}
	
	void SetCameraTarget()
	{
		if(activePlayer.GetComponent<RCC_CarControllerV3>() != null) {
			rcc_cam.SetActive(true);
			rcc_cam.GetComponent<RCC_Camera>().enabled = true;
		}
		else 
		if(activePlayer.GetComponent<BikeControl>() != null) {
			bike_cam.SetActive(true);
			playerControls[1].SetActive(true);
		}
		else 
		if(activePlayer.GetComponent<AeroplaneController>() != null) {
			playerControls[2].SetActive(true);
			plane_cam.SetActive(true);
		}
	}

	void SetMapCamera()
	{
		// The plane gets Map[1]; every other vehicle gets Map[0].
		if(activePlayer.GetComponent<AeroplaneController>() != null) {
			Map[1].SetActive(true);
		}
		else
			Map[0].SetActive(true);		
	}
	
	public void StartTimerNow()
	{
		TimerScript.stop = false;
	}
	
	void CallLevelCleared()
	{
		ChallengeUIMan.LevelclearedScreen();
	}

	void CallLevelFailed()
	{
		ChallengeUIMan.LevelfailedScreen();
	}

	void ShowChallengeClearedAd()
	{
		ConsoliAds.Instance.ShowInterstitial(3);	
	}

	void ShowChallengeFailedAd()
	{
		ConsoliAds.Instance.ShowInterstitial(4);	
	}

	public void DisAbleAllPlayers()
	{
		// Deactivating the root hides every vehicle child, not only the active one, and it also
		// silences this object's AudioSource.
		playerVehicle.gameObject.SetActive(false);
		GetComponent<AudioSource>().enabled = false;
	}
	
}
