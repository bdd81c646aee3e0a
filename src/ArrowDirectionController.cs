using UnityEngine;

/// <summary>
/// The hint arrow, first child of the object tagged AlignedArrow. While shown it turns each frame
/// toward the quest object (tag Quest).
/// </summary>
public class ArrowDirectionController : MonoBehaviour
{
	public float rotateSpeed = 5f;

	void Update()
	{
		GameObject target = GameObject.FindWithTag(Tags.quest);
		if (target != null)
		{
			UtilityFunctions.lookAtTargetHorizontal(transform, target.transform, rotateSpeed);
		}
	}

	public void EnableHintArrow()
	{
		gameObject.SetActive(true);
	}

	public void HideArrow()
	{
		gameObject.SetActive(false);
	}
}
