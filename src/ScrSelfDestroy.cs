/*
 * Removes its GameObject once its renderer is not visible to any camera. With destroyAuto set, it
 * also removes it when the GUI is in the game section, or after destroyTime seconds of scaled
 * time.
 */
using UnityEngine;

public class ScrSelfDestroy : MonoBehaviour
{
    public bool destroyAuto;
    public float destroyTime;
    public float destroyTimer;

    public Renderer mr;

    public void SelfDestroy()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Falls back to the MeshRenderer on this object when none was assigned.
        if (!mr) mr = GetComponent<MeshRenderer>();

        if (destroyAuto)
        {
            if (ScrGuiManager.instance.currentSection == SectionEnum.game)
            {
                Destroy(gameObject);
            }

            if (destroyTimer < destroyTime)
            {
                destroyTimer += Time.deltaTime;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        if (!mr.isVisible)
        {
            Destroy(gameObject);
        }
    }
}
