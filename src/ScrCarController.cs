/*
 * Drives an arcade car by moving its transform directly each frame while the game section is
 * active, rather than through physics forces. Update turns arrow-key presses into steering input
 * and calls Movment, which blends speed toward a target. Movment also runs a wall-escape routine:
 * OnCollisionEnter stops the car on a steep wall hit, then Movment waits, reverses for
 * backwardTime, and drives forward again. ApplyDamage lowers health and at zero either ends the
 * run or scores a kill, and Reset restores the driving and health state.
 */
using UnityEngine;

public class ScrCarController : ScrController
{
    public CarsData data;
    public float speed, speedupFactor, speedOnActions;
    /// <summary>
    /// Multiplies steering; it is 0 while the car is stopped against a wall, so it cannot turn
    /// then, and 1 otherwise.
    /// </summary>
    public int blockSign;
    public float maxSpeed, minSpeed, speedFactor;
    public float wallFraction;
    public float rotateSpeed, rotateFraction;
    public float centerOfMass;
    public float backwardTime;
    public float maxAngelToStopCar;
    /// <summary>
    /// backwardRotSign keeps the direction of the first turn key held, so that holding both keys
    /// reverses the car while it still turns that way.
    /// </summary>
    public int forwardSign = 1, backwardRotSign, moveSign = 1; //1 = forward/ -1 = backward/ 0 = downSpeed
    public Material bodyMat;
    public float health, maxHealth;
    public bool unDetactable;
    public GameObject car, carOpen, carLock, rightDecal, leftDecal;
    public Texture defaultBodyTex;
    public Collider colisionColl, InitializerColl, AiGenColl;
    public ScrParticleController particleController;
    [Header("Debug")]
    public Rigidbody rb;
    public float tempMaxSpeed;
    Transform tr;
    public float backwardTimer, rotateSign;
    public bool blockedByWall;
    void Start()
    {
        tr = transform;
        rb = GetComponent<Rigidbody>();
        tempMaxSpeed = maxSpeed;
    }
    public void Movment()
    {

        // Steering follows blockSign, so at blockSign 0 a held key records a direction but does
        // not turn the car.
        if (right) { rotateSign = 1 * blockSign; if (backwardRotSign == 0) backwardRotSign = 1; }
        if (left) { rotateSign = -1 * blockSign; if (backwardRotSign == 0) backwardRotSign = -1; }

        // Holding both turn keys reverses the car and keeps turning in the direction that was
        // recorded first.
        if (right && left)
        {
            forwardSign = -1;
            rotateSign = backwardRotSign;
        }
        else if (!blockedByWall) forwardSign = 1;

        if (!right && !left) { rotateSign = 0; backwardRotSign = 0; }
        // Turning costs speed: with maxSpeed 20 and minSpeed 5, the target is 15 while turning and
        // 20 otherwise.
        speedOnActions = maxSpeed - (Mathf.Abs(rotateSign) * minSpeed);
        // After a wall stop, waits backwardTime, then starts reversing with steering restored.
        if (forwardSign == 0)
        {
            if (backwardTimer < backwardTime) backwardTimer += Time.deltaTime;
            else { forwardSign = -1; backwardTimer = 0; blockSign = 1; speed = 0; }
        }
        // After reversing for another backwardTime, drives forward again and clears the wall flag.
        if (blockedByWall && forwardSign == -1)
        {
            if (backwardTimer < backwardTime) backwardTimer += Time.deltaTime;
            else { forwardSign = 1; backwardTimer = 0; blockedByWall = false; blockSign = 1; }
        }
        // Forward and backward are the throttle: cops press them, the player's cars hold forward.
        float throttle = forward ? 1 : (backward ? -1 : 0);
        // Speed eases toward the target rather than jumping: with speedupFactor 2 and a 0.02 s
        // frame, it closes 4% of the gap each frame.
        speed = Mathf.Lerp(speed, speedOnActions * forwardSign * throttle, speedupFactor * Time.deltaTime);
        tr.position += tr.forward * speed * Time.deltaTime;
        tr.Rotate(0, rotateSpeed * rotateSign * Time.deltaTime, 0);
        // This is negative while reversing, because speed itself is then negative.
        speedFactor = speed / maxSpeed;

    }
    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "wall")
        {
            print(Vector3.Angle(col.contacts[0].normal, tr.forward));
            // Compares the contact normal with the car's heading; only angles above
            // maxAngelToStopCar freeze the car and start the wall-escape sequence in Movment.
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
        // Keeps a deep copy, but the material takes its texture and colour from the passed-in
        // data.
        this.data = data.deepCopy();
        bodyMat.SetTexture("_MainTex", data.camo);
        bodyMat.color = data.paint;
    }
    void Update()
    {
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

        // Input is read in every section, but the car only moves in the game section and while it
        // is not wasted.
        if (ScrGuiManager.instance.currentSection == SectionEnum.game && !isWasted)
            Movment();
    }

    public void Brake()
    {
        speed = 0;
        speedFactor = 0;
        // Clearing the inputs keeps the next Movment call from building speed back up.
        forward = backward = right = left = false;
        if (rb) rb.velocity = Vector3.zero;
    }

    /// <summary>
    /// Puts the car back at the start, whole and ready to drive, undoing the garage display.
    /// </summary>
    public void Reset()
    {
        speed = speedFactor = rotateSign = backwardTimer = 0;
        // blockSign must return to 1, or steering would stay disabled after a wall stop.
        forwardSign = blockSign = 1;
        backwardRotSign = 0;
        blockedByWall = isWasted = isBusted = right = left = false;
        health = maxHealth;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        colisionColl.enabled = InitializerColl.enabled = AiGenColl.enabled = true;
        rightDecal.SetActive(true);
        leftDecal.SetActive(true);
        // Passes a full health ratio of 1, matching the restored health.
        particleController.ActiveParticle(1f);
        enabled = true;
    }

    /// <summary>
    /// Sent by traffic cars and static objects. At zero health the player's car ends the run and a
    /// cop's car earns the player getScoreWhenEnemyDie.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        // Once the run has ended, busted or wasted, no damage counts.
        if (isWasted || ScrGameManager.instance.isBusted || ScrGameManager.instance.isWasted || ScrGuiManager.instance.currentSection != SectionEnum.game) return;
        // Clamping keeps health between 0 and maxHealth: health 30 with damage 50 gives 0, and
        // negative damage heals no higher than maxHealth.
        health = Mathf.Clamp(health - damage, 0, maxHealth);
        particleController.ActiveParticle(health / maxHealth);
        // The isWasted flag set below makes later calls return early, so the end of the run is
        // reported only once.
        if (health > 0) return;
        isWasted = true;
        if (CompareTag("Player"))
            ScrGameManager.instance.Wasted();
        else
            ScrGameManager.instance.earnedScore += ScrGameManager.instance.getScoreWhenEnemyDie;
    }
}
