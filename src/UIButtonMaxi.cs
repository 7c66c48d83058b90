/*
 * Extends UIButton with timed sprite frame sequences, hover tracking with optional per-pixel alpha
 * testing, and single-slot callbacks for hover, click, frame reach and animation end. A sequence
 * is either the default one, built over the sprite's frames and selected when Index_Anim_Code is
 * -1, or a named AnimCodeCls entry whose animCodeExecute list holds 1-based frame numbers. The
 * play methods reset timing and position, open the bolehPlayAnimasiAnimCode gate and add the
 * button to CodeAnimPump. StepAnimCode turns elapsed time into whole steps through
 * PlayAnimCodeFrame, and StopAnim closes the gate, removes the button from the pump and fires the
 * completion callback. OnInput filters events, updates hover state and passes clicks to CheckPoint
 * for dispatch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------------------------------------
/**
	@brief Digunakan untuk membuat tombol Manual Animation Code versi Maxi pada
			daftar theMaxi Components.

	Script ini digunakan untuk menambah animasi Code pada tombol.

	Untuk assetnya dapat dicari di dokument
	
	@note
	Jika ingin mengetahui cara memakainya lihat di video tutorial Maxi Animation Code
	di bagian supportPage.
*/
//----------------------------------------------------------------------------------------
[AddComponentMenu("Component/MaxiComponents/ButtonMaxi")]

/**
	@nosubgrouping
*/
public class UIButtonMaxi : UIButton, IFrameAnimatable, IObjMaxi
{
    //----------------------------------------------------------------------------------------
    protected MouseEvent mouseEvt;
    /// <summary>
    /// Single listeners set by addEventListener; a second registration for the same event replaces
    /// the first, and OnInput calls each one once per change into or out of hover.
    /// </summary>
    protected MaxiDelegate overDel = null;
    protected MaxiDelegate outDel = null;
    /// <summary>
    /// Frame-reach listener and the frame it waits for; -1 in targetFrameEvent means none, and
    /// PlayAnimCodeFrame compares it with the frame just shown on each step.
    /// </summary>
    protected MaxiDelegate tFrameDel = null;
    protected int targetFrameEvent;
    /// <summary>
    /// StopAnim prefers this callback, passing animCompleteDelegateData back, over the base
    /// animCompleteDelegate.
    /// </summary>
    protected AnimCompleteDelegateMaxi animCompleteDelegateMaxi = null;// When animation ends
    protected int animCompleteDelegateData;// When animation ends

    /// <summary>
    /// Click callback used by CheckPoint in preference to the base changeDelegate;
    /// RemoveValueChangedDelegateMaxi resets its data to -1.
    /// </summary>
    protected ValueChangedDelegateMaxi valueChangedDelegateMaxi = null;
    protected int valueChangedDelegateData;
    //----------------------------------------------------------------------------------------

    protected IFrameAnimatable f_prev = null;
    protected IFrameAnimatable f_next = null;

    /// <summary>
    /// Alpha threshold in 0-255 units for per-pixel hit testing: 0 or less accepts any hit on the
    /// collider, otherwise the pixel under the pointer must reach pointOnSprite / 255 alpha, so 10
    /// gives about 0.039. OnInput clamps values above 255 to 255.
    /// </summary>
    public int pointOnSprite = 10;

	/// <summary>
	/// When false, OnInput ignores input while Time.timeScale is 0 and puts the control back to
	/// NORMAL unless it is disabled.
	/// </summary>
	public bool checkOnPauseMode = false;

	/// <summary>
	/// Copied into AnimationDefault by Start, so later changes to these fields do not reach the
	/// default sequence.
	/// </summary>
	public bool DefaultAnimLoop = false;
	public float DefaultAnimDelay = 0.1f;

	public bool AutoplayControlAnimOnStart = false;

	/// <summary>
	/// Named sequences; copyAnimcodeExecute parses each entry's animCode string into
	/// animCodeExecute, and playback reads only animCodeExecute.
	/// </summary>
	public List<AnimCodeCls>	AnimasiAnimCode = new	List<AnimCodeCls>();

	protected int				setDefaultFrame = 0;

	/// <summary>
	/// -1 selects the default sequence; any other value indexes AnimasiAnimCode and must be in
	/// range whenever StepAnimCode runs.
	/// </summary>
	[HideInInspector]
	public int Index_Anim_Code;

	/// <summary>
	/// Seconds gathered toward the next step; StepAnimCode subtracts one delay for each step played
	/// and keeps the remainder.
	/// </summary>
	[HideInInspector]
	public float Timing_Anim_Code;

	/// <summary>
	/// Copy of each entry's animCode string, used by the checks outside play mode to find entries
	/// whose parsed frames are stale.
	/// </summary>
	[HideInInspector]
	public List<string>	AnimCodeMirror = new List<string>();

	/// <summary>
	/// Name of the named sequence that was active when StopAnim last ran; it stays unchanged when
	/// the default sequence stops.
	/// </summary>
	[HideInInspector]
	public string LastAnimCodePlayed = string.Empty;

	/// <summary>
	/// When true, OnInput drops every event while animating is set, which the play methods here set
	/// and StopAnim clears.
	/// </summary>
	public bool DisableInputWhileAnimating = false;
	protected bool lockInput = false;


	/// <summary>
	/// Enables the hover checks in OnInput; CheckPoint clears it while a click is dispatched and
	/// sets it back afterwards.
	/// </summary>
	protected bool bolehCekOver = true;

	protected float AdvFrameTime;

	/// <summary>
	/// Direction for named sequences, cleared by playAnimCode and set by playAnimCodeInReverse; the
	/// default sequence always runs forward.
	/// </summary>
	protected bool reverseAnimCode = false;

	protected int lastIdxAnimation = -1;
	protected int lastIdxFrame = -1;

	protected float alphaIgnore;

	protected Vector2 checkPos = new Vector2();
	protected Color pixelResult = new Color();

	/// <summary>
	/// Last frame reported or shown, and last known sprite frame count; getMaxFrame falls back to
	/// lastMaxFrame when no sprite animation is current.
	/// </summary>
	protected int lastFrame = 0, lastMaxFrame = 0;

	/// <summary>
	/// Range modes of gotoAndPlayThenStop and gotoAndPlayThenLoop, applied to the default sequence
	/// only; PlayAnim and StopAnim leave them as they are.
	/// </summary>
	protected bool isGotoAndPlayThenStop = false;
	protected bool isGotoAndPlayThenLoop = false;

	/// <summary>
	/// Range bounds as positions in the default sequence's item list, compared with
	/// AnimationDefault.nowIdx after it advances.
	/// </summary>
	protected int endOfFrame =0;
	protected int startOfFrame =0;

	protected int animCodeLength;

	protected int[] tmpArrAnim;

	/// <summary>
	/// The default sequence, filled in Start and used whenever Index_Anim_Code is -1.
	/// </summary>
	protected DefaultAnimCodeCls AnimationDefault= new DefaultAnimCodeCls();
	/// <summary>
	/// Gate read by PlayAnimCodeFrame: while false a step only sets currentLabel, so StopAnim halts
	/// playback even in the middle of StepAnimCode's loop.
	/// </summary>
	protected bool bolehPlayAnimasiAnimCode = false;
	protected string currentLabel;

	protected int animCodeMaxIdx = 0;
	protected int animDefaultMaxIdx = 0;
	
	/// <summary>
	/// Hover state written by OnInput and read by isOver and by the over/out edge logic.
	/// </summary>
	protected bool isMouseOver = false;

	public bool isChangedAnimCode = false;

    //-------------------------------------------------------------------boolean, int, float---
    /**
	* 
	* Fungsi yang digunakan Untuk menangkap saat tombol di klik
	* Contoh cara menggunakanya	:
	* <code>
	* SetValueChangedDelegateMaxi(OnPress, 0);
	* </code>
	* @param[in] <b>MaxiDelegate </b>: Adalah objek yang akan ditangkap jika ada event klik mouse
	* @param[in] <b>int </b>: data yang dikirimkan bersama tangkapan
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void SetValueChangedDelegateMaxi(ValueChangedDelegateMaxi del, int data)
    {
        valueChangedDelegateMaxi = del;
        valueChangedDelegateData = data;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk menghapus menangkap 
	* Contoh cara menggunakanya	:
	* <code>
	* RemoveValueChangedDelegateMaxi();
	* </code>
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void RemoveValueChangedDelegateMaxi()
    {
        valueChangedDelegateData = -1;
        valueChangedDelegateMaxi = null;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk menangkap saat selesai kerja animasi
	* Contoh cara menggunakanya	:
	* <code>
	* SetAnimCompleteDelegateMaxi(EndAnim, 0);
	* </code>
	* @param[in] <b>MaxiDelegate </b>: Adalah objek yang akan ditangkap jika ada event klik mouse
	* @param[in] <b>int </b>: data yang dikirimkan bersama tangkapan
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void SetAnimCompleteDelegateMaxi(AnimCompleteDelegateMaxi del, int data)
    {
        animCompleteDelegateMaxi = del;
        animCompleteDelegateData = data;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk menambah event saat tombol ditekan
	* Contoh cara menggunakanya	:
	* <code>
	* addEventListener(MouseEvent.MOUSEOVER, mMouseOver);
	* </code>
	* @param[in] <b>MouseEvent </b>*: enum untuk menentukan aksi dari mouse
	* @param[in] <b>MaxiDelegate </b>: Adalah objek yang akan dipanggil jika ada event klik mouse
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void addEventListener(MouseEvent evt, MaxiDelegate del)
    {
        // Only MOUSEOVER and MOUSEOUT have slots; any other MouseEvent value is ignored.
        if (evt == MouseEvent.MOUSEOVER)
        {
            overDel = del;
        }
        else if (evt == MouseEvent.MOUSEOUT)
        {
            outDel = del;
        }

    }
    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk menambah event saat frame didalam tombol mencapai target frame
	* Contoh cara menggunakanya	:
	* <code>
	* addFrameEventListener(2, mOverFrame);
	* </code>
	* @param[in] <b>int </b>: Adalah target frame
	* @param[in] <b>MaxiDelegate </b>: Adalah objek yang akan dipanggil jika ada event klik mouse
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void addFrameEventListener(int targetFrame, MaxiDelegate del)
    {
        // -1 is the "no listener" marker used by removeFrameEventListener, so it is rejected here
        // and any previous listener stays in place.
        if (targetFrame != -1)
        {
            tFrameDel = del;
            targetFrameEvent = targetFrame;
        }
    }
    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk menghapus event saat tombol ditekan
	* Contoh cara menggunakanya	:
	* <code>
	* removeEventListener(MouseEvent.MOUSEOVER, mMouseOver);
	* </code>
	* @param[in] <b>MouseEvent </b>*: enum untuk menentukan aksi dari mouse
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void removeEventListener(MouseEvent evt)
    {
        if (evt == MouseEvent.MOUSEOVER)
        {
            overDel = null;
        }
        else if (evt == MouseEvent.MOUSEOUT)
        {
            outDel = null;
        }
    }
    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk menghapus event saat frame didalam tombol mencapai target frame
	* Contoh cara menggunakanya	:
	* <code>
	* removeFrameEventListener();
	* </code>
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void removeFrameEventListener()
    {
        tFrameDel = null;
        targetFrameEvent = -1;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk memainkan animation code
	* Contoh cara menggunakanya	:
	* <code>
	* StepAnimCode(20f);
	* </code>
	* @param[in] <b>float </b>: Besarnya timing dari frame animation
	* @return <b>bool</b> :
	* return:
	* - <b> false </b>: Complete
	* - <b> true </b>: Still running
	*/
    //----------------------------------------------------------------------------------------
    public bool StepAnimCode(float time)
    {

        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // destroyed button stops stepping here.
        if (this == null)
        {
            return false;
        }

        // Time is gathered first and turned into whole steps below: with a 0.1 delay and 0.25
        // gathered seconds, AdvFrameTime is 2.5, so two steps play and 0.05 carries over.
        Timing_Anim_Code += time;

        if (Index_Anim_Code != -1)
        {
            // A zero delay is replaced by 0.1 and written back into the entry, since dividing by
            // zero would give an endless number of steps.
            if (AnimasiAnimCode[Index_Anim_Code].delay == 0)
            {
                AnimasiAnimCode[Index_Anim_Code].delay = 0.1f;
            }

            AdvFrameTime = Timing_Anim_Code / AnimasiAnimCode[Index_Anim_Code].delay;

            // The index test ends the loop early if a callback fired during PlayAnimCodeFrame
            // switches to the default sequence.
            while (AdvFrameTime >= 1f && Index_Anim_Code != -1)
            {
                AdvFrameTime -= 1f;
                Timing_Anim_Code -= AnimasiAnimCode[Index_Anim_Code].delay;

                PlayAnimCodeFrame(Index_Anim_Code);
            }
        }
        else
        {
            if (AnimationDefault.delay == 0)
            {
                AnimationDefault.delay = 0.1f;
            }

            AdvFrameTime = Timing_Anim_Code / AnimationDefault.delay;

            // Likewise ends once a callback switches to a named sequence.
            while ((AdvFrameTime >= 1f && Index_Anim_Code == -1))
            {
                AdvFrameTime -= 1f;
                Timing_Anim_Code -= AnimationDefault.delay;

                PlayAnimCodeFrame(Index_Anim_Code);
            }
        }
        
        return false;
    }

    /// <summary>
    /// Shows one step of the selected sequence, fires the frame listener when its frame matches,
    /// then advances the position and applies the range, stop and wrap rules.
    /// </summary>
    private void PlayAnimCodeFrame(int indexAnimasi)
    {
        if (indexAnimasi == -1)
        {
            currentLabel = "DefaultAnim";

            if (bolehPlayAnimasiAnimCode)
            {
                // The default sequence is read by 1-based item position, so nowIdx 0 shows the
                // first item; the item text is converted to the frame number.
                SetCurFrame(System.Convert.ToInt32(ButtonMaxiSupport.GetItemPos(AnimationDefault.animCode, (AnimationDefault.nowIdx + 1))));
                AnimationDefault.nowFrame = System.Convert.ToInt32(ButtonMaxiSupport.GetItemPos(AnimationDefault.animCode, (AnimationDefault.nowIdx + 1)));
                
                // The listener runs before nowIdx advances, on every step that shows the target
                // frame, including each pass of a loop.
                if(tFrameDel !=null && targetFrameEvent == AnimationDefault.nowFrame)
                {
                    tFrameDel(this);
                }
                
                lastFrame = AnimationDefault.nowFrame;

                

                AnimationDefault.nowIdx += 1;

                // Range stop: with start 1 and end 3, positions 1, 2 and 3 are shown, and the step
                // that shows position 3 raises nowIdx to 4, which stops playback.
                if (isGotoAndPlayThenStop && AnimationDefault.nowIdx > endOfFrame)
                {
                    StopAnim();
                    isGotoAndPlayThenStop = false;
                }

                // Range loop: once the position passes endOfFrame it returns to startOfFrame, so
                // playback cycles over start through end inclusive.
                if (isGotoAndPlayThenLoop && (AnimationDefault.nowIdx > endOfFrame))
                {

                    AnimationDefault.nowIdx = startOfFrame;
                }


                // Whole-sequence end: with 5 items, the step showing position 4 raises nowIdx to
                // 5, equal to the count, which stops a non-looping sequence or returns a looping
                // one to 0.
                if (!AnimationDefault.loop)
                {

					if (AnimationDefault.nowIdx == ButtonMaxiSupport.GetItemCount(AnimationDefault.animCode))
					{
						StopAnim();
					}
                }
                else
                {
					if (AnimationDefault.nowIdx == ButtonMaxiSupport.GetItemCount(AnimationDefault.animCode))
					{
						AnimationDefault.nowIdx = 0;
					}
                }

            }
        }
        else
        {

            currentLabel = AnimasiAnimCode[indexAnimasi].name;

            if (bolehPlayAnimasiAnimCode)
            {
                // animCodeExecute holds 1-based frame numbers, so a list of 1, 3, 2 shows sprite
                // frames 0, 2 and 1.
                AnimasiAnimCode[indexAnimasi].nowFrame = AnimasiAnimCode[indexAnimasi].animCodeExecute[AnimasiAnimCode[indexAnimasi].nowIdx] - 1;

                // A frame at or past the sprite's frame count is not applied, but it still counts
                // as the current frame for the listener and lastFrame.
                if (AnimasiAnimCode[indexAnimasi].nowFrame < getMaxFrame())
                {
                    SetCurFrame(AnimasiAnimCode[indexAnimasi].nowFrame);
                }

                if(tFrameDel !=null && targetFrameEvent == AnimasiAnimCode[indexAnimasi].nowFrame)
                {
					tFrameDel(this);
                }

                lastFrame = AnimasiAnimCode[Index_Anim_Code].nowFrame;

                if (!reverseAnimCode)
                {
                    AnimasiAnimCode[indexAnimasi].nowIdx += 1;
				}
				else
				{
                    AnimasiAnimCode[indexAnimasi].nowIdx -= 1;
				}

                // Forward playback ends when nowIdx reaches Count and reverse when it reaches -1;
                // a non-looping sequence stops there and a looping one restarts from the opposite
                // end.
                if (!AnimasiAnimCode[indexAnimasi].loop)
                {
                    if (!reverseAnimCode)
                    {
                        if (AnimasiAnimCode[indexAnimasi].nowIdx == AnimasiAnimCode[indexAnimasi].animCodeExecute.Count)
                        {
                            StopAnim();
                        }
                    }
                    else
                    {
                        if (AnimasiAnimCode[indexAnimasi].nowIdx == -1)
                        {
                            StopAnim();
                        }
                    }
                }
                else
                {

                    if (!reverseAnimCode)
                    {
						if (AnimasiAnimCode[indexAnimasi].nowIdx == AnimasiAnimCode[indexAnimasi].animCodeExecute.Count)
						{
							AnimasiAnimCode[indexAnimasi].nowIdx = 0;
						}
                    }else
                    {
                        if (AnimasiAnimCode[indexAnimasi].nowIdx == -1)
                        {
                            AnimasiAnimCode[indexAnimasi].nowIdx = AnimasiAnimCode[indexAnimasi].animCodeExecute.Count - 1;
                        }
                    }


                }
            }
            
        }
    }
    

    /// <summary>
    /// Neighbour links required by IFrameAnimatable; this class only stores and returns them.
    /// </summary>
    public IFrameAnimatable prev_IFA
    {
        get
        {
            return f_prev;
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
            return f_next;
        }
        set
        {
            f_next = value;
        }
    }

    /// <summary>
    /// Leaves CodeAnimPump before the base teardown runs.
    /// </summary>
    public override void OnDestroy()
    {
        removeFromAnimCodeList();
        base.OnDestroy();
    }

    public override bool controlIsEnabled
    {
        get
        {
            return m_controlIsEnabled;
        }
        set
        {
            // Re-enabling sets NORMAL only when coming from disabled, and calls the base StopAnim,
            // which bypasses this class's override with its pump removal and completion callbacks.
            bool wasDisabled = !m_controlIsEnabled;
            m_controlIsEnabled = value;

            if (!value)
            {
                SetControlState(CONTROL_STATE.DISABLED);
            }
            else if (wasDisabled)
            {
                SetControlState(CONTROL_STATE.NORMAL);
                base.StopAnim();
            }
        }
    }
    public override void Start()
    {
        base.Start();

        // The base StopAnim halts any base sprite animation without firing this class's completion
        // callbacks.
        base.StopAnim();

        if (Application.isPlaying)
        {
            AnimationDefault.name = "DefaultAnim";
            // The default sequence spans 0 through getMaxFrame() - 1 through
            // CreateSequensialNumber and takes its loop and delay from the inspector fields;
            // getMaxFrame needs a current sprite animation, so this follows base.Start.
            AnimationDefault.animCode = ButtonMaxiSupport.CreateSequensialNumber(0, getMaxFrame() - 1);
            animDefaultMaxIdx = ButtonMaxiSupport.GetItemCount(AnimationDefault.animCode);
            AnimationDefault.nowIdx = 0;
            AnimationDefault.loop = this.DefaultAnimLoop;
            AnimationDefault.delay = this.DefaultAnimDelay;

            // StopAnim before PlayAnim fires any completion callback already set and takes the
            // button out of CodeAnimPump before play begins.
            if (AutoplayControlAnimOnStart)
            {
                StopAnim();
                PlayAnim();
            }
        }
        isChangedAnimCode = true;
    }

    protected override void OnEnable()
    {
        // Each enable in play mode starts idle and unlocked; the base StopAnim is used, so no
        // completion callback fires.
        base.OnEnable();
        
		if(Application.isPlaying)
		{
			lockInput = false;
			base.StopAnim();
            animating = false;
			bolehPlayAnimasiAnimCode = false;
            removeFromAnimCodeList();
		}
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // kena bug harus di hajar pake lock input
		if(Application.isPlaying)
		{

        // Input stays locked after a disable until OnEnable or the LockInput property clears it.
        lockInput = true;
        base.StopAnim();
        animating = false;
        bolehPlayAnimasiAnimCode = false;
        removeFromAnimCodeList();
		}
    }
    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk mengembalikan nama animation code terakhir yang ditekan
	* Contoh cara menggunakanya	:
	* <code>
	* GetCurrentLabel();
	* </code>
	* @return [Type]<b>string</b> : nama animation code terakhir yang ditekan
	*
	*/
    //----------------------------------------------------------------------------------------
    public string GetCurrentLabel()
    {
        return currentLabel;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk mengambil frame saat ini
	* Contoh cara menggunakanya	:
	* <code>
	* GetCurrentFrame();
	* </code>
	* @return [Type]<b>int</b> : frame saat ini
	*
	*/
    //----------------------------------------------------------------------------------------
    public int GetCurrentFrame()
    {

		// With no named sequences, or with the default one selected, the default frame is
		// reported; otherwise the selected entry's nowFrame, which stays readable after StopAnim
		// because Index_Anim_Code is not reset.
		if (Index_Anim_Code == -1 || AnimasiAnimCode.Count == 0)
        {
            lastFrame = AnimationDefault.nowFrame;
            return lastFrame;
        }

        lastFrame = AnimasiAnimCode[Index_Anim_Code].nowFrame;
        return lastFrame;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk mengatur frame sekarang
	* Contoh cara menggunakanya	:
	* <code>
	* SetCurrentFrame();
	* </code>
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    protected void SetCurrentFrame(int frame)
    {
		// Records the frame in setDefaultFrame before applying it to the sprite.
		setDefaultFrame = frame;
        SetCurFrame(frame);
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk Mengambil jumlah frame yang ada di spritebatch ini.
	* Contoh cara menggunakanya	:
	* <code>
	* getMaxFrame();
	* </code>
	* @return [Type]<b>int</b> : frame sekarang
	*
	*/
    //----------------------------------------------------------------------------------------
    public int getMaxFrame()
    {
		// Refreshes the cached count whenever a sprite animation is current; otherwise returns the
		// last count seen, or 0 if none has been.
		if (GetCurAnim() != null)
		{
						lastMaxFrame = GetCurAnim().GetFrameCount();
						return lastMaxFrame;
		}


    	return lastMaxFrame;

    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk memainkan sprite animasi dan memulai dari frame tertentu.
	* Contoh cara menggunakanya	:
	* <code>
	* gotoAndPlay(1);
	* </code>
	* @param[in] <b>int </b>: Adalah frame awal
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void gotoAndPlay(int CurFrame)
    {


        // PlayAnim does not read its first argument; CurFrame becomes the starting position in the
        // default sequence.
        PlayAnim(0, CurFrame);

    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk memainkan sprite animasi dan memulai dari frame tertentu lalu berhenti.
	* Contoh cara menggunakanya	:
	* <code>
	* gotoAndPlayThenStop(1, 10);
	* </code>
	* @param[in] <b>int </b>: Adalah frame awal
	* @param[in] <b>int </b>: Adalah frame akhir
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void gotoAndPlayThenStop(int startFrame, int endFrame)
    {
        // The loop flag is cleared so only the stop range applies; startOfFrame is left as it was,
        // because stop mode checks only endOfFrame.
        isGotoAndPlayThenLoop = false;

        isGotoAndPlayThenStop = true;

        endOfFrame = endFrame;

        gotoAndPlay(startFrame);

    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk memainkan sprite animasi dan memulai dari frame tertentu lalu berulang
	* Contoh cara menggunakanya	:
	* <code>
	* gotoAndPlayThenLoop(1, 10);
	* </code>
	* @param[in] <b>int </b>: Adalah frame awal
	* @param[in] <b>int </b>: Adalah frame akhir
	* @return void <b>void</b>
	*
	*/
    //----------------------------------------------------------------------------------------
    public void gotoAndPlayThenLoop(int startFrame, int endFrame)
    {
        // Both bounds are stored before playback starts, so the first step already sees them.
        isGotoAndPlayThenStop = false;

        isGotoAndPlayThenLoop = true;

		startOfFrame = startFrame;

        endOfFrame = endFrame;

        gotoAndPlay(startFrame);
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk membuat tombol behenti bergerak dan menerima taritan
	* di frame tertentu
	* Contoh cara menggunakanya	:
	* <code>
	* gotoAndStop(1);
	* </code>
	* @param[in] <b>int </b>: Adalah target frame
	*/
    //----------------------------------------------------------------------------------------
    public void gotoAndStop(int CurFrame)
    {
        // StopAnim runs first, so completion callbacks fire before the frame is set; the frame
        // itself is applied by a coroutine that can wait until the button is ready.
        StopAnim();

		if(this != null)
        StartCoroutine(GotoAndStopCouroutine(CurFrame));
    }

    //----------------------------------------------------------------------------------------
    protected IEnumerator GotoAndStopCouroutine(int CurFrame)
    {
        // Waits one frame per pass until the base has started and the button is shown, calling
        // base.Start again on each pass.
        while (!m_started || m_hidden)
        {
            base.Start();
            yield return null;
        }

        if(this == null)
          yield	return null;

        

        // Switches to the default sequence with its frame and position both set to CurFrame, so
        // GetCurrentFrame reports CurFrame afterwards.
        SetCurFrame(CurFrame);
        
        Index_Anim_Code = -1;
        AnimationDefault.nowFrame = CurFrame;
        AnimationDefault.nowIdx = CurFrame;
        lastFrame = CurFrame;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk menginformasikan kepada pemanggil bahwa saat
	* ini mouse diatas tombol ini.
	* Contoh cara menggunakanya	:
	* <code>
	* isOver();
	* </code>
	* @return <b>bool</b>
	* @retval <b>true</b> masih berjalan (mouse diatas button)
	* @retval <b>false</b> selesai (mouse tidak diatas button)
	*/
    //----------------------------------------------------------------------------------------
    public bool isOver()
    {
        return isMouseOver;
    }
    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi yang digunakan Untuk mengeluarkan tombol ini dari daftar animasi code.
	* Contoh cara menggunakanya	:
	* <code>
	* removeFromAnimCodeList();
	* </code>
	* @return void <b>void</b>
	*/
    //----------------------------------------------------------------------------------------
    public void removeFromAnimCodeList()
    {
        // Also clears currentLabel; PlayAnimCodeFrame sets it again on each step.
        CodeAnimPump.Remove(this);
        currentLabel = string.Empty;
    }
    //----------------------------------------------------------------------------------------
    protected void isChangeMirror()
    {
        // When the entry count has changed, the whole mirror is rebuilt from the current strings,
        // so it has one slot per entry before copyAnimcodeExecute writes into it.
        if (checkMirrorCount())
        {
            AnimCodeMirror.Clear();
            for (int i = 0; i < AnimasiAnimCode.Count; i++)
            {
                AnimCodeMirror.Add(AnimasiAnimCode[i].animCode);
            }
            checkAnimCodeExecute();
        }
        else
        {
            checkAnimCodeExecute();
        }

    }
    //----------------------------------------------------------------------------------------
    protected void doCheckMirror()
    {
        // Runs only outside play mode; in play mode the parsed lists are used as they stand.
        if (Application.isPlaying)
        {
            return;
        }
        isChangeMirror();
    }
    //----------------------------------------------------------------------------------------
    protected bool checkMirrorCount()
    {
        if (AnimasiAnimCode.Count != AnimCodeMirror.Count)
        {
            return true;
        }
        return false;
    }
    //----------------------------------------------------------------------------------------
    protected void checkAnimCodeExecute()
    {
        for (int i = 0; i < AnimasiAnimCode.Count; i++)
        {
            // An entry is parsed again only when its item count differs from the length of its
            // parsed list; an edit that keeps the count is not caught here.
            if (ButtonMaxiSupport.GetItemCount(AnimasiAnimCode[i].animCode) != AnimasiAnimCode[i].animCodeExecute.Count)
            {
                copyAnimcodeExecute(i);
                print("==================================================");
                print("Object = " + name);
                print("Index AnimCode = " + i);
                print("Has Applied !!!");

            }
        }
    }
    //----------------------------------------------------------------------------------------
    protected void copyAnimcodeExecute(int index)
    {
        // Each item is parsed with Int32.Parse, so a non-numeric item throws FormatException; an
        // empty animCode leaves the list empty.
        AnimasiAnimCode[index].animCodeExecute.Clear();
        AnimCodeMirror[index] = AnimasiAnimCode[index].animCode;

        for (int i = 0; i < ButtonMaxiSupport.GetItemCount(AnimasiAnimCode[index].animCode); i++)
        {
            if (AnimasiAnimCode[index].animCode != string.Empty)
            {

                int data = System.Int32.Parse(ButtonMaxiSupport.GetItemPos(AnimasiAnimCode[index].animCode, i + 1));
                AnimasiAnimCode[index].animCodeExecute.Add(data);
            }
            else
            {
				break;
            }
        }
    }

    /// <summary>
    /// Halts playback without resetting Index_Anim_Code or any position and without calling the
    /// base StopAnim, then fires the Maxi completion callback or, if none is set, the base
    /// animCompleteDelegate.
    /// </summary>
    public override void StopAnim()
    {


        animating = false;
		bolehPlayAnimasiAnimCode = false;

        removeFromAnimCodeList();
        // The range test keeps a stale index from throwing after AnimasiAnimCode has shrunk.
        if (Index_Anim_Code != -1 && Index_Anim_Code < AnimasiAnimCode.Count)
        {
            LastAnimCodePlayed = AnimasiAnimCode[Index_Anim_Code].name;
        }

        if (animCompleteDelegateMaxi != null)
        {
            animCompleteDelegateMaxi(this, animCompleteDelegateData);
        }
        else if (animCompleteDelegate != null)
        {
            animCompleteDelegate(this);
        }
    }
   
    /// <summary>
    /// Starts the default sequence from its first position; Timing_Anim_Code is zeroed, so the
    /// first frame appears after one full delay.
    /// </summary>
    public void PlayAnim()
    {
        currentLabel = "DefaultAnim";

        Timing_Anim_Code = 0;
        removeFromAnimCodeList();
		bolehPlayAnimasiAnimCode = true;
		AnimationDefault.nowIdx = 0;
        Index_Anim_Code = -1;
        animating = true;
        CodeAnimPump.Add(this);
    }
    /// <summary>
    /// Like PlayAnim but starts at position frame; index is not read.
    /// </summary>
    public void PlayAnim(int index, int frame)
    {
        currentLabel = "DefaultAnim";

        Timing_Anim_Code = 0;
        removeFromAnimCodeList();
        Index_Anim_Code = -1;
		AnimationDefault.nowIdx = frame;
		bolehPlayAnimasiAnimCode = true;
        animating = true;
        CodeAnimPump.Add(this);
    }
    /// <summary>
    /// Plays the first entry whose name matches; with no match, current playback is left untouched.
    /// </summary>
    public void playAnimCode(string name)
    {
        reverseAnimCode = false;

        for(int i =0; i < AnimasiAnimCode.Count; i++)
        {
            if (AnimasiAnimCode[i].name == name)
            {
                playAnimCode(i);
                break;
            }
        }
    }
    /// <summary>
    /// indexAnimCode must be a valid AnimasiAnimCode index; playback starts at position 0 of its
    /// parsed list after one full delay.
    /// </summary>
    public void playAnimCode(int indexAnimCode)
    {
        reverseAnimCode = false;

        animCodeMaxIdx = ButtonMaxiSupport.GetItemCount(AnimasiAnimCode[indexAnimCode].animCode);
        
        Timing_Anim_Code = 0;

        removeFromAnimCodeList();
		Index_Anim_Code = indexAnimCode;
        
        currentLabel = AnimasiAnimCode[Index_Anim_Code].name;
        bolehPlayAnimasiAnimCode = true;
        AnimasiAnimCode[Index_Anim_Code].nowIdx = 0;
        animating = true;
		CodeAnimPump.Add(this);
    }

    /// <summary>
    /// Plays the first matching entry backwards; with no match only the direction flag changes.
    /// </summary>
    public void playAnimCodeInReverse(string name)
    {
		reverseAnimCode = true;

		for(int i =0; i < AnimasiAnimCode.Count; i++)
		{
			if (AnimasiAnimCode[i].name == name)
			{
				playAnimCodeInReverse(i);
				break;
			}
		}
    }

    /// <summary>
    /// Starts at the last position of the parsed list and walks down towards index 0.
    /// </summary>
    public void playAnimCodeInReverse(int indexAnimCode)
    {
        reverseAnimCode = true;

        animCodeMaxIdx = ButtonMaxiSupport.GetItemCount(AnimasiAnimCode[indexAnimCode].animCode);
        
        Timing_Anim_Code = 0;

        removeFromAnimCodeList();
        Index_Anim_Code = indexAnimCode;

        currentLabel = AnimasiAnimCode[Index_Anim_Code].name;
        bolehPlayAnimasiAnimCode = true;
      
        AnimasiAnimCode[Index_Anim_Code].nowIdx = AnimasiAnimCode[indexAnimCode].animCodeExecute.Count-1;
        animating = true;
        CodeAnimPump.Add(this);
    }
	
    //----------------------------------------------------------------------------------------
    public bool LockInput
    {
        get { return lockInput; }
        set { lockInput = value; }
    }
    //----------------------------------------------------------------------------------------

    public override void OnInput(ref POINTER_INFO ptr)
    {

		// Filters run in order: disabled control, locked input, DisableInputWhileAnimating during
		// playback, then the pause check; each one drops the event before any hover or click
		// handling.
		if (!m_controlIsEnabled) return;
		if (lockInput) return;

		if (DisableInputWhileAnimating && animating)
		{
			return;
		}

		if (Time.timeScale == 0f && !checkOnPauseMode)
		{
			if (m_ctrlState != CONTROL_STATE.DISABLED)
			{
				SetControlState(CONTROL_STATE.NORMAL);
			}
			return;
		}

        // The null test covers a destroyed component through Unity's overloaded equality.
        if (!IsHidden() && this != null)
        {
            if (bolehCekOver)
            {
                // Only movement events from a non-touchpad pointer over this button's own collider
                // can start hover.
                if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
                {
					if(ptr.type != POINTER_INFO.POINTER_TYPE.TOUCHPAD && ptr.hitInfo.collider == collider)
					{

                        // With no alpha threshold, any such hit counts as hover; the over sound
                        // plays only on the change from not hovering.
                        if (pointOnSprite <= 0)
                        {
                            if (!isMouseOver)
                            {
                                if (soundOnOver != null)
                                {
                                    soundOnOver.PlayOneShot(soundOnOver.clip);
                                }
                                isMouseOver = true;
                            }
                        }
                        else
                        {
                            alphaIgnore = pointOnSprite / 255.0f;
                            // Maps the hit to texture pixels: the hit's offset from the sprite's
                            // lower-left corner (position minus half width and height) is added to
                            // the frame's UV origin scaled by sizeUnitsPerUV, then truncated.
                            // GetPixel needs a readable texture, and without a sprite mesh the
                            // previous pixelResult is reused.
                            checkPos = new Vector2((frameInfo.uvs.xMin * sizeUnitsPerUV.x) + ptr.hitInfo.point.x - (transform.position.x - (width / 2f)), (frameInfo.uvs.yMin * sizeUnitsPerUV.y) + ptr.hitInfo.point.y - (transform.position.y - (height / 2f)));
							if(m_spriteMesh != null)
                            pixelResult = ((Texture2D)m_spriteMesh.texture).GetPixel((int)checkPos.x, (int)checkPos.y);

                            if (pixelResult.a >= alphaIgnore)
                            {

                                if (!isMouseOver)
                                {
                                    if (soundOnOver != null)
                                    {
                                        // The over sound is skipped when the event is the click
                                        // trigger, so a click does not also play it.
                                        if (ptr.evt != whenToInvoke)
                                        {
                                            soundOnOver.PlayOneShot(soundOnOver.clip);
                                        }
                                    }
                                    isMouseOver = true;
                                }

                            } else {
                                // Below the threshold, hover ends only on these events; any other
                                // event keeps the previous state.
                                if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE && ptr.evt != whenToInvoke))
                                {
                                    isMouseOver = false;
                                }

                            }

                        }
                    }
                }

                else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
					ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || 
					(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE && ptr.evt != whenToInvoke))

                {
                    
                    // The pointer moving off, a release off the button, or a release that is not
                    // the click trigger ends hover.
                    isMouseOver = false;

                }

            }

            // mouseEvt turns the hover flag into edge events: outDel fires once on the first pass
            // after hover ends, the next pass settles to NOACTION and turns hover checks back on,
            // and overDel fires once on entering hover.
            if (isMouseOver == false)
            {


                if (mouseEvt == MouseEvent.MOUSEOVER)
                {
                    mouseEvt = MouseEvent.MOUSEOUT;
                    if (outDel != null)
                    {
                        outDel(this);
                    }
                }else{
                    
                    mouseEvt = MouseEvent.NOACTION;
                    bolehCekOver = true;
                }

            }else if(isMouseOver == true){

				if(mouseEvt != MouseEvent.MOUSEOVER)
				{
					mouseEvt = MouseEvent.MOUSEOVER;
					if (overDel != null)
					{
						overDel(this);
					}
				}
            }

            // The base inputDelegate receives every event that passed the filters, before click
            // handling.
            if (inputDelegate != null)
            {
                inputDelegate(ref ptr);
            }

            // The clamp comes after the hover check above, so an over-range value is first limited
            // from this point on.
            if (pointOnSprite > 255)
            {
                pointOnSprite = 255;
            }

            if (pointOnSprite <= 0)
            {
                // Without a threshold every event goes to CheckPoint, which acts only on
                // whenToInvoke.
                CheckPoint(ptr);

            }
            else if (this != null)
            {
                alphaIgnore = pointOnSprite / 255.0f;
				checkPos = new Vector2((frameInfo.uvs.xMin * sizeUnitsPerUV.x) + ptr.hitInfo.point.x - (transform.position.x - (width / 2f)), (frameInfo.uvs.yMin * sizeUnitsPerUV.y) + ptr.hitInfo.point.y - (transform.position.y - (height / 2f)));
				if(m_spriteMesh != null)
                pixelResult = ((Texture2D)m_spriteMesh.texture).GetPixel((int)checkPos.x, (int)checkPos.y);

                if (pixelResult.a >= alphaIgnore)
                {
                    CheckPoint(ptr);

                }
                else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && controlState != CONTROL_STATE.ACTIVE)
                {
                    // A drag over a transparent pixel still marks the button ACTIVE.
                    SetControlState(CONTROL_STATE.ACTIVE);
                }
                else
                {
                    // Other events over transparent pixels are offered to the control behind: hits
                    // are walked from the last down to index 1, and the first one carrying an
                    // IUIObject with a different name receives the input through
                    // UIManager.Retarget. Index 0 is never considered, and an object sharing this
                    // button's name is skipped.
                    RaycastHit[] hits = Physics.RaycastAll(ptr.ray, ptr.rayDepth, ptr.layerMask);

                    if (hits.Length > 1)
                    {

                        for (int i = hits.Length - 1; i > 0; i--)
                        {

                            if (hits[i].collider.gameObject.GetComponent(typeof(IUIObject)) != null)
                            {
                                IUIObject retargetIUI = (IUIObject)hits[i].collider.gameObject.GetComponent(typeof(IUIObject));

                                if (retargetIUI.name != name)
                                {
                                    UIManager.instance.Retarget(this, retargetIUI);
                                    break;
                                }
                            }
                        }

                    }

                    bolehCekOver = true;
                }




            }
        }
    
	}

    public override void Hide(bool tf)
    {
		// Start runs first when needed, so hiding before Start still leaves the button set up.
		if (!m_started)
		{
			this.Start();
		}

		m_hidden = tf;
		if(m_spriteMesh !=null)
		m_spriteMesh.Hide(tf);
		

		// The collider follows the hidden state only in play mode.
		if (Application.isPlaying && collider != null)
		{
			collider.enabled = !tf;
		}


        if (!IsHidden() && tf)
        {

        }
        else if (IsHidden() && !tf && Application.isPlaying)
        {
            StopAnim();
        }
		this.UpdateCollider();
    }

    //----------------------------------------------------------------------------------------
    private void CheckPoint(POINTER_INFO ptr)
    {
        // Deleted buttons ignore clicks; a disabled or hidden button hands the event back to
        // OnInput, which returns at its enabled test or skips its body when hidden.
        if (deleted)
        {
            return;
        }

        if (!m_controlIsEnabled || IsHidden())
        {
            OnInput(ref ptr);
            return;
        }
        // On the click trigger event, in order: click sound, the named method through Invoke with
        // the configured delay, then the Maxi callback or, if none, the base changeDelegate. Hover
        // checks are off while these run and are always turned back on at the end.
        if (ptr.evt == whenToInvoke)
        {
            bolehCekOver = false;

            if (soundOnClick != null)
            {
                soundOnClick.PlayOneShot(soundOnClick.clip);
            }

            if (scriptWithMethodToInvoke != null)
            {
                scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
            }

            if (valueChangedDelegateMaxi != null)
            {
                valueChangedDelegateMaxi(this, valueChangedDelegateData);
            }
            else if (changeDelegate != null)
            {
                changeDelegate(this);
            }
        }
        bolehCekOver = true;
    }

    //----------------------------------------------------------------------------------------
    /**
	* 
	* Fungsi, untuk membuat Button UI dan menambahkannya kedalam inspector Unity.
	* Contoh cara menggunakanya	:
	* <code>
	* Create("coba", Vector3.zero);
	* </code>
	* @param[in] <b>string </b>: Nama Button
	* @param[in] <b>Vector3 </b>: Posisi mana saja di Window game anda
	* @return <b>UIButton</b>: Mengembalikan button terakhir
	*
	* @see "Docs/Tutorial Video Maxi UIComponents.pdf" on "Chapter 11" for more information
	*/
    //----------------------------------------------------------------------------------------
    public static UIButtonMaxi Create(string name, Vector3 pos)
    {
        // Creates a new GameObject at pos and returns the button component added to it.
        GameObject gp = new GameObject(name);
        gp.transform.position = pos;
        return (UIButtonMaxi)gp.AddComponent(typeof(UIButtonMaxi));
    }

	/// <summary>
	/// Same as above, with an initial rotation.
	/// </summary>
	public static UIButtonMaxi Create(string name, UnityEngine.Vector3 pos, Quaternion rotation)
	{
		GameObject gp = new GameObject(name);
		gp.transform.position = pos;
		gp.transform.rotation = rotation;
		return (UIButtonMaxi)gp.AddComponent(typeof(UIButtonMaxi));
	}

    public void SetAnimCompleteDelegateObjMaxi(AnimCompleteDelegateObjMaxi del, int data){}

    /// <summary>
    /// Explicit IObjMaxi members return the component's own gameObject and transform.
    /// </summary>
    GameObject IObjMaxi.gameObject
    {
        get{return gameObject;}
    }
    Transform IObjMaxi.transform
    {
        get { return transform; }
    }
}
