/*
 * Scrolls the credits scrollbar from its current value toward 1 once startScrollAfter seconds have
 * passed. It uses unscaled time, so it runs even when the game's time scale is zero, and
 * StopScroll restarts that wait.
 */
using UnityEngine;

public class ScrCreditsScroller : MonoBehaviour {

    public UIScrollBar scrollbar;
    public float scrollSpeed;
    public float delayBeforStart;
    public float startScrollAfter;

    [Header("Debug")]
    public float startScrollAfterTimer;
    public float delayBeforStartTimer;
    public float currentValue;
    public bool isStoped;

    public void StartScroll() {

        if (scrollbar.value >= 1f) {
            return;
        }
        // MoveTowards never overshoots 1; with scrollSpeed 0.1, a scroll from 0 takes 10 seconds.
        scrollbar.value=Mathf.MoveTowards(scrollbar.value,1f,scrollSpeed*Time.unscaledDeltaTime);
    }

    public void StopScroll() {
        isStoped = true;
        startScrollAfterTimer = 0f;
    }

	void Update () {

        if (startScrollAfterTimer< startScrollAfter) {
            startScrollAfterTimer += Time.unscaledDeltaTime;
            isStoped = true;
        } else {
            isStoped = false;
        }

        if (!isStoped) {
            StartScroll();
        }
	}
	
}
