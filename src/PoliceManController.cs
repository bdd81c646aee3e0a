using UnityEngine;

/// <summary>
/// The policeman spawned at an arrest. Once given a thief he walks to it and stops beside it.
/// </summary>
public class PoliceManController : NPCEnemy {

    const float arrestDistance = 0.03f;

    bool hasTarget;

    void Awake()
    {
        InitializeComponents();
        SetParameters(0.04f, 0.06f);
    }

    public void setTarget(GameObject thief)
    {
        wayPoints = new Transform[] { thief.transform };
        wayPointIndex = 0;
        hasTarget = true;
    }

    void FixedUpdate()
    {
        if (hasTarget)
        {
            if (Vector3.Distance(transform.position, wayPoints[0].position) > arrestDistance)
            {
                Navigate();
            }
            else
            {
                NPCAnim.IdleAnimation();
            }
        }
    }
}
