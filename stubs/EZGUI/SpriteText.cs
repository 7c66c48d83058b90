// Stand-in for EZ GUI's SpriteText: a text label with a colour that can be hidden. Colour codes in
// the text (a Color written into it, "RGBA(...)", or "[#rrggbb]") are left out of DisplayText.
using System.Text.RegularExpressions;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public bool hideAtStart;
    public TextAsset font;
    bool m_hidden;

    public string Text { get { return text; } set { text = value ?? ""; } }
    /// <summary>The text as shown: without colour codes.</summary>
    public string DisplayText => Regex.Replace(text, @"RGBA\([^)]*\)|\[#[0-9a-fA-F]{6,8}\]", "");
    public Color Color { get { return color; } set { SetColor(value); } }
    public void SetColor(Color c) { color = c; }

    public void Hide(bool tf)
    {
        m_hidden = tf;
        Renderer r = renderer;
        if (r != null) r.enabled = !tf;
    }
    public bool IsHidden() { return m_hidden; }

    public void SetFont(TextAsset newFont, Material fontMaterial)
    {
        font = newFont;
        if (fontMaterial != null && renderer != null) renderer.material = fontMaterial;
    }

    void Start() { if (hideAtStart) Hide(true); }
}
