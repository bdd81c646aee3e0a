/*
 * Script singleton offering registerForChallenge, which takes a GameObject.
 */
using UnityEngine;

public class ChallengeManagerInterface : SingletonForScripts <ChallengeManagerInterface> {
	public void registerForChallenge(GameObject obj) {}
}
