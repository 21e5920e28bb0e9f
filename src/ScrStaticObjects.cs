/*
 * Obstacle that damages whatever enters its trigger. When destroyable, it breaks at zero health
 * and restores itself after generateTime seconds. Destroy() with no argument is this class's own
 * method, separate from Object.Destroy.
 */
using UnityEngine;

public class ScrStaticObjects : MonoBehaviour
{
    public bool isDestoryable;
    public float health;
    public float maxHealth;
    public float maxDamage;

    public GameObject mainBody;
    public GameObject destroyedBody;

    public float generateTime;
    public float generateTimer;

    void OnTriggerEnter(Collider col)
    {
        // Sends maxDamage to every component of the entering object that has ApplyDamage; no
        // receiver is required.
        col.gameObject.SendMessage("ApplyDamage", maxDamage, SendMessageOptions.DontRequireReceiver);
    }

    public void Destroy()
    {
        mainBody.gameObject.SetActive(false);
        if (destroyedBody)
            destroyedBody.gameObject.SetActive(true);
        Generate();
    }

    /// <summary>
    /// Reschedules itself with Invoke at zero delay, about once a frame, adding scaled frame time
    /// until generateTime; IsInvoking keeps at most one call pending. At the end, health is
    /// refilled and the main body returns.
    /// </summary>
    public void Generate()
    {
        if (generateTimer < generateTime)
        {
            if (!IsInvoking())
                Invoke("Generate", 0);
            generateTimer += Time.deltaTime;
        }
        else
        {
            generateTimer = 0;
            health = maxHealth;
            CancelInvoke();
            mainBody.gameObject.SetActive(true);
            if (destroyedBody)
                destroyedBody.gameObject.SetActive(false);
        }
    }

    public void ApplyDamage(float damage)
    {
        if (!isDestoryable) return;
        health -= damage;
        // Example: with maxHealth 100 and damage 30, health goes to 70, 40 and 10, then clamps to
        // 0 and the object breaks.
        health = Mathf.Clamp(health, 0, maxHealth);
        if (health == 0)
        {
            Destroy();
        }
    }
}
