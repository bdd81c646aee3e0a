/*
 * Tutorial version of the thief: it flees from the start, and its player contacts and its capture
 * advance the tutorial through ChallengeManager. Each delayed step checks
 * Variables.selectedTutorialID when it fires, so a step advances only if the tutorial is on that
 * step at that moment.
 */
using System;
using UnityEngine;
using EasyMobile;

public class TutorialThiefController : NPCEnemy
{
	bool isBusy,isRunStart;
	bool isDetected;
	bool isCaught;

	void Awake()
	{
		InitializeComponents();
		SetParameters(0.0075f, 0.02f);
		NPCAnim.LocomotionAnimation();
		NPCAnim.SetLocomotionSpeed(1.0f);
		isCaught = false;
		isBusy = false;
		// Starting as detected makes FixedUpdate flee from the first step.
		isDetected = true;
	}

	void Start()
	{
		eventHandler = GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ();
		GetPlayer();
	}

	void FixedUpdate()
	{
		if (!isBusy) 
		{
			if (isDetected)
			{
				RunAwayFromPlayer();
			} 
			else if (isRunStart)
			{
				NavigateRun ();
			}
		}
	}

	void OnTriggerEnter(Collider obj)
	{
		if (obj.transform.Equals(wayPoints[wayPointIndex]))
		{
			wayPointIndex++;
			// Same end-of-route rule as ThiefController, but with no challenge-failure handling.
			if (wayPointIndex.Equals(wayPoints.Length-1))
			{
				isBusy = true;
				NPCAnim.IdleAnimation();
			} 
		}

		// Every player contact during tutorial step 2 schedules another UpdateChaseTutorial call.
		if (obj.gameObject.Equals(playerObject) && Variables.selectedTutorialID.Equals (2)) 
		{
			Invoke ("UpdateChaseTutorial", 0.75f);
		}
	} 

	#region Tuorial Methods

	/// <summary>
	/// After capture, delayed calls fire at 1 s for the attack step, 2.5 s for the arrest
	/// animation, 7 s for the arrest step and, through ArrestTutorialLevel, 11 s for the finish
	/// step.
	/// </summary>
	public void getCaught()
	{
		if (!isCaught) {
			NPCAnim.FallDownAnimation ();
			SingeltonBase<SoundManager>.Instance.playHumanSound (3);
			NPCRigidbody.useGravity = false;
			NPCRigidbody.position = new Vector3 (NPCTransform.position.x, NPCTransform.position.y+0.002f, NPCTransform.position.z);
			Invoke ("AttackTutorialLevel", 1.0f);
			Invoke ("playGetArrestedAnimation", 2.5f);
			isCaught = true;
			isBusy = true;
			Invoke ("ArrestTutorialLevel", 7.0f);
		}

	}

	private void AttackTutorialLevel() {
		if (Variables.selectedTutorialID.Equals (3)) {
			StartCoroutine (eventHandler.HideAttackCallout ());
			SingletonForScripts<ChallengeManager>.Instance.UpdateTutorial (3);
		}
	}

	private void playGetArrestedAnimation()
	{
		NPCRigidbody.useGravity = true;
		NPCAnim.GetArrestedAnimation();
	}

	private void ArrestTutorialLevel() {
		if (Variables.selectedTutorialID.Equals(4)) {
			SingletonForScripts<ChallengeManager>.Instance.UpdateTutorial (4);
		}
		Invoke ("FinishTutorial", 4.0f);
		// The finish event is logged whatever tutorial step is selected.
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial:Finished");
	}

	private void UpdateChaseTutorial()
	{
		StartCoroutine (eventHandler.ShowAttackCallout ());
		SingletonForScripts<ChallengeManager>.Instance.UpdateTutorial (2);
		eventHandler.BlinkAttackButton ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Tutorial:AttackNow");
	}

	private void FinishTutorial() {
		if (Variables.selectedTutorialID.Equals(5)) {
			SingletonForScripts<ChallengeManager>.Instance.UpdateTutorial (5);
		}
	}
	#endregion
}
