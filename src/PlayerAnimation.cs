/*
 * Thin wrapper over an Animator that keeps four mutually exclusive bool states: IsIdle,
 * IsLocomotion, IsTrack and IsJump. Each state method sets its own bool and clears the other
 * three. Grab, attack and hit clear all four and fire a trigger instead, and the Speed float
 * controls locomotion speed. Callers read state back through the two getters so they can skip
 * redundant writes.
 */
using UnityEngine;

public class PlayerAnimation {

    Animator playerAnim;

    public PlayerAnimation(Animator animator)
    {
        playerAnim = animator;
    }

    public bool CurrentAnimationEquals(string animationState)
    {
        // Player checks this before switching so it does not rewrite a state that is already on.
        return playerAnim.GetBool(animationState);
    }

    public float CurrentAnimationBlendEquals(string animationState)
    {
        // Returns the named float, for example Speed, which PlayerController.PlayRunSound compares
        // against 0.85.
        return playerAnim.GetFloat(animationState);
    }

    public void IdleAnimation()
    {
        playerAnim.SetBool("IsIdle", true);
        playerAnim.SetBool("IsLocomotion", false);
        playerAnim.SetBool("IsTrack", false);
        playerAnim.SetBool("IsJump", false);
    }

    public void LocomotionAnimation()
    {
        playerAnim.SetBool("IsLocomotion", true);
        playerAnim.SetBool("IsIdle", false);
        playerAnim.SetBool("IsTrack", false);
        playerAnim.SetBool("IsJump", false);
    }

    public void SetLocomotionSpeed(float speed)
    {
        playerAnim.SetFloat("Speed", speed);
    }

    public void TrackAnimation()
    {
        playerAnim.SetBool("IsLocomotion", false);
        playerAnim.SetBool("IsIdle", false);
        playerAnim.SetBool("IsTrack", true);
        playerAnim.SetBool("IsJump", false);
    }

    public void JumpAnimation() {
        playerAnim.SetBool("IsIdle", false);
        playerAnim.SetBool("IsLocomotion", false);
        playerAnim.SetBool("IsTrack", false);
        playerAnim.SetBool("IsJump", true);
    }

    public void GrabAnimation() {
        playerAnim.SetBool("IsIdle", false);
        playerAnim.SetBool("IsLocomotion", false);
        playerAnim.SetBool("IsTrack", false);
        playerAnim.SetBool("IsJump", false);
        // Because all four bools are cleared first, every state reads false after a one-shot
        // action until a state method sets one again.
        playerAnim.SetTrigger("IsGrab");
    }

    public void AttackAnimation() {
        playerAnim.SetBool("IsIdle", false);
        playerAnim.SetBool("IsLocomotion", false);
        playerAnim.SetBool("IsTrack", false);
        playerAnim.SetBool("IsJump", false);
        playerAnim.SetTrigger("IsAttack");
    }

    public void HitAnimation() {
        playerAnim.SetBool("IsIdle", false);
        playerAnim.SetBool("IsLocomotion", false);
        playerAnim.SetBool("IsTrack", false);
        playerAnim.SetBool("IsJump", false);
        playerAnim.SetTrigger("IsHit");
    }
}
