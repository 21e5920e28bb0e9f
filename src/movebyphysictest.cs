/*
 * Pushes the attached Rigidbody along its facing with the arrow keys, left forward and right
 * backward, scaling the force by frame time.
 */
using UnityEngine;

public class movebyphysictest : MonoBehaviour
{
    public float speed;
    Transform tr;
    Rigidbody rb;
    void Awake()
    {
        tr = transform;
        rb = GetComponent<Rigidbody>();
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {

            rb.AddForce(tr.forward * speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {

            rb.AddForce(-tr.forward * speed * Time.deltaTime);
        }

    }

}
