/*
 * Runs the monster-selection screen for two panels: each panel's avatar buttons pick a monster,
 * and its OK button locks the pick into a player slot chosen by USERAKTIF. Update steps through
 * loading and the how-to-play dialog, then starts a computer picker for panel 1 in single-player
 * mode. Once both global monster values are set, a versus banner animates in and the battle scene
 * loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectMonster : MonoBehaviour {
	public skAvatarMonster[] avatarMonster;
	public UIRadioBtn[] tblPilihAvtr;
	public UIButton[] tblOK;
	public PackedSprite[] spGear;
	public PackedSprite spVersus;
	
	protected AudioSource[] swrMonster;
	/// <summary>
	/// Update state: 0 waits for loading, 50 waits for the how-to-play dialog, and 100 does nothing
	/// further.
	/// </summary>
	protected int urut;
	/// <summary>
	/// Monster per player slot, -1 until picked; indexed by slot, while swrMonster is indexed by
	/// panel.
	/// </summary>
	protected int[] jnsMonster;
	protected AudioSource BGM;
	
// Use this for initialization
	void Start () {
		this.name="SelectMonster";
		GameObject.Find("KameraUtama").transform.localEulerAngles = new Vector3(0,0,GlobalDefines.Instance.USERAKTIF * 180);
		BGM = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Suara/BGMGame",typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTEMUSIK),Quaternion.identity) as AudioSource;		
		BGM.name = "BGMGame";
		// Kept across the scene load in delayScene, so the music continues into the battle scene.
		DontDestroyOnLoad(BGM.gameObject);
		for (int x=0; x<(GlobalDefines.Instance.JENISPLAYER==0? 4 : 8);x++)
		{
			tblPilihAvtr[x].AddValueChangedDelegate(klikTombol);
		}
		// In single-player mode panel 1 belongs to the computer, so its avatar and OK buttons are
		// locked for the human and kompiMilih drives them.
		if(GlobalDefines.Instance.JENISPLAYER==0){
			for (int x=4; x<8;x++)
			{
				tblPilihAvtr[x].controlIsEnabled = false;
			}		
			tblOK[1].controlIsEnabled = false;
		}
		jnsMonster = new int[2];
		swrMonster = new AudioSource[2];
		for (int x=0; x<(GlobalDefines.Instance.JENISPLAYER==0? 1 : 2);x++)
		{
			tblOK[x].AddValueChangedDelegate(klikTombol);
			jnsMonster[x]=-1;
			swrMonster[x]=null;
		}
		GlobalDefines.Instance.JENISMONSTER1 = -1 ;
		GlobalDefines.Instance.JENISMONSTER2 = -1 ;
		GlobalDefines.Instance.CURRENTGAME="GMonsterBattle";
		spVersus.PlayAnim(0);	
	    urut=0;
		MaxiAds.RequestInterstitialAds();
	}
	
// Update is called once per frame
	void Update () {
		switch(urut){
		case 0:
			// Waits until no object named sfLoading exists before showing the screen.
			if (GameObject.Find("sfLoading")!=null) break;
			this.transform.localScale = new Vector3(1,1,1);
			BGM.Play();
			HowToPlay hTP = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Dialog/HowToPlay",typeof(HowToPlay)),new Vector3(2000,0,0),Quaternion.identity) as HowToPlay;
			urut=50;
			break;
		case 50:
			if (GameObject.Find("HowToPlay")==null) {
				if (GlobalDefines.Instance.JENISPLAYER==0){
				   StartCoroutine(kompiMilih(true));
				}
   		        urut=100;
			}
			break;
	    }
	}
	
	void klikTombol(IUIObject obj)
	{
		AudioSource SFXClick = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Suara/klik",typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
		// Ignores all input once both slots are confirmed, though the click sound above still
		// plays.
		if (GlobalDefines.Instance.JENISMONSTER1>=0 && GlobalDefines.Instance.JENISMONSTER2>=0) return;
		if (obj.name.Substring(0,7)=="sfTblOK")  {
            int urutPain;
			int.TryParse(obj.name.Substring(7,1),out urutPain);
			// Panel maps to slot as (panel + USERAKTIF) % 2, so with USERAKTIF 1, panel 0 fills
			// slot 1; confirming before choosing a monster does nothing.
			if (jnsMonster[(urutPain+GlobalDefines.Instance.USERAKTIF)%2]<0) return;
			for (int i = 0; i<4;i++){	
				tblPilihAvtr[i+4*urutPain].controlIsEnabled = false;
			}
			urutPain+=GlobalDefines.Instance.USERAKTIF;
			urutPain%=2;
			if (urutPain==0) {             
				GlobalDefines.Instance.JENISMONSTER1 = jnsMonster[0];
			} else {
				GlobalDefines.Instance.JENISMONSTER2 = jnsMonster[1];
			}
			// The slot confirmed last picks the versus frame, whether the banner starts at y 600
			// or -600, and whether its gear spins at 500 or -500 per second.
			if (GlobalDefines.Instance.JENISMONSTER1>=0 && GlobalDefines.Instance.JENISMONSTER2>=0){
				spVersus.SetCurFrame(urutPain);
				spVersus.transform.position = new Vector3(0,600-1200*urutPain,-0.5f);
				StartCoroutine(putarGear(spGear[urutPain],500-1000*urutPain));
				AnimatePosition.Do(spVersus.gameObject,EZAnimation.ANIM_MODE.To,new Vector3(0,0,-0.5f), EZAnimation.linear,2f,0,null,versusSelesai);
				AudioSource swVersus = Instantiate(Resources.Load("NGR_FlipCardBattle/Games/GMonsterBattle/Suara/swVersusTurun",typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
			}
		}
		else
		if (obj.name.Substring(0,6)=="sfOpsi")  {
            int urutAvatar;
			// Panel index is the eleventh character of the parent's name; the monster number is
			// the seventh character of the button's name, e.g. sfOpsi2 gives 2.
			int.TryParse(obj.transform.parent.name.Substring(10,1),out urutAvatar);
            int noMonster;
			int.TryParse(obj.name.Substring(6,1),out noMonster);
			avatarMonster[urutAvatar].setMonster(noMonster);
			// Destroys the panel's previous pick sound so only the latest one plays.
			if (swrMonster[urutAvatar]!=null) Destroy(swrMonster[urutAvatar].gameObject);
			swrMonster[urutAvatar]= Instantiate(Resources.Load("NGR_FlipCardBattle/Games/GMonsterBattle/Suara/sfxPilih"+noMonster.ToString(),typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
			urutAvatar+=GlobalDefines.Instance.USERAKTIF;
			urutAvatar%=2;
			jnsMonster[urutAvatar]=noMonster;
		}
	}
	
    void versusSelesai(EZAnimation anim){
		// Also ends the putarGear spin and any pending kompiMilih.
		StopAllCoroutines();
		AudioSource swVersus = Instantiate(Resources.Load("NGR_FlipCardBattle/Games/GMonsterBattle/Suara/swVersus",typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
		StartCoroutine(delayScene());
	}
	
	IEnumerator kompiMilih(bool pertama){
		// Integer Random.Range excludes its max, so the delay is 1, 2 or 3 seconds.
		yield return new WaitForSeconds(Random.Range(1,4));
		// The first call always picks; later calls either pick again or confirm, with equal odds.
		int pilih = (pertama ? 0 : Random.Range(0,2));
		if (pilih == 0) {
			// Panel 1's buttons are enabled only around the pick, so the human still cannot use
			// them.
			for (int i = 4; i<8;i++){	
			   tblPilihAvtr[i].controlIsEnabled = true;
			}
			int idx = Random.Range(4,8);
			klikTombol(tblPilihAvtr[idx]);
			tblPilihAvtr[idx].Value=true;
			for (int i = 4; i<8;i++){	
			   tblPilihAvtr[i].controlIsEnabled = false;
			}
			StartCoroutine(kompiMilih(false));
		} else {
			// Calls the handler directly, so the disabled OK button still confirms.
			klikTombol(tblOK[1]);
		}
		
	}
	
	IEnumerator putarGear(PackedSprite Gear,float sudut) {
		yield return new WaitForSeconds(0);
		Gear.transform.Rotate(new Vector3(0,0,sudut*Time.deltaTime));
		// Restarts itself every frame, spinning until StopAllCoroutines runs in versusSelesai.
		StartCoroutine(putarGear(Gear,sudut));
	}
	
	IEnumerator delayScene(){
		yield return new WaitForSeconds(2);
		GlobalDefines.Instance.CURRENTGAME="GMonsterBattle";
		Application.LoadLevel("GMonsterBattle");
		Destroy(this.gameObject); 
	}
}
