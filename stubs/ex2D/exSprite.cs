// Stand-in for ex2D's exSprite: a sprite drawn by its MeshRenderer (the scripts set the renderer's
// texture) with a width and height the layout sets.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class exSprite : MonoBehaviour
{
    public float width, height;
}
