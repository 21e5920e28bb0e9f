// Stand-in for the NGUI plug-in's tweens: from, to and duration in real time, played forward or
// in reverse, shaped by animationCurve, running onFinished when a play ends; UIPlayTween plays its
// target's tweens.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public float tweenFactor;
    /// <summary>1 playing forward, -1 in reverse, 0 at rest.</summary>
    public int playing;
    /// <summary>The value applied is this curve at the factor; linear unless the designer shapes it.</summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    int lastDirection = 1;
    /// <summary>Set by UIPlayTween: the object that goes inactive when a play in this direction ends.</summary>
    internal GameObject disableTarget;
    internal int disableAfter;

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        playing = lastDirection = forward ? 1 : -1;
    }

    public void ResetToBeginning()
    {
        tweenFactor = lastDirection < 0 ? 1f : 0f;
        OnUpdate(animationCurve.Evaluate(tweenFactor));
    }

    void Update()
    {
        if (playing == 0) return;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        tweenFactor = duration > 0 ? Mathf.Clamp01(tweenFactor + playing * dt / duration) : (playing > 0 ? 1f : 0f);
        OnUpdate(animationCurve.Evaluate(tweenFactor));
        if (tweenFactor != (playing > 0 ? 1f : 0f)) return;
        int finished = playing;
        playing = 0;
        EventDelegate.Execute(onFinished);
        if (finished == disableAfter && disableTarget) disableTarget.SetActive(false);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    public float value;

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
        UIPanel panel = GetComponent<UIPanel>();
        if (panel) panel.alpha = value;
        UILabel label = GetComponent<UILabel>();
        if (label) label.color = new Color(label.color.r, label.color.g, label.color.b, value);
        UITexture tex = GetComponent<UITexture>();
        if (tex) tex.color = new Color(tex.color.r, tex.color.g, tex.color.b, value);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        Color c = Color.Lerp(from, to, factor);
        UILabel label = GetComponent<UILabel>();
        if (label) label.color = c;
        UITexture tex = GetComponent<UITexture>();
        if (tex) tex.color = c;
    }
}

/// <summary>
/// Plays the tweens on tweenTarget (and its children when includeChildren is set); on OnClick when
/// its trigger says so. It can activate the target first and have it deactivated when a play ends.
/// A toggle turns a tween that is playing back the other way, and plays one at rest to its far end.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

    void OnClick()
    {
        if (trigger == Trigger.OnClick) Play(true);
    }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget ? tweenTarget : gameObject;
        if (!go.activeSelf)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            go.SetActive(true);
        }
        int dir = (forward ? 1 : -1) * (playDirection == Direction.Toggle ? 1 : (int)playDirection);
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (playDirection == Direction.Toggle) tw.Play(tw.playing != 0 ? tw.playing < 0 : tw.tweenFactor < 0.5f);
            else tw.Play(dir > 0);
            tw.disableTarget = go;
            tw.disableAfter = (int)disableWhenFinished;
        }
    }
}
