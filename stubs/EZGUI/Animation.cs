// Stand-in for EZ GUI's animations: EZAnimator (the pump: an object kept across scene loads that steps
// the stand-in's animations, sprite frames and panel transitions with Time.deltaTime every frame),
// EZAnimation with its interpolators, and AnimatePosition, AnimateScale, AnimateRotation and FadeSprite.
// Modes: To runs from the current value to the end value, By to the current value plus the given
// one; given an explicit start, any mode shows it at once and runs from it to the end value. An
// animation begins after its delay (calling the start delegate), and at the end calls its
// completion delegate once. An animation whose subject is destroyed stops without calling it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animations move through three steps: Run sets the options, shows the given start at once if
/// there is one, and hands Step to EZAnimator only when a delay is pending or a first Step(0) is
/// not already finished. For example, with no delay and a duration of 0, Run begins, applies 1 and
/// calls the completion delegate before it returns, and the pump never sees the animation. Step
/// uses up the wait, then adds frame time to elapsed and applies the eased fraction
/// interpolator(elapsed, 0, 1, duration); backOut and elasticOut can go past 1, so the value can
/// pass the end. Update steps only the callbacks that were there when it began, so one added during
/// a step first runs on the next frame. A callback that returns false or throws is dropped after
/// the loop.
/// </summary>
public class EZAnimator : MonoBehaviour
{
    static EZAnimator s_instance;
    readonly List<Func<float, bool>> steps = new List<Func<float, bool>>();

    /// <summary>Steps step(deltaTime) every frame until it returns false.</summary>
    internal static void Add(Func<float, bool> step)
    {
        if (s_instance == null)
        {
            GameObject go = new GameObject("EZAnimator");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<EZAnimator>();
        }
        s_instance.steps.Add(step);
    }

    void Update()
    {
        int n = steps.Count;
        for (int i = 0; i < n; i++)
        {
            bool more;
            try { more = steps[i](Time.deltaTime); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) steps[i] = null;
        }
        steps.RemoveAll(s => s == null);
    }
}

public abstract class EZAnimation
{
    public enum ANIM_MODE { To, By, FromTo }
    public delegate float Interpolator(float time, float start, float delta, float duration);
    public delegate void CompletionDelegate(EZAnimation anim);

    protected ANIM_MODE mode;
    protected bool hasStart;
    Interpolator interpolator;
    float duration, wait, elapsed;
    CompletionDelegate startDelegate, completedDelegate;
    bool begun;
    /// <summary>Time below which a wait counts as over (float sums of frame times fall short).</summary>
    internal const float Epsilon = 1e-4f;

    bool running;

    protected abstract bool SubjectAlive { get; }
    /// <summary>Fixes the start and end values.</summary>
    protected abstract void Begin();
    /// <summary>Shows the value at f (0 the start, 1 the end).</summary>
    protected abstract void Apply(float f);

    protected void Run(ANIM_MODE mode, bool hasStart, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        this.mode = mode;
        this.hasStart = hasStart;
        interpolator = interp ?? linear;
        duration = dur;
        wait = delay;
        startDelegate = startDel;
        completedDelegate = del;
        running = true;
        if (hasStart && SubjectAlive) Apply(0);
        if ((delay > 0 || Step(0)) && running) EZAnimator.Add(Step);
    }

    bool Step(float dt)
    {
        if (!running) return false;
        if (!SubjectAlive) return running = false;
        if (!begun)
        {
            if ((wait -= dt) > Epsilon) return true;
            dt = Math.Max(0, -wait);
            begun = true;
            Begin();
            if (startDelegate != null) startDelegate(this);
        }
        elapsed += dt;
        if (elapsed < duration - Epsilon)
        {
            Apply(interpolator(elapsed, 0, 1, duration));
            return true;
        }
        Apply(1);
        running = false;
        if (completedDelegate != null) completedDelegate(this);
        return false;
    }

    // The interpolators (Penner's easing equations): the value at time t of a run from b by c over d.
    public static float linear(float t, float b, float c, float d) { return c * t / d + b; }
    public static float sinusOut(float t, float b, float c, float d) { return c * MathF.Sin(t / d * MathF.PI / 2) + b; }
    public static float backOut(float t, float b, float c, float d)
    {
        const float s = 1.70158f;
        t = t / d - 1;
        return c * (t * t * ((s + 1) * t + s) + 1) + b;
    }
    public static float bounceOut(float t, float b, float c, float d)
    {
        t /= d;
        if (t < 1 / 2.75f) return c * (7.5625f * t * t) + b;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return c * (7.5625f * t * t + .75f) + b; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return c * (7.5625f * t * t + .9375f) + b; }
        t -= 2.625f / 2.75f;
        return c * (7.5625f * t * t + .984375f) + b;
    }
    public static float elasticOut(float t, float b, float c, float d)
    {
        if (t <= 0) return b;
        if ((t /= d) >= 1) return b + c;
        float p = d * .3f, s = p / 4;
        return c * MathF.Pow(2, -10 * t) * MathF.Sin((t * d - s) * 2 * MathF.PI / p) + c + b;
    }
    public static float spring(float t, float b, float c, float d)
    {
        t = Mathf.Clamp01(t / d);
        t = (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1 - t, 2.2f) + t) * (1 + 1.2f * (1 - t));
        return b + c * t;
    }
}

/// <summary>The shared part of AnimatePosition, AnimateScale and AnimateRotation.</summary>
public abstract class AnimateVector : EZAnimation
{
    protected GameObject subject;
    Vector3 start, end;

    protected abstract Vector3 Value { get; set; }
    protected override bool SubjectAlive => subject != null;
    protected override void Begin()
    {
        if (hasStart) return;
        Vector3 given = end;
        start = Value;
        end = mode == ANIM_MODE.By ? start + given : given;
    }
    protected override void Apply(float f) { Value = start + (end - start) * f; }

    protected static T Do<T>(T anim, GameObject sub, ANIM_MODE mode, bool hasStart, Vector3 begin, Vector3 dest,
        Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) where T : AnimateVector
    {
        anim.subject = sub;
        anim.start = begin;
        anim.end = dest;
        anim.Run(mode, hasStart, interp, dur, delay, startDel, del);
        return anim;
    }
}

public class AnimatePosition : AnimateVector
{
    protected override Vector3 Value { get => subject.transform.localPosition; set => subject.transform.localPosition = value; }

    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    { return Do(new AnimatePosition(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del); }
    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
    { return Do(new AnimatePosition(), sub, mode, true, begin, dest, interp, dur, delay, startDel, del); }
}

public class AnimateScale : AnimateVector
{
    protected override Vector3 Value { get => subject.transform.localScale; set => subject.transform.localScale = value; }

    public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    { return Do(new AnimateScale(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del); }
    public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
    { return Do(new AnimateScale(), sub, mode, true, begin, dest, interp, dur, delay, startDel, del); }
}

public class AnimateRotation : AnimateVector
{
    protected override Vector3 Value { get => subject.transform.localEulerAngles; set => subject.transform.localEulerAngles = value; }

    public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    { return Do(new AnimateRotation(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del); }
    public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
    { return Do(new AnimateRotation(), sub, mode, true, begin, dest, interp, dur, delay, startDel, del); }
}

/// <summary>Fades a sprite's colour (SetColor).</summary>
public class FadeSprite : EZAnimation
{
    SpriteRoot subject;
    Color start, end;

    protected override bool SubjectAlive => subject != null;
    protected override void Begin()
    {
        if (hasStart) return;
        Color given = end;
        start = subject.color;
        end = mode == ANIM_MODE.By ? start + given : given;
    }
    protected override void Apply(float f) { subject.SetColor(start + (end - start) * f); }

    public static FadeSprite Do(SpriteRoot sub, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    { return Do(sub, mode, false, Color.white, dest, interp, dur, delay, startDel, del); }
    public static FadeSprite Do(SpriteRoot sub, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    { return Do(sub, mode, true, begin, dest, interp, dur, delay, startDel, del); }

    static FadeSprite Do(SpriteRoot sub, ANIM_MODE mode, bool hasStart, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        FadeSprite anim = new FadeSprite { subject = sub, start = begin, end = dest };
        anim.Run(mode, hasStart, interp, dur, delay, startDel, del);
        return anim;
    }
}
