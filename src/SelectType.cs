/*
 * Runs the game-setup popup. The card-count options are shown first, and the player options appear
 * only after a card count is picked. A player choice or Back closes the popup with a shrink
 * animation, and its end callback loads the next scene. JENISJUMLAHKARTU and JENISPLAYER are set
 * to -1 in Start and then filled from the digit in each option's name; bAktif lets only the first
 * closing press count.
 */
using UnityEngine;

public class SelectType : MonoBehaviour {
	public UIRadioBtn[] tblType;
	public UIRadioBtn[] tblPlayer;
	public UIButton tblBack;
	protected bool isBack;
	protected bool bAktif;
	// Use this for initialization
	void Start () {
		name	= "SelectType";
		AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.By, 
		                new Vector3( 0 , 0 ,0 ), new Vector3(1, 1, 1), 
		                EZAnimation.linear, 0.2f, 0f, null,null); // Animation Pop UP!
		
		transform.localEulerAngles = new Vector3(0, 0, GlobalDefines.Instance.USERAKTIF * 180);

		// pasang tombol
		for(int i = 0, jumlahlayer = tblType.Length; i < jumlahlayer; i++ ) {
		tblType[i].AddValueChangedDelegate(klikTombol);
		}
		for(int i = 0, jumlahlayer = tblPlayer.Length; i < jumlahlayer; i++ ) {
			tblPlayer[i].Hide(true);
			tblPlayer[i].AddValueChangedDelegate(klikTombol);
		}
		tblBack.AddValueChangedDelegate(klikTombol);
		
		GlobalDefines.Instance.JENISJUMLAHKARTU	= -1;
		GlobalDefines.Instance.JENISPLAYER      = -1;
		// Suara Background
		if( GameObject.Find("BGMUmum") == null ) {
		GameObject iInstanBGM = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMUmum",typeof(GameObject)),new Vector3(0,0,-10 + 1000 * GlobalDefines.Instance.MUTESFX),Quaternion.identity) as GameObject; 
		iInstanBGM.name = "BGMUmum";
		
		// Selalu abadi
		DontDestroyOnLoad(iInstanBGM);
		}
		
		// Mempersiapkan sudah boleh berpindahan...
		isBack		= false;
		bAktif		= true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	void klikTombol(IUIObject obj) {
		if(obj.name=="tblBack") {
			// jika belum bernilai true
			if(!bAktif) {
				return;
			}
			
			// sudah tidak aktif !
			bAktif = false;
			AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.By, 
			                new Vector3(1, 1, 1), new Vector3( 0 , 0 ,0 ), 
			                EZAnimation.linear, 0.1f, 0f, null,udahIlang);
			// Mempersiapkan sudah boleh berpindahan...
			isBack	= true;
		}
			
		// The shared music object is destroyed before the bAktif check, so this happens even when
		// the press is otherwise ignored.
		if( obj.name.Length >= 9 && obj.name.Substring(0,9) == "optPlayer") {
            // panggil object
			if (GameObject.Find("BGMUmum") != null)
			{
				Destroy(GameObject.Find("BGMUmum").gameObject);
			}
		// jika belum bernilai true
		if(!bAktif) {
			return;
		}
		
		// sudah tidak aktif !
		bAktif = false;
		int iIndex;
		int.TryParse(obj.name.Substring(9,1),out iIndex);
		// The digit after optPlayer is inverted: optPlayer0 stores 1 and optPlayer1 stores 0; a
		// non-digit leaves iIndex at 0 and so stores 1.
		GlobalDefines.Instance.JENISPLAYER	= ( iIndex + 1 ) % 2;
		AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.By, 
		                new Vector3(1, 1, 1), new Vector3( 0 , 0 ,0 ), 
		                EZAnimation.linear, 0.1f, 0f, null,udahIlang);
		}
		// Jika jenis Keaktifan
		if( obj.name.Length >= 11 && obj.name.Substring(0,11) == "optJlhKartu") {
		 int iIndex;
		 // Only one character is read, e.g. optJlhKartu2 stores 2; the first two player buttons
		 // are then revealed, so tblPlayer needs at least two entries.
		 int.TryParse(obj.name.Substring(11,1),out iIndex);
		 GlobalDefines.Instance.JENISJUMLAHKARTU	= iIndex ;
		 
			tblPlayer[0].Hide(false);
			tblPlayer[1].Hide(false);
			
		}
		AudioSource iInstanSFX = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik",typeof(AudioSource)),new Vector3(0,0,-10 + 1000 * GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
	}
	void udahIlang(EZAnimation anim) {
		// tinggal delete saja
		if(isBack) {
			Application.LoadLevel("SelectMatch");
		}else {
			Application.LoadLevel("Loading");
		}
		Destroy(this.gameObject);
	}
}
