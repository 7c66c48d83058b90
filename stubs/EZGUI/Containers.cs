// Stand-in for EZ GUI's containers: UIScrollList (items laid out in a row or column under a "Mover"
// child, scrolled by ScrollListTo) and UIPanelBase/UIPanel (BringIn and Dismiss, each finishing after
// a transition of transitionDuration seconds of game time), with EZTransition.
using System.Collections.Generic;
using UnityEngine;

public class EZTransition
{
    public string name;
    public EZTransition(string name) { this.name = name; }
}

public class UIScrollList : MonoBehaviour
{
    public enum ORIENTATION { HORIZONTAL, VERTICAL }
    public ORIENTATION orientation;
    public Vector2 viewableArea;
    public float itemSpacing;
    /// <summary>
    /// Nothing in this stub reads touchScroll, so the list never scrolls by dragging, whatever its
    /// value; in EZ GUI, setting it lets a drag scroll the list.
    /// </summary>
    public bool touchScroll = true;
    readonly List<GameObject> items = new List<GameObject>();
    float scrollPos;
    Transform mover;

    public int Count => items.Count;
    public float ScrollPosition => scrollPos;

    Transform Mover
    {
        get
        {
            if (mover == null) mover = transform.FindChild("Mover");
            if (mover == null)
            {
                mover = new GameObject("Mover").transform;
                mover.parent = transform;
                mover.localPosition = Vector3.zero;
            }
            return mover;
        }
    }

    public void AddItem(IUIObject item) { Add(item.gameObject); }

    /// <summary>Adds a copy of prefab showing text (in its SpriteText), and returns it.</summary>
    public GameObject CreateItem(GameObject prefab, string text)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        SpriteText label = go.GetComponentInChildren<SpriteText>();
        if (label != null) label.Text = text;
        Add(go);
        return go;
    }

    public void ClearList(bool destroy)
    {
        foreach (GameObject go in items) if (destroy && go != null) Destroy(go);
        items.Clear();
        scrollPos = 0;
    }

    public void ScrollListTo(float pos)
    {
        scrollPos = Mathf.Clamp01(pos);
        Layout();
    }

    void Add(GameObject go)
    {
        items.RemoveAll(i => i == null);
        items.Add(go);
        go.transform.parent = Mover;
        Layout();
    }

    void Layout()
    {
        bool across = orientation == ORIENTATION.HORIZONTAL;
        float view = across ? viewableArea.x : viewableArea.y, offset = 0;
        foreach (GameObject go in items)
        {
            if (go == null) continue;
            SpriteRoot s = go.GetComponent<SpriteRoot>();
            float size = s == null ? 0 : across ? s.width : s.height;
            float at = -view / 2 + offset + size / 2;
            Vector3 p = go.transform.localPosition;
            go.transform.localPosition = across ? new Vector3(at, 0, p.z) : new Vector3(0, -at, p.z);
            offset += size + itemSpacing;
        }
        float travel = System.Math.Max(0, offset - itemSpacing - view) * scrollPos;
        Mover.localPosition = across ? new Vector3(-travel, 0, 0) : new Vector3(0, travel, 0);
    }
}

public class UIPanelBase : MonoBehaviour
{
    public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);
    public float transitionDuration = 0.3f;
    public bool deactivateAllOnDismiss;
    TransitionCompleteDelegate tempDelegates;
    int transitionId;

    /// <summary>Called once, when the running (or next) transition ends.</summary>
    public void AddTempTransitionDelegate(TransitionCompleteDelegate del) { tempDelegates += del; }

    public virtual void BringIn()
    {
        if (!gameObject.active) gameObject.SetActiveRecursively(true);
        StartTransition(new EZTransition("Bring In Forward"), false);
    }

    public virtual void Dismiss() { StartTransition(new EZTransition("Dismiss Forward"), deactivateAllOnDismiss); }

    /// <summary>
    /// Unlike EZ GUI, whose panel transitions play the animations set on them, this stub moves and
    /// fades nothing: a transition only waits transitionDuration seconds, deactivates if asked,
    /// then calls the temporary delegates once.
    /// </summary>
    void StartTransition(EZTransition transition, bool deactivate)
    {
        int id = ++transitionId;
        float left = transitionDuration;
        EZAnimator.Add(dt =>
        {
            if (this == null || id != transitionId) return false;
            if ((left -= dt) > EZAnimation.Epsilon) return true;
            if (deactivate) gameObject.SetActiveRecursively(false);
            TransitionCompleteDelegate done = tempDelegates;
            tempDelegates = null;
            if (done != null) done(this, transition);
            return false;
        });
    }
}

public class UIPanel : UIPanelBase { }
