using UnityEngine;

public class AnimalDialogueManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// The body is empty, so buttons wired here have no effect.
	/// </summary>
	public void BtnOnClick()
	{		
	}

}
