/*
 * Drives an AI car or helicopter toward a goal point each frame by pressing and releasing the
 * steering and throttle inputs of a ScrCarController or ScrHelicopterController. Update first lets
 * a debug mouse click set the goal. For cars it then either runs the wasted teardown and delayed
 * destruction, or calls Decide and CarController and checks distance to the player's car for
 * busting and layer switching; helicopters just call Decide and HeliController. Decide copies the
 * target's position into currentportalPoint at most once per chekTargetTime interval, and both
 * controller methods steer toward whatever currentportalPoint holds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScrAiController : MonoBehaviour
{
    [Header("Main Parameters")]
    public AIType aiType;
    public ScrCarController controller;
    public ScrHelicopterController heliController;
    public Transform target;
    public Renderer mr;
    [Header("Agent Parameters")]
    public NavMeshAgent agent;
    /// <summary>
    /// Seconds between refreshes of the goal point from target; chekTargetTimer counts up to it in
    /// Decide.
    /// </summary>
    public float chekTargetTime;
    public float chekTargetTimer;
    [Header("Patriot Parameters")]
    public float remainingDistance;
    /// <summary>
    /// Flat radius around the goal point inside which throttle is released and, for cars, the next
    /// patrol point is taken.
    /// </summary>
    public float minDistanceToStop;
    /// <summary>
    /// Steering is applied only while the flat angle, in degrees, between facing and the goal
    /// direction exceeds this.
    /// </summary>
    public float minAngleToPatrolPoint;
    public int nextPointIndex;
    /// <summary>
    /// Goal point shared by all steering code; written by GetTarget, SetPath and the patrol advance
    /// in CarController.
    /// </summary>
    public Vector3 currentportalPoint;
    public Vector3[] patrolPoints;
    public float stayTimeOneEachPoint;
    public float stayTimeOneEachPointTimer;
    [Header("Debug")]
    public float destroyTimer;
    /// <summary>
    /// Distance to the player's car beyond which a wasted car is destroyed at once and a live car
    /// is moved to layer 13.
    /// </summary>
    public float maxDistToDestroy = 25;
    public float destroyTime = 5;
    public bool inBusting;
    public bool debugPosTargetByRay;
    public GameObject go;
    public LayerMask mask;
    public bool debugAnglesAsLine;
    public bool removedFromAi;
    public bool lockRotate;

    Transform tr;
    Vector3 vector;
    Vector3 posXZ;
    Vector3 patrolPointXZ;

    void Awake()
    {
        tr = transform;
    }

    void Start()
    {
        // Replaces any inspector-assigned controller and agent with the components on this object.
        controller = GetComponent<ScrCarController>();
        agent      = GetComponent<NavMeshAgent>();
    }

    public void Decide()
    {
        // Without a target the goal point stays as last set, so steering keeps heading for it.
        if (!target)
        {
            return;
        }
        // Example: with chekTargetTime 0.5 the timer climbs past 0.5 over several frames, and the
        // following frame resets it and retargets, so the goal lags the target by up to about one
        // interval plus a frame.
        if (chekTargetTimer <= chekTargetTime)
                chekTargetTimer += Time.deltaTime;
            else
            {
                chekTargetTimer = 0;
                GetTarget(target.position);
            }
    }

    public void GetTarget(Vector3 targetPos)
    {
        currentportalPoint = targetPos;
    }

    /// <summary>
    /// Takes a computed path's corners as patrol points and aims at corners[1], because corners[0]
    /// is the path's start; a path with one corner or none is ignored and the current points stay.
    /// </summary>
    void SetPath (NavMeshPath path)
    {
        if (path.corners.Length <= 1)
        {
            return;
        }
        patrolPoints = path.corners;
        nextPointIndex = 1;
        currentportalPoint = patrolPoints[1];
    }

    void CarController()
    {
        // Uses remainingDistance from the previous frame, since it is measured below. The clamp
        // keeps the index within 1..Length-1; e.g. with 3 points, an index of 3 clamps to 2, so
        // the last point is reassigned each frame once reached.
        if (remainingDistance <= minDistanceToStop && patrolPoints.Length > 1)
        {
            nextPointIndex = Mathf.Clamp(nextPointIndex, 1, patrolPoints.Length - 1);
            if (nextPointIndex < patrolPoints.Length)
            { 
                currentportalPoint = patrolPoints[nextPointIndex];
                nextPointIndex++;
            }
        }
        // Full 3D distance, unlike the flat distance used for throttle below.
        remainingDistance = Vector3.Distance (tr.position, currentportalPoint);
        if (debugAnglesAsLine)
        {
            Debug.DrawRay(tr.position, tr.forward * 25, Color.red);
            Debug.DrawRay(tr.position, vector, Color.blue);
        }
        // Height is zeroed so pitch and slopes do not count toward the steering angle.
        vector = currentportalPoint - tr.position;
        vector.y = 0;
        if (Vector3.Angle(tr.forward, vector) > minAngleToPatrolPoint)
        {
            // A positive dot with the right axis means the goal lies to the right; Mathf.Sign
            // returns 1 for zero, so a goal exactly ahead or behind resolves to right.
            if (Mathf.Sign (Vector3.Dot (tr.right, currentportalPoint - tr.position)) == 1)
            {
                controller.Right();
                controller.DeactivateLeft();
            }
            else
            {
                controller.Left();
                controller.DeactivateRight();
            }
        }
        else
        {
            controller.DeactivateRight();
            controller.DeactivateLeft();
        }
        posXZ        = new Vector3(tr.position.x, 0, tr.position.z);
        patrolPointXZ = new Vector3(currentportalPoint.x, 0, currentportalPoint.z);

        // Throttle is judged on flat distance; inside minDistanceToStop both pedals are released.
        if (Vector3.Distance (posXZ, patrolPointXZ) > minDistanceToStop)
        {
            if (Mathf.Sign (Vector3.Dot (tr.forward, currentportalPoint - tr.position)) == 1)
            {
                controller.Forward();
                controller.DeactivateBackward();
            }
            else
            {
                // With the goal behind, the car reverses while holding right, so reversing also
                // swings it around.
                controller.Backward();
                controller.DeactivateForward();
                controller.Right();
                controller.DeactivateLeft();
            }
        }
        else
        {
            controller.DeactivateForward();
            controller.DeactivateBackward();
        }
    }

    /// <summary>
    /// Same steering and throttle logic as CarController but on the helicopter controller, with no
    /// patrol advance and no turning while reversing.
    /// </summary>
    public void HeliController()
    {
        if (debugAnglesAsLine)
        {
            Debug.DrawRay(tr.position, tr.forward * 25, Color.red);
            Debug.DrawRay(tr.position, vector, Color.blue);
        }
        vector = currentportalPoint - tr.position;
        vector.y = 0;
        if (Vector3.Angle(tr.forward, vector) > minAngleToPatrolPoint)
        {
            if (Mathf.Sign (Vector3.Dot (tr.right, currentportalPoint - tr.position)) == 1)
            {
                heliController.Right();
                heliController.DeactivateLeft();
            }
            else
            {
                heliController.Left();
                heliController.DeactivateRight();
            }
        }
        else
        {
            heliController.DeactivateRight();
            heliController.DeactivateLeft();
        }
        posXZ        = new Vector3(tr.position.x, 0, tr.position.z);
        patrolPointXZ = new Vector3(currentportalPoint.x, 0, currentportalPoint.z);

        if (Vector3.Distance (posXZ, patrolPointXZ) > minDistanceToStop)
        {
            if (Mathf.Sign (Vector3.Dot (tr.forward, currentportalPoint - tr.position)) == 1)
            {
                heliController.Forward();
                heliController.DeactivateBackward();
            }
            else
            {
                heliController.Backward();
                heliController.DeactivateForward();
            }
        }
        else
        {
            heliController.DeactivateForward();
            heliController.DeactivateBackward();
        }
    }

    void Update()
    {
        if (debugPosTargetByRay)
        {
            // A left click sets the goal to the hit point on layers in mask; with a target set,
            // Decide overwrites it at the next check.
            if (Input.GetMouseButtonDown (0))
            {
                Ray      ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast (ray, out hit, Mathf.Infinity, mask))
                {
                    GetTarget(hit.point);
                }
            }
        }

        if (aiType == AIType.car)
        {
            // Teardown runs once, guarded by removedFromAi; the object is then destroyed after
            // destroyTime seconds, or sooner if it is farther than maxDistToDestroy from the
            // player's car.
            if (controller.isWasted)
            {
                if (!removedFromAi)
                {
                    // Decrements the spawner's per-type count so a replacement can spawn; the
                    // object stays in createdAiList until destroyed below.
                    ScrAiSpawner.instance.RemoveAi(gameObject);
                    GetComponent<ScrCarController>().Brake();
                    GetComponent<ScrCarController>().enabled = false;
                    GetComponent<AudioSource>().Stop();
                    removedFromAi = true;
                }

                if (destroyTimer < destroyTime)
                    destroyTimer += Time.deltaTime;
                else
                {
                    ScrAiSpawner.instance.createdAiList.Remove(gameObject);
                    Destroy(gameObject);
                }

                if (Vector3.Distance (tr.position,
                                      ScrChracterManager.instance.lastSelectedCar.model.position) > maxDistToDestroy)
                {
                    ScrAiSpawner.instance.createdAiList.Remove(gameObject);
                    Destroy(gameObject);
                }
            }
            else
            {
                Decide();
                CarController();

                // Within busting range this car reports itself by name every frame; on leaving,
                // whoBusting is cleared only if this car had been busting.
                if (Vector3.Distance (tr.position,
                                      ScrChracterManager.instance.lastSelectedCar.model.position) <
                    ScrGameManager.instance.minDistanceToGetBusted)
                {
                    inBusting = true;
                    ScrGameManager.instance.ChekBusted(name);
                }
                else
                {
                    if (inBusting)
                        ScrGameManager.instance.whoBusting = string.Empty;
                    inBusting = false;
                }

                // Layer is 13 beyond maxDistToDestroy and 12 within it, reassigned every frame.
                if (Vector3.Distance (tr.position,
                                      ScrChracterManager.instance.lastSelectedCar.model.position) > maxDistToDestroy)
                    gameObject.layer = 13;
                else
                    gameObject.layer = 12;
            }
        }
        else
        {
            Decide();
            HeliController();
        }
    }
}
