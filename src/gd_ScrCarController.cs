using UnityEngine;

/// <summary>
/// Drives the car by moving the transform directly. forwardSign 1 goes forward, -1 reverses, and 0
/// holds the car still after a head-on wall hit.
/// </summary>
public class gd_ScrCarController : MonoBehaviour
{
    public CarsData data;
    public float speed, speedupFactor, speedOnActions;
    public int blockSign;
    public float maxSpeed, minSpeed, speedFactor;
    public float wallFraction;
    public float rotateSpeed, rotateFraction;
    public float centerOfMass;
    public float backwardTime;
    public float maxAngelToStopCar;
    public int forwardSign = 1, backwardRotSign, moveSign = 1; //1 = forward/ -1 = backward/ 0 = downSpeed
    public Material bodyMat;
    [Header("Debug")]
    public bool right;
    public bool left;
    public Rigidbody rigidBody;
    public float tempMaxSpeed;
    Transform tr;
    public float backwardTimer, rotateSign;
    public bool blockedByWall;
    public void Right()//button
    {
        right = true;
    }
    public void DeactivateRight()
    {
        right = false;
    }
    public void Left()//button
    {
        left = true;
    }
    public void DeactivateLeft()
    {
        left = false;
    }
    void Start()
    {
        tr = transform;
        rigidBody = GetComponent<Rigidbody>();
        tempMaxSpeed = maxSpeed;
    }
    public void Movment()
    {

        // backwardRotSign keeps the first direction pressed, because it is only set while it is 0.
        if (right) { rotateSign = 1 * blockSign; if (backwardRotSign == 0) backwardRotSign = 1; }
        if (left) { rotateSign = -1 * blockSign; if (backwardRotSign == 0) backwardRotSign = -1; }

        // Holding both buttons reverses the car and turns it toward the direction that was pressed
        // first.
        if (right && left)
        {
            forwardSign = -1;
            rotateSign = backwardRotSign;
        }
        else if (!blockedByWall) forwardSign = 1;

        if (!right && !left) { rotateSign = 0; backwardRotSign = 0; }
        // Turning lowers the target speed by minSpeed. For example, with maxSpeed 10 and minSpeed
        // 3 the target is 7.
        speedOnActions = maxSpeed - (Mathf.Abs(rotateSign) * minSpeed);
        // blockSign is 0 after a wall hit, so steering is ignored until this wait ends and
        // reversing starts.
        if (forwardSign == 0)
        {
            if (backwardTimer < backwardTime) backwardTimer += Time.deltaTime;
            else { forwardSign = -1; backwardTimer = 0; blockSign = 1; speed = 0; }
        }
        // The car reverses for backwardTime, then drives forward again.
        if (blockedByWall && forwardSign == -1)
        {
            if (backwardTimer < backwardTime) backwardTimer += Time.deltaTime;
            else { forwardSign = 1; backwardTimer = 0; blockedByWall = false; }
        }
        speed = Mathf.Lerp(speed, speedOnActions * forwardSign, speedupFactor * Time.deltaTime);
        tr.position += tr.forward * speed * Time.deltaTime;
        tr.Rotate(0, rotateSpeed * rotateSign * Time.deltaTime, 0);
        speedFactor = speed / maxSpeed;

    }
    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "wall")
        {
            print(Vector3.Angle(col.contacts[0].normal, tr.forward));
            // A head-on hit makes the angle between the normal and forward near 180, and a
            // glancing hit makes it near 90.
            if (Vector3.Angle(col.contacts[0].normal, tr.forward) > maxAngelToStopCar)
            {
                forwardSign = 0;
                backwardTimer = 0;
                blockSign = 0;
                speed = 0;
                blockedByWall = true;
            }
        }

    }
    public void UpdateData(CarsData data)
    {
        this.data = data.deepCopy();
        // This changes the shared material asset, so every renderer using bodyMat changes too.
        bodyMat.SetTexture("_MainTex", data.camo);
        bodyMat.color = data.paint;
    }
    void Update()
    {
        // The arrow keys call the same methods as the on-screen buttons.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Left();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            DeactivateLeft();

        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Right();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            DeactivateRight();

        }

        Movment();
    }
}
