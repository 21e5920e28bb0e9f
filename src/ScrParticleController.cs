/*
 * Shows the particle systems whose showAt is at least the given health factor and hides the rest;
 * Start passes 1, so only entries with showAt of 1 or more start on.
 */
using UnityEngine;

public class ScrParticleController : MonoBehaviour
{
    public ParticlesStruct[] particlesStruct;

    void Start()
    {
        ActiveParticle(1);
    }

    public void ActiveParticle(float healthFactor)
    {
        foreach (ParticlesStruct p in particlesStruct)
        {
            // Example: at 0.4, entries with showAt 0.5 or 1 are on, and one with 0.3 is off.
            if (healthFactor <= p.showAt)
            {
                p.particle.gameObject.SetActive(true);
                p.particle.enableEmission = true;
            }
            else
            {
                p.particle.gameObject.SetActive(false);
                p.particle.enableEmission = false;
            }
        }
    }
}
