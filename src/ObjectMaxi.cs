/*
 * Declares the event contracts for sprite objects. IObjMaxi lets callers register listeners for
 * mouse, value-change and animation-complete events, each with an int handed back to the callback,
 * and exposes the object's GameObject and Transform. IFrameAnimatable's prev and next properties
 * let animatable objects be chained in a doubly linked list and stepped by elapsed time.
 */
using UnityEngine;
public interface IObjMaxi
{
    void addEventListener(MouseEvent evt, MaxiDelegate del);
    void SetAnimCompleteDelegateMaxi(AnimCompleteDelegateMaxi del, int data);
    void SetValueChangedDelegateMaxi(ValueChangedDelegateMaxi del, int data);
    void SetAnimCompleteDelegateObjMaxi(AnimCompleteDelegateObjMaxi del, int data);

    GameObject gameObject { get; }
    Transform transform { get; }
}

public enum MouseEvent
{
    /// <summary>
    /// NOACTION is explicitly 0; MOUSEOVER and MOUSEOUT follow as 1 and 2.
    /// </summary>
    NOACTION = 0,
    MOUSEOVER,
    MOUSEOUT
}

public delegate void ValueChangedDelegateMaxi(IObjMaxi obj, int data);
public delegate void MaxiDelegate(IObjMaxi obj);
public delegate void AnimCompleteDelegateObjMaxi(IObjMaxi obj, int data);
public delegate void AnimCompleteDelegateMaxi(SpriteBase sprite, int data);

public interface IFrameAnimatable
{
    bool StepAnimCode(float time);
    IFrameAnimatable prev_IFA { get; set; }
    IFrameAnimatable next_IFA { get; set; }
}
