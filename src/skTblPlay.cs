/*
 * Handles a play button on the main menu. If the menu is unlocked, a click locks it, plays a
 * sound, and after 0.1 s loads SelectMatch with noIndex as the active player.
 */
using UnityEngine;
using System.Collections;

public class skTblPlay : MonoBehaviour {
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
		// As with the options button, the shared flag lets only the first clicked button continue,
		// and the local one blocks repeats.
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

		// noIndex sets both USERAKTIF, which other screens use to turn their view 180 degrees per
		// unit, and USERAKHIR.
		GlobalDefines.Instance.USERAKTIF = noIndex;
		GlobalDefines.Instance.USERAKHIR = noIndex;
		GlobalDefines.Instance.CURRENTGAME = "MenuUtama";

		Application.LoadLevel("SelectMatch");
	}
}
