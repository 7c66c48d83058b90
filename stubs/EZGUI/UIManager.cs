// Stand-in for EZ GUI's UIManager: the scene's input dispatcher. There is no pointer device here:
// the host calls Tap to press and release at a world point on a control.
using UnityEngine;

[System.Serializable]
public class EZCameraSettings
{
    public Camera camera;
    public int mask = -1;
    public float rayDepth = float.PositiveInfinity;
}

public class UIManager : MonoBehaviour
{
    static UIManager s_instance;
    public bool blockInput;
    public EZCameraSettings[] uiCameras = { new EZCameraSettings(), new EZCameraSettings() };
    public Camera rayCamera;
    AutoSpriteControlBase target;

    /// <summary>The scene's UIManager; one is made (for this scene only) if there is none.</summary>
    public static UIManager instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = GameObject.Find("UIManager");
                s_instance = go != null ? go.GetComponent<UIManager>() : null;
                if (s_instance == null) s_instance = new GameObject("UIManager").AddComponent<UIManager>();
            }
            return s_instance;
        }
    }

    void Awake() { if (s_instance == null) s_instance = this; }

    /// <summary>A finger put down and lifted at worldPoint on the control: PRESS, then TAP, each
    /// delivered to the control's OnInput unless input is blocked or the control is hidden,
    /// inactive or disabled. Returns whether any event was delivered.</summary>
    public bool Tap(AutoSpriteControlBase ctl, Vector3 worldPoint)
    {
        bool delivered = false;
        target = ctl;
        foreach (POINTER_INFO.INPUT_EVENT evt in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP })
        {
            if (blockInput || target == null || !target.Reachable()) break;
            POINTER_INFO ptr = new POINTER_INFO
            {
                evt = evt,
                type = POINTER_INFO.POINTER_TYPE.TOUCHPAD,
                ray = new Ray(worldPoint, Vector3.forward),
                rayDepth = float.PositiveInfinity,
                layerMask = -1,
                hitInfo = new RaycastHit { point = worldPoint, collider = target.collider },
            };
            target.OnInput(ref ptr);
            delivered = true;
        }
        target = null;
        return delivered;
    }

    /// <summary>Taps the control on go (see the other overload).</summary>
    public bool Tap(GameObject go, Vector3 worldPoint)
    {
        return go != null && Tap(go.GetComponent<AutoSpriteControlBase>(), worldPoint);
    }

    /// <summary>Sends the rest of the current tap to another control.</summary>
    public void Retarget(IUIObject from, IUIObject to)
    {
        AutoSpriteControlBase ctl = to as AutoSpriteControlBase;
        if (ctl != null) target = ctl;
    }
}
