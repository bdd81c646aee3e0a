/*
 * Base player behaviour that turns joystick deflection into Rigidbody movement and Animator state.
 * A subclass calls InitializeJoystick, InitializeComponents and IntializeParamters before
 * NavigatePlayer or JumpNavigation run, because both read joystick, playerRigidbody,
 * playerAnimation and the speeds; PlayerController.Start does this. NavigatePlayer handles
 * walking, turning and idle on each fixed step, and JumpNavigation is the reduced version used
 * while airborne.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour {

    protected EasyMobileJoystick joystick;       /* General purpose Joystick for the Player */
	protected EventHandler eventHandler;

    protected GameObject playerObject;          /* Main Player Object Reference used for object ID */
    protected Transform playerTransform;        /* Transform of the player */
    protected Rigidbody playerRigidbody;        /* Rigidbody attached to the player mesh */

    protected PlayerAnimation playerAnimation; /* Player Animation Controller */
    protected PlayerEnergy playerEnergy; /* Player Energy */

    float moveSpeed;
    float moveBackSpeed;
    float turnSpeed;
    Vector3 restrictedRotationY;
    float energyDepletionInterval;
    float energyDepletionTimeStamp;

    public void InitializeJoystick()
    {
        // Requires an object tagged Joystick that carries EasyMobileJoystick; without one,
        // FindWithTag returns null and this line throws.
        joystick = GameObject.FindWithTag("Joystick").GetComponent<EasyMobileJoystick>();
    }

    public void InitializeComponents() {
        playerObject = base.gameObject;
        playerTransform = base.transform;
        playerRigidbody = GetComponent<Rigidbody>();
        playerAnimation = new PlayerAnimation(GetComponent<Animator>());
        playerEnergy = new PlayerEnergy(100);
		// Likewise requires an object tagged Hud that carries an EventHandler.
		eventHandler = GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ();
    }

    public void IntializeParamters(float speed, float moveBackSpeed, float turnSpeed)
    {
        moveSpeed = speed;
        this.turnSpeed = turnSpeed;
        this.moveBackSpeed = moveBackSpeed;
        energyDepletionInterval = 0.5f;
        energyDepletionTimeStamp = Time.time;
    }

    public void NavigatePlayer()
    {
        // Both axes strictly inside -0.1 to 0.1 count as a centred stick. An axis reading of
        // exactly ±0.1 matches neither this test nor the deflection tests below, so that axis has
        // no effect for the step.
        if (joystick.position.y > -0.1f && joystick.position.y < 0.1f && joystick.position.x > -0.1f && joystick.position.x < 0.1f)
		{
			if(!playerAnimation.CurrentAnimationEquals("IsIdle"))
			{
            	playerAnimation.IdleAnimation();
			}
        }
        else
        {
            if (joystick.position.y > 0.1f)
            {
				if(!playerAnimation.CurrentAnimationEquals("IsLocomotion"))
				{
                	playerAnimation.LocomotionAnimation();
				}
                playerAnimation.SetLocomotionSpeed(UtilityFunctions.scale(0.1f, 1.0f, 0.6f, 1.0f, joystick.position.y));
                // Displacement per step is forward × fixedDeltaTime × moveSpeed × |y|; for
                // example, speed 0.085, a 0.02 s step and y = 0.5 give 0.085 × 0.02 × 0.5 =
                // 0.00085 units.
                playerRigidbody.MovePosition(playerTransform.position + playerTransform.forward * Time.fixedDeltaTime * moveSpeed * Mathf.Abs(joystick.position.y));
            } else if (joystick.position.y < -0.1f)
            {
				if(!playerAnimation.CurrentAnimationEquals("IsLocomotion"))
				{
                	playerAnimation.LocomotionAnimation();
				}
                playerAnimation.SetLocomotionSpeed(UtilityFunctions.scale(-1f, -0.1f,0.0f, 0.4f, joystick.position.y));
                // |y| keeps this factor positive, so moving backwards relies on moveBackSpeed
                // being negative, as PlayerController passes it: -0.0115 × 0.02 × 1 = -0.00023
                // units at full pull.
                playerRigidbody.MovePosition(playerTransform.position + playerTransform.forward * Time.fixedDeltaTime * moveBackSpeed * Mathf.Abs(joystick.position.y));
            }
            
            // Going forward with the stick centred horizontally multiplies by the identity
            // rotation, which leaves the heading unchanged.
            if (joystick.position.x > -0.1f && joystick.position.x < 0.1f && joystick.position.y > 0.1f)
            {
                playerRigidbody.MoveRotation(playerRigidbody.rotation * Quaternion.Euler(Vector3.zero));
            }
            else if (joystick.position.x > 0.1f || joystick.position.x < -0.1f)
            {
				// A sideways push alone also selects locomotion, so turning on the spot is
				// animated.
				if(!playerAnimation.CurrentAnimationEquals("IsLocomotion"))
				{
                	playerAnimation.LocomotionAnimation();
				}
                // Normalizing reduces the vector to (0, 1, 0) or (0, -1, 0), so x only picks the
                // turn direction. Stick strength enters through the scale factor times turnSpeed,
                // in degrees per step because Quaternion.Euler takes degrees.
                restrictedRotationY.Set(0, joystick.position.x, 0);
                playerRigidbody.MoveRotation(playerRigidbody.rotation * Quaternion.Euler(restrictedRotationY.normalized * turnSpeed * UtilityFunctions.scale(0.1f, 1.0f, 0.5f, 1.0f, Mathf.Abs(joystick.position.x))));
            }
        }
    }

    public void JumpNavigation()
    {
        // Airborne steering uses the same formulas as NavigatePlayer but allows only forward
        // travel and turning, with no backward travel and no animation changes.
        if (joystick.position.y > 0.1f)
        {
            playerRigidbody.MovePosition(playerTransform.position + playerTransform.forward * Time.fixedDeltaTime * moveSpeed * Mathf.Abs(joystick.position.y));
        }

        if (joystick.position.x > 0.1f || joystick.position.x < -0.1f)
        {
            restrictedRotationY.Set(0, joystick.position.x, 0);
            playerRigidbody.MoveRotation(playerRigidbody.rotation * Quaternion.Euler(restrictedRotationY.normalized * turnSpeed * UtilityFunctions.scale(0.1f, 1.0f, 0.5f, 1.0f, Mathf.Abs(joystick.position.x))));
        }
    }

    public void Attack() {
        // Skips the trigger when the animator already reports this parameter as set.
        if (!playerAnimation.CurrentAnimationEquals("IsAttack"))
        {
            playerAnimation.AttackAnimation();
        }
    }

    public void GetHit() {
        if (!playerAnimation.CurrentAnimationEquals("IsHit"))
        {
            playerAnimation.HitAnimation();
        }
    }

    private void restartGamePlay()
    {
        Application.LoadLevel("PoliceDog_Sim");
    }

    public void playAttackSound() {
        // Routes the sound through the GameManager singleton's sound state instead of playing a
        // clip here.
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.PLAYERATTACKSOUND);
    }
}
