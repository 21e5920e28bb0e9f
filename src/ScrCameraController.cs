/*
 * Follows a target car in LateUpdate, easing the camera's x toward the target and its z toward
 * target z plus dist using unscaled time, and optionally turning lookatTr toward a point
 * lookatPosDist ahead. During the game section it sets the field of view from the car's
 * speedFactor, or eases it to fovWhenBusted once busted or wasted. Crash shake starts in
 * CameraShok_Oncrash, which sets parameters and enters CameraShokApply; Shock adds up time and
 * feeds Camera_Noise until time runs out, then cancels the repeat. Rx, Ry, Rz hold the current
 * noise target, seeded from the starting rotation in Start.
 */
using UnityEngine;

public class ScrCameraController : MonoBehaviour
{
    public static ScrCameraController instance;

    public float damping             = 10.0f;
    public float lookatDamping       = 1.0f;
    public float dist;
    public float lookatPosDist;
    public float waitTimeForUpdate   = 0.5f;
    public bool  useChekTargetPosDelayed;
    public bool  useFov;
    public float minFov;
    public float maxFov;
    public float fov;
    public float fovSpeed;
    public float fovWhenBusted;
    public float fovWhenBustedSpeed;
    public Camera cam;
    public Camera cam2nd;
    public Transform lookatTr;
    public Transform target;
    public Animator animator;
    public float noiseScale;
    public float noiseSpeed;
    public bool  noiseOnXAxis;
    public bool  noiseOnYAxis;
    public bool  noiseOnZAxis;

    [Header("Debug")]
    public          bool        smoothLookat;
    public          bool        lockCamera;
    public          bool        dontFollow;
    public          float       shockPower;
    public          float       shockTime;
    private         Transform   tr;
    public          float       targetXpos;
    public          float       targetXposTemp;
    public          float       timer;
    private         float       _delay                  = 0;

    [Header("Shok")]
    public          float       _time;
    public          float       _scale;
    public          float       _speed;
    private         float       Rx, Ry, Rz;
    private         Quaternion    noiseRotation;


    void Awake()
    {
        tr                    = transform;
        instance              = this;
    }

    public void Start()
    {
        tr = transform;
        // Seeding the noise target with the current rotation means the first noise call finds
        // itself already there and draws random targets.
        Rx = tr.rotation.eulerAngles.x;
        Ry = tr.rotation.eulerAngles.y;
        Rz = tr.rotation.eulerAngles.z;
        CancelInvoke("CameraShokApply");
    }

    public void Restart()
    {
        cam.fieldOfView = minFov;
    }

    void CameraController()
    {
        if (!target)
        {
            return;
        }
        if (!dontFollow)
        {
            var point         = tr.position;
            targetXposTemp        = targetXpos;
            targetXpos            = target.position.x;
            // With lockCamera set the camera snaps onto the target's position; otherwise only x
            // and z are eased and y is left unchanged.
            if (!lockCamera)
            {
                // With damping 10 and a 0.016 s frame, each frame closes about 16% of the
                // remaining x gap.
                point.x       = lockCamera ? target.position.x : Mathf.Lerp (point.x, target.position.x, damping * Time.unscaledDeltaTime);
                point.z       = Mathf.Lerp (point.z,dist + target.position.z, damping * Time.unscaledDeltaTime);
                tr.position   = point;
            }
            else
            {
                tr.position = target.position;
            }
            if (smoothLookat)
            {
                var temp          = new Vector3(target.position.x, target.position.y, target.position.z + lookatPosDist);
                var relativePos    = Quaternion.LookRotation(temp - tr.position);
                lookatTr.rotation  = Quaternion.Lerp (lookatTr.rotation, relativePos, lookatDamping * Time.unscaledDeltaTime);
            }
        }

        if (ScrGuiManager.instance.currentSection == SectionEnum.game)
        {
            if (useFov)
            {
                if (ScrGameManager.instance.isBusted || ScrGameManager.instance.isWasted)
                {
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fovWhenBusted, fovWhenBustedSpeed * Time.deltaTime);
                }
                else
                {
                    // Example: minFov 60, maxFov 80 and speedFactor 0.25 give 80*0.25 + 60*0.75 =
                    // 65.
                    float tempSpeed = target.GetComponent<ScrCarController>().speedFactor;
                    fov             = maxFov * tempSpeed + minFov * (1 - tempSpeed);
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fov, fovSpeed * Time.deltaTime);
                    // The second camera mirrors the field of view only in this branch.
                    cam2nd.fieldOfView = cam.fieldOfView;
                }
            }
        }
    }


    /// <summary>
    /// Fixed crash shake: about 1 second long, target angles within ±1 degree, rotating at 100
    /// degrees per second.
    /// </summary>
    public void CameraShok_Oncrash ()
    {
        _time                 = 1;
        _scale                = 1;
        _speed                = 100;
        CameraShokApply();
    }

    public void CameraShokApply ()
    {
        Invoke("CameraShokApply", -1f);
        Shock(_time, _scale, _speed);
    }

    public void CameraOnCrash (bool flag)
    {
        animator.SetBool("crash", flag);
    }

    public void Shock (float time = 0, float scale = 10, float speed = 5)
    {
        // _delay accumulates across calls; with time 1 the noise runs until about one second of
        // frame time is summed, then _delay resets and the repeat is cancelled.
        if (_delay < time)
        {
            _delay += Time.deltaTime;
            Camera_Noise(scale, speed);
        }
        else
        {
            _delay = 0;
            CancelInvoke("CameraShokApply");
        }
    }

    public void Camera_Noise(float scale, float speed)
    {
        noiseRotation = Quaternion.Euler(Rx, Ry, Rz);
        // Rotates toward the current noise target at speed degrees per second; once within 0.01 in
        // Euler angles a new random target in [-scale, scale] per axis is drawn.
        if (Vector3.Distance(tr.rotation.eulerAngles, noiseRotation.eulerAngles) > 0.01f)
        {
            tr.rotation = Quaternion.RotateTowards(tr.rotation, noiseRotation, speed * Time.deltaTime);
        }
        else
        {
            Rx = Random.Range(-scale, scale);
            Ry = Random.Range(-scale, scale);
            Rz = Random.Range(-scale, scale);
        }
    }

    public void Camera_Noise(float scale, float speed, bool x, bool y, bool z)
    {
        noiseRotation = Quaternion.Euler(Rx, Ry, Rz);
        if (Vector3.Distance(tr.rotation.eulerAngles, noiseRotation.eulerAngles) > 0.01f)
        {
            tr.rotation = Quaternion.RotateTowards(tr.rotation, noiseRotation, speed * Time.deltaTime);
        }
        else
        {
            // Disabled axes take the current rotation's angle, so they hold where they are.
            Rx = x ? Random.Range(-scale, scale) : tr.rotation.eulerAngles.x;
            Ry = y ? Random.Range(-scale, scale) : tr.rotation.eulerAngles.y;
            Rz = z ? Random.Range(-scale, scale) : tr.rotation.eulerAngles.z;
        }
    }

    void LateUpdate()
    {
        CameraController();
    }
}
