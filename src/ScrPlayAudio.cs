/*
 * Plays a clip once after a delay counted in scaled or unscaled time. Play does nothing unless
 * root's UIPanel alpha is at least 1, and otherwise it enables the component. Update waits out the
 * delay, adds an AudioSource if none exists, plays the clip and disables the component again.
 */
using UnityEngine;
public class ScrPlayAudio : MonoBehaviour
{
    public float startdelay;
    public bool ignoreTimeScale;
    public AudioClip clip;
    public bool isPlaying;
    public Transform root;
    float timer;

    void Start()
    {
    }

    public void Play()
    {
        if (root.GetComponent<UIPanel>().alpha < 1)
            return;

        isPlaying = true;
        enabled = true;
    }
    /// <summary>
    /// Resets timer, so the next Play waits out the full delay again.
    /// </summary>
    public void Stop()
    {
        isPlaying = false;
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Stop();
        }
        timer = 0;
    }

    void Update()
    {
        if (isPlaying)
        {
            if (timer < startdelay)
            {
                if (ignoreTimeScale)
                {
                    timer += Time.unscaledDeltaTime;
                }
                else
                {
                    timer += Time.deltaTime;
                }
            }
            else
            {
                if (!GetComponent<AudioSource>())
                {
                    gameObject.AddComponent<AudioSource>();
                }
                GetComponent<AudioSource>().PlayOneShot(clip);
                // timer and isPlaying are left as they are, so a later Play without Stop plays on
                // the next frame.
                enabled = false;
            }
        }
    }
}
