using UnityEngine;

/// <summary>
/// Base class for the people of the city. It walks or runs toward wayPoints[wayPointIndex], or away
/// from the dog, turning about the vertical axis; speeds are in units per second.
/// </summary>
public class NPCEnemy : MonoBehaviour {

    public Transform[] wayPoints;
    public int wayPointIndex;

    protected NPCAnimation NPCAnim;
    protected Rigidbody NPCRigidbody;
    protected Transform NPCTransform;
    protected GameObject playerObject;
    protected Transform playerTransform;
    protected EventHandler eventHandler;

    float walkSpeed;
    float runSpeed;
    const float turnSpeed = 10f;

    public void InitializeComponents()
    {
        NPCTransform = base.transform;
        NPCRigidbody = GetComponent<Rigidbody>();
        NPCAnim = new NPCAnimation(GetComponent<Animator>());
    }

    public void SetParameters(float walkSpeed, float runSpeed)
    {
        this.walkSpeed = walkSpeed;
        this.runSpeed = runSpeed;
    }

    public void GetPlayer()
    {
        playerObject = GameObject.FindWithTag(Tags.player);
        playerTransform = playerObject.transform;
    }

    public void Navigate()
    {
        NPCAnim.LocomotionAnimation();
        NPCAnim.SetLocomotionSpeed(0.5f);
        MoveTowards(wayPoints[wayPointIndex].position - NPCTransform.position, walkSpeed);
    }

    public void NavigateBomb()
    {
        NPCAnim.DeployBombRunAnimation();
        NPCAnim.SetLocomotionSpeed(1.0f);
        MoveTowards(wayPoints[wayPointIndex].position - NPCTransform.position, runSpeed);
    }

    public void NavigateRun()
    {
        NPCAnim.LocomotionAnimation();
        NPCAnim.SetLocomotionSpeed(1.0f);
        MoveTowards(wayPoints[wayPointIndex].position - NPCTransform.position, runSpeed);
    }

    // Running through the gate is a run toward the waypoint.
    public void GatethroughRun()
    {
        NavigateRun();
    }

    public void RunAwayFromPlayer()
    {
        MoveTowards(NPCTransform.position - playerTransform.position, runSpeed);
    }

    /// <summary>
    /// Turns toward the direction on the ground plane and steps forward for one physics step.
    /// </summary>
    void MoveTowards(Vector3 direction, float speed)
    {
        direction.y = 0f;
        if (direction.magnitude > 0f)
        {
            NPCRigidbody.MoveRotation(Quaternion.Slerp(NPCTransform.rotation, Quaternion.LookRotation(direction), Time.fixedDeltaTime * turnSpeed));
        }
        NPCRigidbody.MovePosition(NPCTransform.position + NPCTransform.forward * Time.fixedDeltaTime * speed);
    }
}
