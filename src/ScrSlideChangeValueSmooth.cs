/*
 * Eases a UISlider to a new value over updateSpeed seconds of real time, shaped by curve.
 */
using UnityEngine;

[AddComponentMenu("UISlider")]
public class ScrSlideChangeValueSmooth : MonoBehaviour
{
    public UISlider slider;
    public AnimationCurve curve;

    [Header("Debug")]
    public float _value;
    public bool isDone;
    public float timer1 = 0f;
    public float time1;
    public float tempValue;
    public float updateSpeed = 1f;

    // Use this for initialization
    void Start()
    {
        if (!slider) slider = GetComponent<UISlider>();

    }

    /// <summary>
    /// The target is value divided by divide, so 30 with 120 gives 0.25; the animation starts from
    /// the slider's current value.
    /// </summary>
    public void ShowSelectedChrDetails(float value, float divide)
    {
        if (!slider) slider = GetComponent<UISlider>();

        _value = value / divide;
        time1 = 0.1f;
        timer1 = 0;
        isDone = false;
        // One animation at a time, eased from where the slider stands now.
        CancelInvoke("startDetailProgress");
        tempValue = slider.value;
        this.startDetailProgress();
    }

    /// <summary>
    /// Reruns itself through Invoke with zero delay, about once a frame, until timer reaches
    /// updateSpeed. isDone is checked before timer grows, so the last step evaluates the curve a
    /// little past 1.
    /// </summary>
    private void startDetailProgress()
    {
        if (timer1 >= updateSpeed)
            isDone = true;

        timer1 += Time.unscaledDeltaTime;
        slider.value = Mathf.Lerp(tempValue, _value, curve.Evaluate(timer1 / updateSpeed));
        if (isDone)
        {
            tempValue = slider.value;
            CancelInvoke();
        }
        else
        {
            Invoke("startDetailProgress", 0);
        }
    }
}
