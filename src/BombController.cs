using UnityEngine;

/// <summary>
/// A planted bomb. The dog entering its trigger lets DefuseWithMouth defuse it, which completes its quest.
/// </summary>
public class BombController : MonoBehaviour
{
	private bool isDefused;

	void OnTriggerEnter(Collider obj)
	{
		if (obj.CompareTag(Tags.player) && !isDefused)
		{
			Variables.isBombArea = true;
			Variables.defusedBomb = gameObject;
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if (obj.CompareTag(Tags.player))
		{
			Variables.isBombArea = false;
		}
	}

	public void GetDefused()
	{
		isDefused = true;
		Variables.isBombArea = false;
		GetComponent<ChallengeExecutionManager>().completeChallenge();
	}
}
