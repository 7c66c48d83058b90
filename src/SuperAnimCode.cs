/*
 * Serializable data for one named animation: clip number, code string and list, delay, looping and
 * current frame index.
 */
using System.Collections.Generic;

[System.Serializable]
public class SuperAnimCode
{
    public string Name; 
    public int ClipNum;

    public string AnimCode;
    public List<int> AnimCodeList;
    public float DelayAnimCode;
    public bool loop;
    
    [UnityEngine.HideInInspector]
    public int curFrameIndex;
}
