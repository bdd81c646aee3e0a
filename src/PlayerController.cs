/*
 * Player subclass that sets speeds per selected character, steers on each physics step through
 * Player's navigation, and runs timed actions. Jump, MeleeAttack, Grab, DropBag and DefuseBomb set
 * isBusy to block normal navigation, then schedule SetFree by name with Invoke to release it. Jump
 * also runs as a coroutine that lifts the BoxCollider during the leap. The tutorial joystick quest
 * and the mouth actions coordinate through the static Variables and the singleton managers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : Player {

    public Transform mouth;

    float speed, backSpeed;
    float rotateSpeed;

    bool isBusy;
    bool isAttack, isJump;

    float regenerateEnergyDelay;
    float regenerateTimeStamp;

    float cameraSwitchDelay;
    float cameraSwitchTimeStamp;

    bool hasTakenTimeStamp;
    bool hasCameraSwitched;

    void Start()
    {
		
        regenerateEnergyDelay = 1.0f;
        regenerateTimeStamp = Time.time;

        cameraSwitchDelay = 15.0f;
        cameraSwitchTimeStamp = Time.time;

        InitializeJoystick();
        InitializeComponents();

		// IDs 0 to 3 pick increasing forward speeds. Any other ID leaves speed and backSpeed at
		// zero, so the player can turn but not translate. backSpeed is negative because
		// NavigatePlayer multiplies by |y|.
		if (UserPrefs.playerID.Equals(0))
		{
			speed = 0.085f;
			backSpeed = -0.0115f;
		} 
		else if(UserPrefs.playerID.Equals(1))
		{
			speed = 0.095f;
			backSpeed = -0.0122f;
		}
		else if(UserPrefs.playerID.Equals(2))
		{
			speed = 0.103f;
			backSpeed = -0.0127f;
		}
		else if(UserPrefs.playerID.Equals(3))
		{
			speed = 0.109f;
			backSpeed = -0.0133f;
		}

		rotateSpeed = 0.8f;
        IntializeParamters(speed, backSpeed, rotateSpeed);
        isBusy = false;
        isAttack = false;
        isJump = false;
        hasTakenTimeStamp = false;
        hasCameraSwitched = false;
    }

    void FixedUpdate()
    {
        if (!isBusy && !Variables.isPaused)
        {
            if (!UserPrefs.isTutorialFinished && !Variables.isJoystickMoved && Variables.selectedTutorialID.Equals(1))
            {
                // In tutorial 1, the first non-zero stick reading sets the flag so this block runs
                // once, reports the quest one second later, and zeroes the stick so NavigatePlayer
                // treats this step as centred.
                if (joystick.position.x != 0 || joystick.position.y != 0)
                {
                    Variables.isJoystickMoved = true;
                    Invoke("UpdateJoystickQuest",1.0f);
                    joystick.position.x = 0;
                    joystick.position.y = 0;
                }   
            }
            NavigatePlayer();
        }
        else if (isJump) {
            JumpNavigation();
        }
    }

    /// <summary>
    /// As an iterator, Jump does nothing unless it is started with StartCoroutine.
    /// </summary>
    public IEnumerator Jump() {
		float jumpTime = 1.1f;
		float noGravityTime = 1.1f;

        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.PLAYERATTACKSOUND);
		playerRigidbody.useGravity = false;
		isBusy = true;
        isJump = true;
        Variables.isPlayerJump = true;
        playerAnimation.JumpAnimation();

        BoxCollider collider = GetComponent<BoxCollider>();

		// Both delays are 1.1 s, so gravity returns at the same moment the busy and jump flags
		// clear.
		Invoke ("SetFree", jumpTime);
		Invoke("TurnOnGravity", noGravityTime);

		float colliderTranslateSpeed = 4.0f;
        float originalColliderY = collider.center.y;
		float colliderYOffset = originalColliderY;
		float targetColliderY = 2.1f;

        bool upDirection = true;

        // The loop ends when SetFree clears isJump. Meanwhile the collider centre rises at 4 units
        // per second up to 2.1, then sinks back; from a centre of 0.5, the rise takes (2.1 - 0.5)
        // / 4 = 0.4 s.
        while (isJump)
        {

            if (upDirection)
            {
                if (colliderYOffset < targetColliderY)
                {
                    collider.center = new Vector3(collider.center.x, colliderYOffset, collider.center.z);
                    colliderYOffset += Time.deltaTime * colliderTranslateSpeed;
                }
                else
                {
                    upDirection = false;
                }
            }
            else
            {
                if (colliderYOffset > originalColliderY)
                {
                    collider.center = new Vector3(collider.center.x, colliderYOffset, collider.center.z);
                    colliderYOffset -= Time.deltaTime * colliderTranslateSpeed;
                }
            }

            yield return new WaitForFixedUpdate();
        }

        // Restores the exact original centre, since the last stepped value can stop above it.
        collider.center = new Vector3(collider.center.x, originalColliderY, collider.center.z);
    }

	private void TurnOnGravity()
	{
		playerRigidbody.useGravity = true;
	}

	/// <summary>
	/// Shared release for every timed action. Invoke finds this method by its name string, so
	/// renaming it, TurnOnGravity or UpdateJoystickQuest breaks those delayed calls.
	/// </summary>
	private void SetFree()
	{
		isBusy = false;
        isJump = false;
        Variables.isPlayerJump = false;
	}

    private void MoveBackCamera()
    {
        GameObject.FindWithTag("Manager").GetComponent<CameraPositionController>().ResetCamera();
    }

    #region Action Invoke Methods
    public void MeleeAttack()
    {
		// Ignored while another action holds isBusy; the lock lasts 1.2 s.
		if (!isBusy) 
		{
			float unlockTime = 1.2f;
			isBusy = true;
			Attack ();
			Invoke ("SetFree", unlockTime);
		}
    }

    public void Grab()
    {
		if (!isBusy) 
		{
			float unlockTime = 2.8f;
			isBusy = true;
			playerAnimation.GrabAnimation();
            Invoke("SetFree", unlockTime);
		}
    }

    public void AttachWithMouth()
    {
        if (Variables.isBagArea && !Variables.isBagDropArea)
        {
            // With no picked item, the stored copy receives the attach call.
            if(Variables.pickedItem == null)
            {
                Variables.pickedItemCopy.GetComponent<BagController>().AttachBag();
            }
			else
			{
                Variables.pickedItem.GetComponent<BagController>().AttachBag();
            }
        }
    }

    public void DropBag() {
        if (!isBusy)
        {
            float unlockTime = 2.8f;
            isBusy = true;
            playerAnimation.GrabAnimation();
            Invoke("SetFree", unlockTime);
        }
    }

    public void DropAtTarget() {
        if (Variables.isBagDropArea)
        {
            Variables.pickedItem.GetComponent<BagController>().DropBag();
        }
    }

	public void DefuseBomb()
	{
		if (!isBusy) 
		{
			float unlockTime = 2.8f;
			isBusy = true;
			playerAnimation.GrabAnimation();
			Invoke("SetFree", unlockTime);
		}
	}

	public void DefuseWithMouth() {
		if (Variables.isBombArea) {
			Variables.defusedBomb.GetComponent<BombController> ().GetDefused ();
		}
	}
    #endregion

	/// <summary>
	/// Sent by TraficController when the fleeing car is caught; completes its challenge.
	/// </summary>
	public void ThiefCaptured()
	{
		GameObject.FindWithTag("Thief").GetComponent<ChallengeExecutionManager>().completeChallenge();
	}

	private void UpdateJoystickQuest(){
		SingletonForScripts<ChallengeManager>.Instance.UpdateTutorial (1);
	}

	public void PlayRunSound()
	{
		// Only fast locomotion plays the run sound; Speed is written by Player.NavigatePlayer.
		if (playerAnimation.CurrentAnimationBlendEquals("Speed") > 0.85f) {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.PLAYERRUNSOUND);
		}
	}

}
