/*
 * Animates a filled UITexture back and forth in real time: fill rises from 0 to 1 over time
 * seconds, then falls back to 0. invert is on while the fill rises and off while it falls, and
 * enabling the object restarts it from empty.
 */
using UnityEngine;

public class ScrLoadingBar : MonoBehaviour
{
    UITexture uiText;

    public float timer = 0f;
    public float time = 0f;
    public float timeFactor;
    public int turn;
   
    void Awake()
    {
        uiText = GetComponent<UITexture>();
    }

    void OnEnable()
    {
        timer = 0f;
        turn = 1;
    }

    void Update()
    {
        if (timer < time && turn == 1)
        {
            timer += Time.unscaledDeltaTime;
            timeFactor = timer / time;
        }
        else
            if (timer > 0)
            {
                // Once timer reaches time, turn becomes -1, which keeps the first branch closed
                // until timer drops back to zero.
                timer -= Time.unscaledDeltaTime;
                timeFactor = timer / time;
                turn = -1;
            }
            else
            {
                turn = 1;
            }

        uiText.invert = turn == -1 ? false : true;
        uiText.fillAmount = timeFactor;
    }
}
