using UnityEngine;

/// <summary>
/// On a quest object such as a thief, bag or bomb. Reports its objective to the ChallengeManager.
/// </summary>
public class ChallengeExecutionManager : MonoBehaviour
{
	public int objectiveID;

	public void completeChallenge()
	{
		SingletonForScripts<ChallengeManager>.Instance.UpdateChallenge(objectiveID);
	}
}
