/*
 * Enemy NPC that runs one of three scripted routines chosen from its GameObject name, flees once
 * the player touches it, and on capture falls, is arrested by a spawned policeman and completes
 * the challenge. FixedUpdate picks the routine from flags set by Awake and OnTriggerEnter, and
 * isBusy stops all of it once the route ends or the thief is caught.
 */
using System;
using EasyMobile;
using UnityEngine;

public class ThiefController : NPCEnemy {

    bool isBusy;
    bool isBombStart,isRunStart,isGatethrough;
    bool isDetected;
    bool isCaught;

    public bool IsBusy
    {
        get 
        {
            return isBusy;
        }
    }

	void Awake () {
        InitializeComponents();
        SetParameters(0.0075f, 0.031f);
        isCaught = false;
		isBusy = false;
		isDetected = false;
        // A name without any of the three markers leaves every start flag false, so FixedUpdate
        // moves the thief only after detection.
        if (name.Contains("BombCriminal"))
        {
            isBombStart = true;
        }
        else if (name.Contains("RunCriminal"))
        {
            isRunStart = true;
        }
        else if (name.Contains("IllegalCriminal"))
        {
            isGatethrough = true;
        }
	}

    void Start()
    {
        GetPlayer();
    }

    void FixedUpdate()
    {
		if (!isBusy) 
		{
			// Fleeing takes priority over every scripted routine.
			if (isDetected)
			{
				RunAwayFromPlayer();
			}
			else if (isBusy)
			{
				Navigate ();
			} 
			else if (isBombStart)
			{
				NavigateBomb ();
			}
			else if (isRunStart)
			{
				NavigateRun ();
			}
			else if (isGatethrough)
			{
				GatethroughRun ();
			}
		}
    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.transform.Equals(wayPoints[wayPointIndex]))
        {
            wayPointIndex++;
            // With five waypoints, touching waypoints[3] makes the index 4, which equals Length-1,
            // so the thief stops.
            if (wayPointIndex.Equals(wayPoints.Length-1))
            {
                isBusy = true;
                NPCAnim.IdleAnimation();
                if (Variables.isChallengeOn) 
				{
					Variables.isThiefEscaped = true;
					GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().StopTimerOnFailure ();
				}
            } 
        }

        if (obj.CompareTag("Player") )
        {
			// The first contact switches the thief to fleeing for good by clearing the scripted
			// flags.
			if(!isDetected)
			{
				isDetected = true;
				isBombStart = false;
				isRunStart = false;
				isGatethrough = false;
			}
			// With those flags cleared, all three blocks run on each contact, and the locomotion
			// call comes last.
			if (!isBombStart) {
				NPCAnim.DeployBombRunAnimation ();
				NPCAnim.SetLocomotionSpeed (1.0f);
			}
			if (!isRunStart) {
				NPCAnim.LocomotionAnimation ();
				NPCAnim.SetLocomotionSpeed (1.0f);
			}
			if (!isGatethrough) {
				NPCAnim.LocomotionAnimation ();
				NPCAnim.SetLocomotionSpeed (1.0f);
			}
        }
    } 


    public void getCaught()
    {
		// isCaught limits the capture to one run, and isBusy halts FixedUpdate movement.
		if (!isCaught) {
			NPCAnim.FallDownAnimation ();
			SingeltonBase<SoundManager>.Instance.playHumanSound (3);
			NPCRigidbody.useGravity = false;
			NPCRigidbody.position = new Vector3 (NPCTransform.position.x, NPCTransform.position.y+0.002f, NPCTransform.position.z);
			Invoke ("playGetArrestedAnimation", 2.5f);
			isCaught = true;
			isBusy = true;

			// The policeman spawns 0.1 units along world z from playerTransform.
			Vector3 tempPlayerTransform = new Vector3 (playerTransform.position.x, playerTransform.position.y, playerTransform.position.z + 0.1f);
			GameObject policeman = (GameObject)Instantiate (Resources.Load ("NPC/PoliceManSpawn"), tempPlayerTransform , Quaternion.identity);
			policeman.GetComponent<PoliceManController> ().setTarget (this.gameObject);

			Invoke ("completeChallenge", 7.0f);
		
		}

    }

	private void playGetArrestedAnimation()
	{
		NPCRigidbody.useGravity = true;
		NPCAnim.GetArrestedAnimation();
	}

	private void completeChallenge()
	{
		// If the tutorial flag is unset, no challenge is completed.
		if (UserPrefs.isTutorialFinished) {
			GetComponent<ChallengeExecutionManager> ().completeChallenge ();
		} 
	}
}
