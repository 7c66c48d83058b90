/*
 * A texture animation; skMonster declares a field of this type and uses none of it.
 */
using UnityEngine;

public class TextureAnim : MonoBehaviour {
}
