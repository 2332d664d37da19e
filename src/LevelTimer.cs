using UnityEngine;

/// <summary>
/// Counts down the challenge's time once the objectives are closed; the challenge is lost when it is up.
/// </summary>
public class LevelTimer : MonoBehaviour
{
	public bool stop = true;
	float timeLeft;

	public void StartTimer(float seconds)
	{
		timeLeft = seconds;
	}

	void Update()
	{
		if(stop)
			return;
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0)
			ChallengeGameManager.instance.ChallengeGameOver("lose");
	}
}
