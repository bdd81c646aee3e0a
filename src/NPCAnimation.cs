using UnityEngine;

/// <summary>
/// Wraps a person's Animator, in the style of PlayerAnimation. The state methods keep at most one of
/// IsIdle, IsLocomotion and IsBombRun true; falling and the arrest are one-shot triggers.
/// </summary>
public class NPCAnimation {

    Animator npcAnim;

    public NPCAnimation(Animator animator)
    {
        npcAnim = animator;
    }

    public void IdleAnimation()
    {
        npcAnim.SetBool("IsIdle", true);
        npcAnim.SetBool("IsLocomotion", false);
        npcAnim.SetBool("IsBombRun", false);
    }

    public void LocomotionAnimation()
    {
        npcAnim.SetBool("IsIdle", false);
        npcAnim.SetBool("IsLocomotion", true);
        npcAnim.SetBool("IsBombRun", false);
    }

    /// <summary>
    /// Running while carrying the bomb.
    /// </summary>
    public void DeployBombRunAnimation()
    {
        npcAnim.SetBool("IsIdle", false);
        npcAnim.SetBool("IsLocomotion", false);
        npcAnim.SetBool("IsBombRun", true);
    }

    public void SetLocomotionSpeed(float speed)
    {
        npcAnim.SetFloat("Speed", speed);
    }

    public void FallDownAnimation()
    {
        npcAnim.SetBool("IsIdle", false);
        npcAnim.SetBool("IsLocomotion", false);
        npcAnim.SetBool("IsBombRun", false);
        npcAnim.SetTrigger("IsFallDown");
    }

    public void GetArrestedAnimation()
    {
        npcAnim.SetTrigger("IsArrested");
    }
}
