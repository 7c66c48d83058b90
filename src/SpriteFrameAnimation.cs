/*
 * Plays a sprite animation by setting the renderer's main texture to textures loaded from
 * Resources at AnimPath followed by a frame number. PlayAnimCode picks a sequence from
 * AnimasiAnimCode, rewinds it and registers with CodeAnimPump, which calls StepAnimCode each
 * frame. StepAnimCode turns elapsed time into frame steps through PlayAnimCodeFrame, which fires
 * the frame listener and then wraps or stops at the end. stopAnimCode unregisters and calls the
 * completion delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sequence: its frame code as text and as numbers, whether it loops, and the seconds between
/// frames; Module.setAnimasi fills AnimCode, AnimCodeList and loop.
/// </summary>
[System.Serializable]
public class SpriteAnimCode
{
    public string Name;
    public string AnimCode;
    public List<int> AnimCodeList;
    public float DelayAnimCode;
    public bool loop;
    
    /// <summary>
    /// Position in AnimCodeList of the next frame to show; PlayAnimCode rewinds it to 0.
    /// </summary>
    [HideInInspector]
    public int curFrameIndex;
}

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(exSprite))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class SpriteFrameAnimation : MonoBehaviour, IFrameAnimatable, IObjMaxi
{
    public List<SpriteAnimCode> AnimasiAnimCode;
    public bool isChangeAnimCode;

    /// <summary>
    /// Seconds gathered toward the next frame step; the remainder carries over.
    /// </summary>
    private float Timing_Anim_Code;
    private float AdvFrameTime;
    /// <summary>
    /// The sequence being played; 0 until PlayAnimCode sets it.
    /// </summary>
    private int Index_Anim_Code;
    public string AnimPath;
    /// <summary>
    /// Cleared by stopAnimCode, which ends StepAnimCode's catch-up loop.
    /// </summary>
    private bool animating = false;
    /// <summary>
    /// Frame number last shown, compared with targetFrameEvent.
    /// </summary>
    private int lastFrame = 0;
    Texture2D myTexture;
    
    private string currentLabel = string.Empty;
	
    /// <summary>
    /// Links read and written by CodeAnimPump through prev_IFA and next_IFA.
    /// </summary>
    protected IFrameAnimatable f_prev;
    protected IFrameAnimatable f_next;
    protected MaxiDelegate tFrameDel;
    protected int targetFrameEvent;
    
    protected AnimCompleteDelegateObjMaxi animCompleteDelegateMaxi;
    protected int animCompleteDelegateData;
    protected ValueChangedDelegateMaxi valueChangedDelegateMaxi;
    protected int valueChangedDelegateData;
    
    /// <summary>
    /// Adding a mouse listener through IObjMaxi stores nothing.
    /// </summary>
    void IObjMaxi.addEventListener(MouseEvent evt, MaxiDelegate del) 
    {
    }
    
    #region IFrameAnimatable Members

    public IFrameAnimatable prev_IFA
    {
        get
        {
            return this.f_prev;
        }
        set
        {
            f_prev = value;
        }
    }

    public IFrameAnimatable next_IFA
    {
        get
        {
            return this.f_next;
        }
        set
        {
            f_next = value;
        }
    }

    public bool StepAnimCode(float time)
    {
        Timing_Anim_Code += time;
        if (Index_Anim_Code != -1)
        {
            // A zero delay becomes 0.1 seconds, written back into the entry, so the division below
            // never divides by zero.
            if(AnimasiAnimCode[Index_Anim_Code].DelayAnimCode == 0)
            {
                AnimasiAnimCode[Index_Anim_Code].DelayAnimCode = 0.1f;
            }
            
            AdvFrameTime = Timing_Anim_Code / AnimasiAnimCode[Index_Anim_Code].DelayAnimCode;

            // One frame per full delay elapsed: with delay 0.1 and 0.25 seconds gathered, two
            // frames play and 0.05 seconds remain. The loop ends early if a frame stops the
            // animation. The method always returns false.
            while (AdvFrameTime >= 1 && animating)
            {
                AdvFrameTime -= 1;
                Timing_Anim_Code -= AnimasiAnimCode[Index_Anim_Code].DelayAnimCode;
                PlayAnimCodeFrame(Index_Anim_Code);
            }
        }
        return false;
    }
    
    private void PlayAnimCodeFrame(int indexAnimasi) 
    {
        // Unity's equality reports a destroyed component as null; such an object is unlinked from
        // the pump and shows nothing.
        if(this == null) 
        {
            CodeAnimPump.Remove(this);
            return;
        }
        
        lastFrame = AnimasiAnimCode[indexAnimasi].AnimCodeList[AnimasiAnimCode[indexAnimasi].curFrameIndex];
        // A missing texture loads as null, so the current texture stays.
        myTexture = Resources.Load(AnimPath + AnimasiAnimCode[indexAnimasi].AnimCodeList[AnimasiAnimCode[indexAnimasi].curFrameIndex].ToString()) as Texture2D;
        
        // The listener fires each time the target frame number is shown, in any sequence and on
        // every loop.
        if(lastFrame == targetFrameEvent && tFrameDel != null)
        {
            tFrameDel(this);
        }
        
        if (myTexture != null)
        {
            renderer.material.mainTexture = myTexture;
        }
        
        myTexture = null;
        Destroy(myTexture);
        AnimasiAnimCode[indexAnimasi].curFrameIndex++;
        
        // After the last frame a non-looping sequence stops, which also calls the completion
        // delegate, and a looping one rewinds to 0.
        if (AnimasiAnimCode[indexAnimasi].curFrameIndex >= AnimasiAnimCode[indexAnimasi].AnimCodeList.Count)
        {
            if (!AnimasiAnimCode[indexAnimasi].loop)
            {
                stopAnimCode();
            }
            else
            {
                AnimasiAnimCode[indexAnimasi].curFrameIndex = 0;
            }
        }
    }
    
    public void PlayAnimCode(int AnimCodeIndex)
    {
        currentLabel = AnimasiAnimCode[AnimCodeIndex].Name;
        // Timing restarts at 0, so the first frame appears one delay after this call.
        Timing_Anim_Code = 0;
        removeFromAnimCodeList();
        Index_Anim_Code = AnimCodeIndex;
        // The label is set again because removeFromAnimCodeList clears it.
        currentLabel = AnimasiAnimCode[Index_Anim_Code].Name;
        AnimasiAnimCode[Index_Anim_Code].curFrameIndex = 0;
        animating = true;
        CodeAnimPump.Add(this);
    }
    
    public void PlayAnimCode(string AnimCodeName)
    {
        // The first entry with a matching name is played; with no match nothing changes.
        for(int i = 0;i < AnimasiAnimCode.Count;i++)
        {
            if(AnimCodeName == AnimasiAnimCode[i].Name)
            {
                currentLabel = AnimasiAnimCode[Index_Anim_Code].Name;
                Timing_Anim_Code = 0;
                removeFromAnimCodeList();
                Index_Anim_Code = i;
                currentLabel = AnimasiAnimCode[Index_Anim_Code].Name;
                AnimasiAnimCode[Index_Anim_Code].curFrameIndex = 0;
                animating = true;
                CodeAnimPump.Add(this);
                break;
            }
        }
    }

    public void removeFromAnimCodeList()
    {
        CodeAnimPump.Remove(this);
        currentLabel = string.Empty;
    }

    /// <summary>
    /// Calls the completion delegate on every stop: the end of a non-looping sequence, gotoAndStop
    /// and direct calls.
    /// </summary>
    public void stopAnimCode()
    {
        animating = false;
        removeFromAnimCodeList();
        
        if(animCompleteDelegateMaxi  != null) 
            animCompleteDelegateMaxi(this,animCompleteDelegateData);
    }
    
    /// <summary>
    /// Shows one frame directly, without moving curFrameIndex and without firing the frame
    /// listener; the stop still calls the completion delegate.
    /// </summary>
    public void gotoAndStop(int frame)
    {
        stopAnimCode();
        lastFrame = frame;

        myTexture = Resources.Load(AnimPath + frame) as Texture2D;
        
        if (myTexture != null)
        {
            renderer.material.mainTexture = myTexture;
        }
        
        myTexture = null;
    }
    
    /// <summary>
    /// Keeps one listener; a new call replaces it, and targetFrame -1 keeps the old one.
    /// </summary>
    public void addFrameEventListener(int targetFrame, MaxiDelegate del)
    {
        if(targetFrame != -1)
        {
            tFrameDel = del;
            targetFrameEvent = targetFrame;
        }
    }
    #endregion
    
    void Start()
    {
    }
    
    /// <summary>
    /// Rebuilds a sequence's numbers from its text when the counts differ; Convert.ToInt32 throws
    /// on an item that is not a number, including an empty code.
    /// </summary>
    private void doCheckMirror()
    {
        for(int i=0;i<AnimasiAnimCode.Count;i++)
        {
            if(AnimasiAnimCode[i].AnimCodeList.Count != ButtonMaxiSupport.GetItemCount(AnimasiAnimCode[i].AnimCode))
            {
                copyTo(i);
            }
        }
    }
    
    private void copyTo(int index)
    {
        AnimasiAnimCode[index].AnimCodeList.Clear();
        
        for(int j=0;j<ButtonMaxiSupport.GetItemCount(AnimasiAnimCode[index].AnimCode);j++)
        {
            AnimasiAnimCode[index].AnimCodeList.Add(System.Convert.ToInt32(ButtonMaxiSupport.GetItemPos(AnimasiAnimCode[index].AnimCode,j+1)));
        }
        
        print("changed");
    }
	
	
    //----------------------------------------------------------------
    public void SetValueChangedDelegateMaxi(ValueChangedDelegateMaxi del, int data) {}
    public void RemoveValueChangedDelegateMaxi() { }
    public void SetAnimCompleteDelegateMaxi(AnimCompleteDelegateMaxi del, int data) {}
    /// <summary>
    /// Only this setter keeps its delegate; the two setters above store nothing. Removing it resets
    /// the data to -1.
    /// </summary>
    public void SetAnimCompleteDelegateObjMaxi(AnimCompleteDelegateObjMaxi del, int data) {
        animCompleteDelegateMaxi = del;
        animCompleteDelegateData = data;
    }
    public void RemoveAnimCompleteDelegateObjMaxi() {
        animCompleteDelegateMaxi = null;
        animCompleteDelegateData = -1;
    }
    private void addEventListener(MouseEvent evt, MaxiDelegate del) { }
    
    #region IObjMaxi Members
    GameObject IObjMaxi.gameObject 
    { 
        get{ return this.gameObject; } 
    }
    
    Transform IObjMaxi.transform 
    { 
        get{ return this.transform; } 
    }
    #endregion
}
