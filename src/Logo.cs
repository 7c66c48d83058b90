/*
 * Fades the logo in over 1.5 s after 0.5 s, fades it out over 1.5 s after a 3 s hold, then loads
 * the main menu.
 */
using UnityEngine;

public class Logo : MonoBehaviour {
	protected PackedSprite sp;
	
	// Use this for initialization
	void Start () {
		sp = GetComponent<PackedSprite>();
		
		FadeSprite.Do(sp, EZAnimation.ANIM_MODE.By, new Color(0, 0, 0, 0), new Color(1, 1, 1, 1), 
			EZAnimation.linear, 1.5f, .5f, null, udahMuncul);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void udahMuncul(EZAnimation anim){
		FadeSprite.Do(sp, EZAnimation.ANIM_MODE.By, new Color(1, 1, 1, 1), new Color(0, 0, 0, 0), 
			EZAnimation.linear, 1.5f, 3f, null, udahIlang);
	}

	private void udahIlang(EZAnimation anim){
		Application.LoadLevel("MenuUtama");
	}
}
