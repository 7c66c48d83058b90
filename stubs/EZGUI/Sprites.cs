// Stand-in for EZ GUI's sprites: SpriteRoot (size, colour, hiding), SpriteBase/AutoSpriteBase (frames
// and frame animation) and PackedSprite. Art is missing: a sprite's frames are a count the layout
// sets (frameCount), and its texture is a blank opaque white placeholder.
using System;
using UnityEngine;

public delegate void EZAnimCompleteDelegate(SpriteBase sprite);

/// <summary>The part of the sprite sheet a frame shows.</summary>
public class SPRITE_FRAME { public Rect uvs = new Rect(0, 0, 1, 1); }

/// <summary>The sprite's mesh: its texture (blank, opaque white) and its visibility.</summary>
public class SpriteMesh
{
    readonly SpriteRoot owner;
    Texture2D blank;
    internal SpriteMesh(SpriteRoot owner) { this.owner = owner; }
    public Texture texture => blank ?? (blank = new Texture2D(Math.Max(1, (int)owner.width), Math.Max(1, (int)owner.height)));
    public void Hide(bool tf) { Renderer r = owner.renderer; if (r != null) r.enabled = !tf; }
}

[RequireComponent(typeof(MeshRenderer))]
public class SpriteRoot : MonoBehaviour
{
    public float width, height;
    public Color color = Color.white;
    public bool hideAtStart;
    protected bool m_hidden, m_started, deleted;
    protected SPRITE_FRAME frameInfo = new SPRITE_FRAME();
    protected Vector2 sizeUnitsPerUV;
    SpriteMesh mesh;
    protected SpriteMesh m_spriteMesh => mesh ?? (mesh = new SpriteMesh(this));

    public Color Color { get { return color; } set { SetColor(value); } }
    public virtual void SetColor(Color c) { color = c; }
    public virtual void Hide(bool tf) { m_hidden = tf; m_spriteMesh.Hide(tf); }
    public bool IsHidden() { return m_hidden; }

    protected virtual void Awake() { }
    public virtual void Start()
    {
        if (m_started) return;
        m_started = true;
        Setup();
        if (hideAtStart) Hide(true);
    }
    internal virtual void Setup() { }
    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }
    public virtual void OnDestroy() { deleted = true; }
}

/// <summary>The animation a sprite plays: here just its frame count.</summary>
public class UVAnimation
{
    readonly SpriteBase owner;
    public int index;
    internal UVAnimation(SpriteBase owner) { this.owner = owner; }
    public int GetFrameCount() { return owner.frameCount; }
}

/// <summary>Frames: SetCurFrame shows one (and halts PlayAnim's playback); PlayAnim plays them all at
/// framerate (frames a second), looping if loopAnim, else stopping on the last and calling the
/// animation-complete delegate.</summary>
public class SpriteBase : SpriteRoot
{
    public int frameCount = 1;
    public float framerate = 15f;
    public bool loopAnim;
    protected bool animating;
    protected EZAnimCompleteDelegate animCompleteDelegate;
    int curFrame, playId;
    bool framePlaying;
    UVAnimation curAnim;

    /// <summary>The frame shown.</summary>
    public int FrameIndex => curFrame;
    public UVAnimation GetCurAnim() { return curAnim ?? (curAnim = new UVAnimation(this)); }
    public bool IsAnimating() { return animating; }
    public void SetAnimCompleteDelegate(EZAnimCompleteDelegate del) { animCompleteDelegate = del; }

    public virtual void SetCurFrame(int index)
    {
        Halt();
        curFrame = Math.Max(0, Math.Min(index, frameCount - 1));
    }

    public void PlayAnim(int index)
    {
        Halt();
        GetCurAnim().index = index;
        curFrame = 0;
        if (framerate <= 0) return;
        framePlaying = animating = true;
        int id = playId;
        float timer = 0;
        EZAnimator.Add(dt =>
        {
            if (this == null || id != playId) return false;
            for (timer += dt; timer >= 1f / framerate - EZAnimation.Epsilon; timer -= 1f / framerate)
            {
                if (curFrame + 1 < frameCount) curFrame++;
                else if (loopAnim) curFrame = 0;
                else
                {
                    Halt();
                    if (animCompleteDelegate != null) animCompleteDelegate(this);
                    return false;
                }
            }
            return true;
        });
    }

    public virtual void StopAnim() { Halt(); animating = false; }

    void Halt()
    {
        playId++;
        if (framePlaying) framePlaying = animating = false;
    }
}

public class AutoSpriteBase : SpriteBase { }

public class PackedSprite : AutoSpriteBase { }
