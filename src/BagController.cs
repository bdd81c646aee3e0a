using UnityEngine;

/// <summary>
/// A stolen bag. The dog entering its trigger lets AttachWithMouth pick it up; carried into the drop
/// area (tag Target), DropAtTarget puts it down and completes its quest.
/// </summary>
public class BagController : MonoBehaviour
{
	private bool isCarried;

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

	// Put in the dog's mouth, as its child, so it goes where the mouth goes while carried.
	public void AttachBag()
	{
		Transform mouth = GameObject.FindWithTag(Tags.player).GetComponent<PlayerController>().mouth;
		transform.SetParent(mouth);
		transform.position = mouth.position;
		transform.rotation = mouth.rotation;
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
