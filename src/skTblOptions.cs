/*
 * Handles an options button on the main menu. If the menu is unlocked, a click locks it, plays a
 * sound, and after 0.1 s loads Options for the player in noIndex.
 */
using UnityEngine;
using System.Collections;

public class skTblOptions : MonoBehaviour {
	public exSprite[] sfLatar;
	public int noIndex;
	protected bool udahKlik;
	
	// Use this for initialization
	void Start () {
		udahKlik = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void DiKlik(){
		if (!GlobalDefines.lockMenu)
		{
			AudioSource aSound = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik", 
				typeof(AudioSource)), GameObject.Find("SFX").transform.position, Quaternion.identity) 
				as AudioSource;
			StartCoroutine(pindahScene());
			
			GlobalDefines.lockMenu = true;
		}
	}
	
	private IEnumerator pindahScene(){
		yield return new WaitForSeconds(.1f);
		skMenuUtama sUtama = GameObject.Find("MenuUtama").GetComponent<skMenuUtama>();
		// The shared udahKlik on the main menu lets only the first button's coroutine continue.
		// The local flag stops a second run from the same button.
		if(sUtama.udahKlik){
			yield break;
		}else{
			sUtama.udahKlik = true;
		}
		
		if(udahKlik){
			yield break;
		}else{
			udahKlik = true;
		}
		
		GlobalDefines.Instance.USERAKTIF = noIndex;
		GlobalDefines.Instance.USERAKHIR = noIndex;
		GlobalDefines.Instance.CURRENTGAME = "MenuUtama";

		Application.LoadLevel("Options");
	}
}
