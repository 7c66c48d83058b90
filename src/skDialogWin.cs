/*
 * Shows the end-of-match dialog with both players' scores and handles its buttons. Start points
 * the UI manager's cameras at the dialog camera, connects every button to klikTombol, spawns the
 * dark backdrop and hides both scores. setEnding then picks the background frame and lays out
 * buttons and scores around the winner. Clicks follow the same menu, options and play routes as
 * skDialogBabak, with no click lock. Each click also records in USERAKHIR which half of the screen
 * was pressed.
 */
using UnityEngine;


public class skDialogWin : MonoBehaviour {
	public UIButton[] sfTombol;
	public SpriteText[] sfSkor;
	public SpriteFrameAnimation sfLatar;
	
	protected exSprite sfLatarItam;
	protected UIManager uim;
	protected Camera Kamera;
	protected Camera KameraGame;
	protected int pilihanTombol;
	protected GameObject menuAtas;
	protected GameObject menuBawah;
	
	void Start(){
		name = "sfEnding";
		Kamera = GameObject.Find("KameraDialog").GetComponent<Camera>();
		KameraGame = GameObject.Find("KameraUtama").GetComponent<Camera>();
		
		uim = GameObject.Find("UIManager").GetComponent<UIManager>();
		uim.uiCameras[0].camera = Kamera;
		uim.uiCameras[1].camera = Kamera;
		uim.rayCamera = Kamera;
		
		int cnt = sfTombol.Length;
		for (int a = 0; a < cnt; a++){
			sfTombol[a].AddValueChangedDelegate(klikTombol);
		}
		sfLatarItam = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/LatarItam",typeof(exSprite)),new Vector3(2000,0,0.2f),Quaternion.identity) as exSprite;
		sfLatarItam.name = "sfLatarItam";
		for (int a = 0; a <2; a++){
			sfSkor[a].Hide(true);
		}
	}
	
	void Update(){
	}
	
	public void setEnding(int userMenang, int skor1, int skor2){
		// The frame is userMenang + 1, plus 2 + 2*USERAKTIF when JENISPLAYER is 0. For example,
		// winner 1 with USERAKTIF 1 gives 1 + 1 + 2 + 2 = 6.
		int frame = userMenang + 1;
		if (GlobalDefines.Instance.JENISPLAYER == 0){
			frame += 2;
			frame += 2*GlobalDefines.Instance.USERAKTIF;
		}
		sfLatar.gotoAndStop(frame);
		// sfSkor needs at least two entries: index 0 is placed in the lower half and index 1 in
		// the upper half.
		sfSkor[0].Text = skor1.ToString();
		sfSkor[1].Text = skor2.ToString();
		for (int a = 0; a < 2; a++){
			sfSkor[a].Hide(false);
		}

		int cnt = sfTombol.Length;
		for (int a = 0; a < cnt; a++){
			Vector3 posTombol = sfTombol[a].transform.position;
			// Even-index buttons sit below centre and odd ones above. Winner 0 places them at y
			// -217 and 237; any other value places them at -237 and 217.
			if (a % 2 == 0){
				if (userMenang == 0){
					posTombol.y = -214 - 3;
				}else{
					posTombol.y = -214 - 23;
				}
			}else{
				if (userMenang == 0){
					posTombol.y = 214 + 23;
				}else{
					posTombol.y = 214 + 3;
				}
			}
			sfTombol[a].transform.position = posTombol;
		}
		
		// The winner's score is drawn at full scale and the other at 0.6. Winner 0 puts score 0 at
		// y -141 and score 1 at 175; any other value, a draw included, gives -175 and 141.
		if (userMenang == 0){
			Vector3 posSkor = sfSkor[0].transform.position;
			posSkor.y = -214 + 73;
			sfSkor[0].transform.position = posSkor;
			
			posSkor = sfSkor[1].transform.position;
			posSkor.y = 214 - 39;
			sfSkor[1].transform.position = posSkor;
			
			sfSkor[0].transform.localScale = new Vector3(1,1,1);
			sfSkor[1].transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		}else{
			Vector3 posSkor = sfSkor[0].transform.position;
			posSkor.y = -214 + 39;
			sfSkor[0].transform.position = posSkor;
			
			posSkor = sfSkor[1].transform.position;
			posSkor.y = 214 - 73;
			sfSkor[1].transform.position = posSkor;
			
			sfSkor[1].transform.localScale = new Vector3(1,1,1);
			sfSkor[0].transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		}
	}

	void klikTombol(IUIObject obj){
		AudioSource pencet = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Pencet",typeof(AudioSource)),new Vector3(0,0,-10+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;

		// Buttons above y 0 set USERAKHIR to user 1, and all others set it to user 0.
		if (obj.transform.position.y > 0){
			GlobalDefines.Instance.USERAKHIR = 1;
		}else{
			GlobalDefines.Instance.USERAKHIR = 0;
		}
		
		if (obj.name == "tblMenu"){
			
			Destroy(sfLatarItam.gameObject);
			transform.localScale = new Vector3(0,0,0);
			
			menuAtas = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User1",typeof(GameObject)),new Vector3(0,1024-448,-0.5f),Quaternion.identity) as GameObject;
			menuBawah = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User0",typeof(GameObject)),new Vector3(0,-1024+448,-0.5f),Quaternion.identity) as GameObject;
			
			Invoke("tutupMenu",0.1f);
		}else if(obj.name == "tblOptions"){
			pilihanTombol = 1;
			udahIlang();
		}else if(obj.name == "tblPlay"){
			pilihanTombol = 2;
			udahIlang();
		}
	}
	
	void tutupMenu(){
		AnimatePosition.Do(menuBawah.gameObject,EZAnimation.ANIM_MODE.By, new Vector3(0,-1024+448,-0.5f), new Vector3(0,0,-0.5f), EZAnimation.linear, 1.0f, 0.1f,null,tutupBawah);
		AnimatePosition.Do(menuAtas.gameObject,EZAnimation.ANIM_MODE.By, new Vector3(0,1024-448,-0.5f), new Vector3(0,0,-0.5f), EZAnimation.linear, 1.0f, 0.1f);
		AudioSource tutup = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxTutup", typeof(AudioSource)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;
		// This is set before tutupBawah reaches udahIlang, so the main menu loads.
		pilihanTombol = 0;
	}
	
	void tutupBawah(EZAnimation anim){
		udahIlang();
	}

	void udahMuncul(EZAnimation anim){
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Choice 1 lifts the game, the backdrop and the dialog to y 1000 and opens Options. Choice 2
	/// destroys the backdrop and the dialog.
	/// </summary>
	void udahIlang(){
		if (pilihanTombol == 0){
			GlobalDefines.Instance.CURRENTGAME = "MenuUtama";
			Application.LoadLevel("MenuUtama");
		}else{
			Time.timeScale = 1;
			uim.uiCameras[0].camera = KameraGame;
			uim.uiCameras[1].camera = KameraGame;
			
			if (pilihanTombol == 1){
				GameObject.Find("BGMGame").GetComponent<AudioSource>().Stop();
				GameObject game = GameObject.Find(GlobalDefines.Instance.CURRENTGAME).gameObject;
				Vector3 pos = game.transform.position;
				pos.y = 1000;
				game.transform.position = pos;
				
				pos = sfLatarItam.transform.position;
				pos.y = 1000;
				sfLatarItam.transform.position = pos;
				pos = transform.position;
				pos.y = 1000;
				transform.position = pos;
				GameObject options = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Options",typeof(GameObject)),new Vector3(0,0,2),Quaternion.identity) as GameObject;
			}else{
				Destroy(sfLatarItam.gameObject);
				Destroy(gameObject);
			}
		}
	}
}
