/*
 * Stores movement and state flags as public fields. Each direction has a setter and a Deactivate
 * method, and a flag stays true until its Deactivate call, so press and release must both be
 * wired.
 */
using UnityEngine;

public class ScrController : MonoBehaviour {
    public bool isWasted = false;
    public bool isBusted = false;

    public bool crash = false, right = false, left, forward, backward = false;

    public void Forward() {
        forward = true;
    }
    public void DeactivateForward() {
        forward = false;

    }
    public void Backward() {
        backward = true;
    }
    public void DeactivateBackward() {
        backward = false;

    }
    public void Right() {
        right = true;
    }
    public void DeactivateRight() {
        right = false;

    }
    public void Left() {
        left = true;
    }
    public void DeactivateLeft() {
        left = false;

    }

}
