using UnityEngine;

/// <summary>
/// A stolen bag. The dog entering its trigger lets AttachWithMouth pick it up; carried into the drop
/// area (tag Target), DropAtTarget puts it down and completes its quest.
/// </summary>
public class BagController : MonoBehaviour
{
	private bool isCarried;
	private Transform mouth;

	void OnTriggerEnter(Collider obj)
	{
		if (obj.CompareTag(Tags.player) && !isCarried)
		{
			Variables.isBagArea = true;
			Variables.pickedItemCopy = gameObject;
		}
		else if (obj.CompareTag(Tags.target) && isCarried)
		{
			Variables.isBagDropArea = true;
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if (obj.CompareTag(Tags.player) && !isCarried)
		{
			Variables.isBagArea = false;
		}
		else if (obj.CompareTag(Tags.target) && isCarried)
		{
			Variables.isBagDropArea = false;
		}
	}

	// Held in the dog's mouth while carried.
	void LateUpdate()
	{
		if (isCarried)
		{
			transform.position = mouth.position;
			transform.rotation = mouth.rotation;
		}
	}

	public void AttachBag()
	{
		mouth = GameObject.FindWithTag(Tags.player).GetComponent<PlayerController>().mouth;
		transform.SetParent(mouth);
		isCarried = true;
		Variables.pickedItem = gameObject;
	}

	public void DropBag()
	{
		transform.SetParent(null);
		isCarried = false;
		Variables.pickedItem = null;
		Variables.pickedItemCopy = null;
		Variables.isBagArea = false;
		Variables.isBagDropArea = false;
		GetComponent<ChallengeExecutionManager>().completeChallenge();
	}
}
