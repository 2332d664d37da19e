using UnityEngine;

/// <summary>
/// Removes each checkpoint ring of the active level that the vehicle passes, then asks if any is left.
/// </summary>
public class DestroyRingsChallenge : MonoBehaviour
{
	public bool once = true;

	void OnTriggerEnter(Collider other)
	{
		if(once && other.transform.parent == ChallengeGameManager.instance.activeLevel.transform.GetChild(0)) {
			once = false;
			// Destroy would leave the ring in its holder, for the count below, until the frame ends.
			DestroyImmediate(other.gameObject);
			ChallengeGameManager.instance.isCheckPointEmpty();
		}
	}
}
