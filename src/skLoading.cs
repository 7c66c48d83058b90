/*
 * Shows the loading panel one second after Start and adds progress dots in pairs, one pair per
 * second. After three pairs it dismisses the panel and loads the scene named by
 * GlobalDefines.Instance.CURRENTGAME.
 */
using UnityEngine;
using System.Collections;

public class skLoading : MonoBehaviour {
	public UIPanel sfPanel;
	public UIButtonMaxi[] sfLebah;
	protected GameObject Bulatan;
	// Use this for initialization
	void Start () {
	name	= "sfLoading";
	// Needs an object named KameraDialog in the scene, which is turned by USERAKTIF the same way
	// as the menu screens.
	GameObject.Find("KameraDialog").transform.localEulerAngles	= new Vector3(0,0, GlobalDefines.Instance.USERAKTIF * 180);
	Bulatan = transform.FindChild("Bulatan").gameObject;
	Invoke("persiapkanLoading",1f);
	
	MaxiAds.RequestInterstitialAds();	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void persiapkanLoading() {
		sfPanel.BringIn();
		// Only the first two entries of sfLebah are animated, so the array needs at least two.
		for(int iCount = 0; iCount < 2; iCount++ ) {
			sfLebah[iCount].playAnimCode(0);
		}
		
		StartCoroutine(setPb(0));
	}
	/// <summary>
	/// Each call waits 1 s, then either adds two dots and starts the next call with the count
	/// raised by one, or finishes when the count reaches 3. Starting from 0, this gives three pairs
	/// and ends about 4 s after persiapkanLoading. Dot x positions step by 45; e.g. count 1 on an
	/// unrotated screen gives 2001 and 2001.5.
	/// </summary>
	IEnumerator setPb(int jlhBulatan) {
		yield return new WaitForSeconds(1f);

		if( jlhBulatan >= 3) {
			// Destroying Bulatan also removes the dots parented to it.
			Destroy(Bulatan.gameObject);
			sfPanel.Dismiss();
			sfPanel.AddTempTransitionDelegate( udahSiap );
		}else {
			GameObject iInstanBulatan;
			GameObject iInstanBulatan2;
			// The rotated layout swaps the two rows and mirrors their y values.
			if(transform.localEulerAngles.z == 0f) {
				iInstanBulatan	= Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Loading/sfBulatan",typeof(GameObject)),new Vector3(2000 + ( -44 + 45 * jlhBulatan ),-157,-0.5f),Quaternion.identity) as GameObject;
				iInstanBulatan2	= Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Loading/sfBulatan",typeof(GameObject)),new Vector3(2000 + (46.5f - 45 * jlhBulatan) ,165,-0.5f),Quaternion.identity) as GameObject;
			}else
			{
				iInstanBulatan	= Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Loading/sfBulatan",typeof(GameObject)),new Vector3(1998 + (46.5f - 45 * jlhBulatan) ,157,-0.5f),Quaternion.identity) as GameObject;
				iInstanBulatan2	= Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Loading/sfBulatan",typeof(GameObject)),new Vector3(1998 + ( -44 + 45 * jlhBulatan ),-165,-0.5f),Quaternion.identity) as GameObject;
			}
				iInstanBulatan.transform.parent	= Bulatan.transform;
				iInstanBulatan2.transform.parent	= Bulatan.transform;
				jlhBulatan++;
			StartCoroutine(setPb(jlhBulatan));
		}
		yield break;
	}
	void udahSiap(UIPanelBase sp,EZTransition trans) {
		string iJenisGame = GlobalDefines.Instance.CURRENTGAME;  
		Application.LoadLevel(iJenisGame);
		Destroy(this.gameObject);
	}
}
