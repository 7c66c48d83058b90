// Stand-in for EZ GUI's controls: IUIObject, POINTER_INFO, CONTROL_STATE, the input and value-changed
// delegates, AutoSpriteControlBase, UIButton, UIListButton, UIRadioBtn, UIProgressBar and UITextField.
// Input reaches OnInput from UIManager.Tap (PRESS, then TAP).
using UnityEngine;

public interface IUIObject
{
    string name { get; set; }
    GameObject gameObject { get; }
    Transform transform { get; }
}

public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
    public enum POINTER_TYPE { MOUSE, TOUCHPAD, RAY }
    public INPUT_EVENT evt;
    public POINTER_TYPE type;
    public RaycastHit hitInfo;
    public Ray ray;
    public float rayDepth;
    public int layerMask;
}

public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
    /// <summary>Set when the layout gives the collider its own size (UpdateCollider leaves it).</summary>
    public bool customCollider;
    protected bool m_controlIsEnabled = true;
    protected CONTROL_STATE m_ctrlState;
    protected EZValueChangedDelegate changeDelegate;
    protected EZInputDelegate inputDelegate;

    public CONTROL_STATE controlState => m_ctrlState;
    public virtual void SetControlState(CONTROL_STATE s) { m_ctrlState = s; }
    public virtual bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); }
    }

    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }
    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
    public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }

    /// <summary>Hands the pointer event to the input delegate.</summary>
    public virtual void OnInput(ref POINTER_INFO ptr) { if (inputDelegate != null) inputDelegate(ref ptr); }

    internal override void Setup()
    {
        if (collider == null) gameObject.AddComponent<BoxCollider>();
        UpdateCollider();
    }

    public override void Hide(bool tf)
    {
        base.Hide(tf);
        if (collider != null) collider.enabled = !tf;
        UpdateCollider();
    }

    /// <summary>Fits a box collider to the sprite's size.</summary>
    public void UpdateCollider()
    {
        BoxCollider box = collider as BoxCollider;
        if (box == null || customCollider || IsHidden() || width <= 0 || height <= 0) return;
        box.size = new Vector3(width, height, 0.001f);
    }

    /// <summary>Whether a tap can reach the control: shown, enabled and active.</summary>
    internal bool Reachable()
    {
        if (this == null || deleted || !enabled || !m_controlIsEnabled || IsHidden()) return false;
        for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false;
        return true;
    }
}

/// <summary>A button: when the pointer event is whenToInvoke (TAP by default) it plays soundOnClick,
/// invokes methodToInvoke on scriptWithMethodToInvoke after delay, and calls the value-changed delegates.</summary>
public class UIButton : AutoSpriteControlBase
{
    public AudioSource soundOnOver, soundOnClick;
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public float delay;

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (deleted || !m_controlIsEnabled || IsHidden()) return;
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) SetControlState(CONTROL_STATE.ACTIVE);
        else if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_CHANGE && ptr.evt != POINTER_INFO.INPUT_EVENT.MOVE) SetControlState(CONTROL_STATE.NORMAL);
        base.OnInput(ref ptr);
        if (ptr.evt != whenToInvoke) return;
        if (soundOnClick != null) soundOnClick.PlayOneShot(soundOnClick.clip);
        if (scriptWithMethodToInvoke != null) scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
        if (changeDelegate != null) changeDelegate(this);
    }
}

public class UIListButton : UIButton { }

/// <summary>A radio button: a tap sets it (clearing the others of its radioGroup under the same
/// parent) and calls the value-changed delegates.</summary>
public class UIRadioBtn : AutoSpriteControlBase
{
    public int radioGroup;
    bool state;

    public bool Value
    {
        get { return state; }
        set
        {
            state = value;
            if (!value || transform.parent == null) return;
            foreach (Transform t in transform.parent)
            {
                UIRadioBtn other = t.GetComponent<UIRadioBtn>();
                if (other != null && other != this && other.radioGroup == radioGroup) other.state = false;
            }
        }
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (deleted || !m_controlIsEnabled || IsHidden()) return;
        base.OnInput(ref ptr);
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        Value = true;
        if (changeDelegate != null) changeDelegate(this);
    }
}

/// <summary>A bar showing Value, from 0 (empty) to 1 (full).</summary>
public class UIProgressBar : AutoSpriteControlBase
{
    float value;
    public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

public class UITextField : AutoSpriteControlBase
{
    public string text = "";
    public string Text { get { return text; } set { text = value ?? ""; } }
}
