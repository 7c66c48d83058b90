/*
 * Steps every IFrameAnimatable in its list with Time.deltaTime once a frame. The list is doubly
 * linked through prev_IFA and next_IFA; items leave it by calling Remove themselves, so the value
 * that StepAnimCode returns is not used. The pump object is made when first needed and kept
 * across scene loads.
 */
using UnityEngine;

public class CodeAnimPump : MonoBehaviour
{
    protected static CodeAnimPump instance = null;
    protected static IFrameAnimatable head = null;

    protected static void cekPump()
    {
        if (instance != null) return;
        GameObject go = new GameObject("CodeAnimPump");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<CodeAnimPump>();
    }

    public static void Add(IFrameAnimatable item)
    {
        cekPump();
        if (item.prev_IFA != null || item.next_IFA != null || head == item) return;
        item.next_IFA = head;
        if (head != null) head.prev_IFA = item;
        head = item;
    }

    public static void Remove(IFrameAnimatable item)
    {
        if (item.prev_IFA == null && item.next_IFA == null && head != item) return;
        if (item.prev_IFA != null) item.prev_IFA.next_IFA = item.next_IFA;
        else head = item.next_IFA;
        if (item.next_IFA != null) item.next_IFA.prev_IFA = item.prev_IFA;
        item.prev_IFA = null;
        item.next_IFA = null;
    }

    void Update()
    {
        IFrameAnimatable item = head;
        while (item != null)
        {
            IFrameAnimatable next = item.next_IFA;
            item.StepAnimCode(Time.deltaTime);
            item = next;
        }
    }

    void OnDestroy()
    {
        if (instance == this) { instance = null; head = null; }
    }
}
