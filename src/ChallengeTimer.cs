using UnityEngine;

/// <summary>
/// The seconds allowed for a challenge level, and its objectives.
/// </summary>
public class ChallengeTimer : MonoBehaviour
{
	public float Timer;
	public string Objectives;
}
