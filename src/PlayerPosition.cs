using UnityEngine;

/// <summary>
/// On the dog. Puts it back at the object tagged DefaultPosition.
/// </summary>
public class PlayerPosition : MonoBehaviour
{
	public void SetPlayerPosition()
	{
		Transform defaultPosition = GameObject.FindWithTag(Tags.defaultPosition).transform;
		transform.position = defaultPosition.position;
		transform.rotation = defaultPosition.rotation;
	}
}
