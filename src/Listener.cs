/*
 * Draws a 500-pixel square button at the top-left and logs each click.
 */
using UnityEngine;

public class Listener : MonoBehaviour {

	public Listener () {}	

	void Start(){

	}

	void OnGUI(){
		if (
			GUI.Button (
				new Rect (5, 5, 500, 500), "I am a button"))
			print ("You clicked the button!");
	}

}
