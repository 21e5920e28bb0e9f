using UnityEngine;

/// <summary>
/// Flies a helicopter from the same four flags as a car: right and left turn it, forward and
/// backward move it, only in the game section.
/// </summary>
public class ScrHelicopterController : ScrController
{
    public float speed;
    public float rotateSpeed;

    void Update()
    {
        if (ScrGuiManager.instance.currentSection != SectionEnum.game)
            return;
        float turn = (right ? 1 : 0) - (left ? 1 : 0);
        float move = (forward ? 1 : 0) - (backward ? 1 : 0);
        transform.Rotate(0, rotateSpeed * turn * Time.deltaTime, 0);
        transform.position += transform.forward * speed * move * Time.deltaTime;
    }
}
