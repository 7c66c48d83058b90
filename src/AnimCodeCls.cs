/*
 * One animation code of a UIButtonMaxi: the frames as text ("1,2,3") and as numbers, whether it
 * loops, the seconds between frames, and where it is now. DefaultAnimCodeCls is the button's own
 * code that plays all its frames.
 */
using System.Collections.Generic;

[System.Serializable]
public class AnimCodeCls
{
    public string name;
    public string animCode = string.Empty;
    public List<int> animCodeExecute = new List<int>();
    public bool loop;
    public float delay = 0.1f;

    [UnityEngine.HideInInspector]
    public int nowIdx;
    [UnityEngine.HideInInspector]
    public int nowFrame;
}

[System.Serializable]
public class DefaultAnimCodeCls : AnimCodeCls
{
}
