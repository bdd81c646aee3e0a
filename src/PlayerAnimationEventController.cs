/*
 * Remembers the last thief that entered the dog's trigger and catches it when onJumpAttack runs,
 * provided it is closer than 0.0275 units.
 */
using UnityEngine;

public class PlayerAnimationEventController : MonoBehaviour {

    public GameObject victim;

    const float attackDistance = 0.0275f;

    void Start()
    {
        victim = null;
    }

    /// <summary>
    /// A thief touching the dog becomes the victim of its next jump attack.
    /// </summary>
    void OnTriggerEnter(Collider obj)
    {
        if (obj.GetComponent<ThiefController>() != null || obj.GetComponent<TutorialThiefController>() != null)
        {
            victim = obj.gameObject;
        }
    }

    public void onJumpAttack() {

        // The victim is never cleared after a catch or exit, so this distance check alone decides
        // whether the remembered thief can be caught.
        if (victim != null && Vector3.Distance(transform.position, victim.transform.position) < attackDistance ) {
			// The victim must carry the controller that matches this flag, otherwise GetComponent
			// returns null.
			if (UserPrefs.isTutorialFinished) 
			{
				victim.GetComponent<ThiefController> ().getCaught ();
			} 
			else
			{
				victim.GetComponent<TutorialThiefController> ().getCaught ();
			}
        }
    }
}
