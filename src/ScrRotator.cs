/*
 * Spins the object about the axes whose flags are set, in real time. Each frame, speed moves
 * toward maxSpeed while isAscending is true and toward rotateSpeed otherwise, changing by at most
 * delta per second.
 */
using System;
using UnityEngine;

public class ScrRotator : MonoBehaviour
{
    Transform tr;

    public float rotateSpeed = 0f;
    public bool _x;
    public bool _y;
    public bool _z;

    public float maxSpeed = 0f;
    public float delta;
    public bool isAscending = false;
    public float speed = 0;

    void Awake()
    {
        tr = transform;
    }

    public void RotateCurve(bool isAscending)
    {
        this.isAscending = isAscending;
    }

    void Update()
    {
        if (!isAscending)
        {
            speed = Mathf.MoveTowards(speed, rotateSpeed, delta * Time.unscaledDeltaTime);
        }
        else
        {
            speed = Mathf.MoveTowards(speed, maxSpeed, delta * Time.unscaledDeltaTime);
        }
        // Convert.ToInt16 turns each flag into 1 or 0, so only flagged axes turn; with only _y set
        // and speed 90, the object turns 90 degrees per second about Y.
        tr.Rotate((Convert.ToInt16(_x) * speed) * Time.unscaledDeltaTime,
            (Convert.ToInt16(_y) * speed) * Time.unscaledDeltaTime,
            (Convert.ToInt16(_z) * speed) * Time.unscaledDeltaTime);
    }
}
