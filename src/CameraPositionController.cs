using UnityEngine;

/// <summary>
/// On the Manager. Moves the main camera to a challenge area's view (the children of the object
/// tagged CameraPositions, in area order), to the tutorial thief, and back to where it started.
/// </summary>
public class CameraPositionController : SingletonForScripts<CameraPositionController>
{
	private Vector3 defaultPosition;
	private Quaternion defaultRotation;

	void Start()
	{
		Transform cameraTransform = Camera.main.transform;
		defaultPosition = cameraTransform.position;
		defaultRotation = cameraTransform.rotation;
	}

	public void SetCameraPosition()
	{
		Transform view = GameObject.FindWithTag(Tags.cameraPositions).transform.GetChild(Variables.currentChallengeArea);
		Transform cameraTransform = Camera.main.transform;
		cameraTransform.position = view.position;
		cameraTransform.rotation = view.rotation;
	}

	/// <summary>
	/// Turns the camera to look at the tutorial thief.
	/// </summary>
	public void SetTutorialCamera()
	{
		Transform thief = FindObjectOfType<TutorialThiefController>().transform;
		Transform cameraTransform = Camera.main.transform;
		cameraTransform.rotation = Quaternion.LookRotation(thief.position - cameraTransform.position);
	}

	public void ResetCamera()
	{
		Transform cameraTransform = Camera.main.transform;
		cameraTransform.position = defaultPosition;
		cameraTransform.rotation = defaultRotation;
	}
}
