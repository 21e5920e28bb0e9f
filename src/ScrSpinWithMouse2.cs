/*
 * Turns a target about its local Y axis from NGUI drag events, or turns this object when target is
 * empty, with a glide after release and an optional constant spin. OnDrag rotates by half the
 * horizontal drag times speed. On release, toZero makes Update keep turning by a shrinking deltaX
 * until it is near zero.
 */
using UnityEngine;

public class ScrSpinWithMouse2 : MonoBehaviour
{
    public float speed = 1.0f;
    public Transform target;
    public bool allowDrag;
    public bool autoRotate;
    public float autoRotateSpeed;

    float deltaX;
    Transform tr;
    bool toZero;

    void Start()
    {
        tr = transform;
    }

    void OnDrag(Vector2 delta)
    {
        if (!allowDrag) return;

        deltaX = -delta.x;

        // Stops the press that began the drag from also counting as a click.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
        if (target != null)
        {
            target.localRotation = Quaternion.Euler(0f, (0.5f * deltaX) * speed, 0f) * target.localRotation;
        }
        else
        {
            tr.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * tr.localRotation;
        }

        // deltaX keeps the last raw horizontal delta, which sets the glide and the spin direction.
        deltaX = delta.x;

        toZero = false;

    }

    void OnPress(bool isPressed)
    {
        if (!allowDrag) return;
        if (!isPressed)
        {
            toZero = true;
        }
    }

    void OnClick()
    {
        if (!allowDrag) return;
    }

    public void AllowDrag()
    {
        allowDrag = true;
    }

    public void Acitvate(bool allowDrag, bool autoRotate)
    {
        this.allowDrag = allowDrag;
        this.autoRotate = autoRotate;
    }

    public void ResetAutoRotate()
    {
        target.rotation = Quaternion.identity;
    }

    void Update()
    {
        if (autoRotate)
        {
            // Turns by autoRotateSpeed degrees per frame, not per second, around world up, and
            // needs target set. Mathf.Sign returns 1 for zero, so before any drag the spin goes in
            // the positive direction.
            target.RotateAround(target.position, Vector3.up, autoRotateSpeed * Mathf.Sign(-deltaX));
        }

        if (toZero)
        {
            // Example: a last drag of 20 at 60 frames per second shrinks deltaX by about a sixth
            // each frame, giving 16.7 and then 13.9, until it is 0.01 or less.
            if (Mathf.Abs(deltaX) > 0.01f)
            {
                deltaX = Mathf.Lerp(deltaX, 0f, 10f * Time.unscaledDeltaTime);
                // The drag turned this object itself when there is no target.
                Transform t = target != null ? target : tr;
                t.localRotation = Quaternion.Euler(0f, -deltaX, 0f) * t.localRotation;
            }
            else
            {
                toZero = false;
            }
        } 
    }
}
