/*
 * Drives an AI car with wheel colliders along the child transforms of a waypoint container. Each
 * frame, Update spins the wheel meshes and sets drag from speed. It then gets steer and torque
 * from NavigateTowardsWaypoint, derives engine RPM from the front wheels, picks a gear with
 * ShiftGears and drives the rear wheels. Ordinary cars loop their route, while a car tagged Thief
 * either reports a capture or freezes at the last waypoint. Trigger volumes tagged Wait freeze the
 * car during gameplay.
 */
using System.Collections.Generic;
using UnityEngine;

public class TraficController : MonoBehaviour
{

    public WheelCollider FrontLeftWheel, FrontRightWheel;
    public WheelCollider RearRightWheel, RearLeftWheel;
    public Transform FrontLeft, FrontRight, RearLeft, RearRight;
    public float EngineTorque = 600f;
    public float MaxEngineRPM = 3000f, MinEngineRPM = 1000f;
    public float[] GearRatio;
    public int CurrentGear;
    private float EngineRPM;

    public GameObject waypointContainer;
    List<Transform> waypoints = new List<Transform>();
    int currentWaypoint = 0;
    public Transform startingPoint;

    private float inputSteer;
    private float inputTorque;

    void Start()
    {
        // A centre of mass 2 units below the origin makes the car harder to roll over.
        GetComponent<Rigidbody>().centerOfMass = new Vector3(0f, -2f, 0f); ;
        GetWaypoints();
        // The container needs at least one child, or waypoints[0] throws here.
        startingPoint = waypoints[0];
    }

    // Update is called once per frame
    void Update()
    {
        

        // rpm / 60 gives turns per second, and multiplying by 360 and deltaTime gives degrees this
        // frame. For example, 120 rpm at 0.02 s turns the mesh 14.4 degrees.
        FrontLeft.Rotate((FrontLeftWheel.rpm / 60f) * 360f * Time.deltaTime, 0f, 0f);
        FrontRight.Rotate((FrontRightWheel.rpm / 60f) * 360f * Time.deltaTime, 0f, 0f);
        RearLeft.Rotate((RearLeftWheel.rpm / 60f) * 360f * Time.deltaTime, 0f, 0f);
        RearRight.Rotate((RearRightWheel.rpm / 60f) * 360f * Time.deltaTime, 0f, 0f);
        // Drag rises with speed: 25 m/s gives a drag of 0.1.
        GetComponent<Rigidbody>().drag = GetComponent<Rigidbody>().velocity.magnitude / 250;
        
        NavigateTowardsWaypoint();

        // Front wheels at 500 rpm in a gear with ratio 4 give 2000 engine rpm. CurrentGear must be
        // a valid index into GearRatio.
        EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2f) * GearRatio[CurrentGear];
        ShiftGears();
        
        // Torque is divided by the ratio, so 600 at ratio 4 with full input gives 150. inputTorque
        // keeps its last value whenever the turn is sharp.
        RearLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * inputTorque;
        RearRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * inputTorque;

        // A roll of more than 2 degrees either way (z between 2 and 358) raises drag to 0.4 times
        // speed, which slows a tipping car.
        if (transform.eulerAngles.z > 2)
        {
            if (transform.eulerAngles.z < 358)
            {
                GetComponent<Rigidbody>().drag = (GetComponent<Rigidbody>().velocity.magnitude * 2) / 5;
            }
        }
        // inputSteer can reach 1.25, so the wheels can turn up to 18.75 degrees.
        FrontLeftWheel.steerAngle = 15 * inputSteer;
        FrontRightWheel.steerAngle = 15 * inputSteer;

    }

    /// <summary>
    /// At or above max RPM, picks the lowest-index gear whose ratio keeps front-left rpm times
    /// ratio under the max. At or below min RPM, picks the highest-index gear that keeps it above
    /// the min. If no gear qualifies, the current one stays. For example, with ratios {4,3,2}, 900
    /// rpm and a max of 3000: 3600 fails, 2700 passes, so gear 1 is chosen.
    /// </summary>
    void ShiftGears()
    {
        if (EngineRPM >= MaxEngineRPM)
        {
            int AppropriateGear = CurrentGear;

            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }

        if (EngineRPM <= MinEngineRPM)
        {
            int AppropriateGear = CurrentGear;

            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }

            CurrentGear = AppropriateGear;
        }
    }

    public void stopCar()
    {
        GetComponent<Rigidbody>().isKinematic = true;
    }

    void GetWaypoints()
    {
        // GetComponentsInChildren includes the container itself and walks the descendants
        // depth-first. The container's own transform is skipped, and the hierarchy order becomes
        // the route order.
        Transform[] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();

        for (int i = 0; i < potentialWaypoints.Length; i++)
        {
            if (potentialWaypoints[i] != waypointContainer.transform)
            {
                waypoints.Add(potentialWaypoints[i].transform);
            }
        }
    }

    void NavigateTowardsWaypoint()
    {
        Transform thisWaypoint = waypoints[currentWaypoint];
        // The target is moved to the car's height so height differences don't affect steering. In
        // the result, x points right and z points forward in the car's space.
        Vector3 relativeVector = transform.InverseTransformPoint(new Vector3(thisWaypoint.position.x, transform.position.y, thisWaypoint.position.z));

        // x over magnitude is the sine of the angle to the target. With the 1.25 factor, a target
        // about 53 degrees off already gives a steer of 1.
        inputSteer = (relativeVector.x / relativeVector.magnitude) * 1.25f;

        // Torque is recomputed only for gentle turns, as the forward share minus the steer. A
        // target straight ahead gives 1.
        if (Mathf.Abs(inputSteer) < 0.5f)
        {
            inputTorque = (relativeVector.z / relativeVector.magnitude) - Mathf.Abs(inputSteer);
        }
        else
        {
        }

        // A waypoint counts as reached within 250 units.
        if (relativeVector.magnitude < 250f)
        {
            currentWaypoint++;
            if (currentWaypoint >= waypoints.Count)
            {

                if (gameObject.tag.ToString().Contains("Thief"))
                {

                    // A capture counts only when the thief-to-player distance is strictly between
                    // 15 and 35. Outside that band, or outside gameplay where the distance is 0,
                    // the car is frozen instead.
                    if (( calculateDistance() > 15f) && (calculateDistance() < 35f))
                    {
                        GameObject.FindGameObjectWithTag("Player").gameObject.SendMessage("ThiefCaptured");
                    }
                    else
                    {
                        gameObject.GetComponent<Rigidbody>().isKinematic = true;

                    }
                    // The route is over: the car stops steering, so the waypoint index is not read again.
                    enabled = false;
                }
                else
                {
                    currentWaypoint = 0;
                }
            }
        }
    }


    float calculateDistance()
    {
        // Returns 0 outside gameplay or when either tagged object is missing, which the caller
        // treats as out of range.
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY )
        {
            if (GameObject.FindGameObjectWithTag("Thief") != null && GameObject.FindGameObjectWithTag("Player") != null)
            {
                float distance = Vector3.Distance(GameObject.FindGameObjectWithTag("Thief").transform.position, GameObject.FindGameObjectWithTag("Player").transform.position);
                return distance;
            }
            
        }
        return 0;
    }
    
    void OnTriggerEnter(Collider coll)
    {
        Debug.Log("-----------------------------------------------------------------------------------------------" + coll.gameObject.tag);
        // Only triggers whose tag contains Wait, and only during gameplay, stop the car by making
        // it kinematic and zeroing its velocity.
        if (coll.gameObject.tag.Contains("Wait") && SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY)
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
    }

    private void IncreaseTorque()
    {
        // Sets rather than adds, so torque becomes 350 whatever it was before.
        EngineTorque = 350f;
    }
}
