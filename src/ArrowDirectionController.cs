using UnityEngine;

/// <summary>
/// The hint arrow, first child of the object tagged AlignedArrow. While shown it turns each frame
/// toward the quest object (tag Quest) that was there when it was shown.
/// </summary>
public class ArrowDirectionController : MonoBehaviour
{
	public float rotateSpeed = 5f;

	private GameObject target;

	void Update()
	{
		if (target != null)
		{
			UtilityFunctions.lookAtTargetHorizontal(transform, target.transform, rotateSpeed);
		}
	}

	public void EnableHintArrow()
	{
		target = GameObject.FindWithTag(Tags.quest);
		gameObject.SetActive(true);
	}

	public void HideArrow()
	{
		gameObject.SetActive(false);
	}
}
