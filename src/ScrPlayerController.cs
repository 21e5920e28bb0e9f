/*
 * Player component that caches its transform in Awake and calls Movement every frame; the
 * right-speed fields hold tuning values set in the inspector.
 */
using UnityEngine;

public class ScrPlayerController : MonoBehaviour
{
    public static ScrPlayerController instance;

    public float rightSpeedValue;
    Transform tr;
    public float temp;
    public float rightSpeed = 5f;
    public float rightSpeedLerp = 3f;
    public float rightMoveClamp = 4f;

    /// <summary>
    /// Keeps the first registered instance; later calls leave it unchanged.
    /// </summary>
    void Initial()
    {
        if (!instance)
        {
            instance = this;
        }
    }

    protected void Awake()
    {
        Init();
    }

    protected void Init()
    {

        tr = transform;
    }

    // Update is called once per frame
    protected void Update()
    {
        Movement();
    }

    void Movement()
    {
    }

    public void Reset()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "trafficCar")
        {
        }
    }
}
