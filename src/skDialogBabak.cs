/*
 * Shows the end-of-round dialog for a two-player match and routes the button chosen on it. Start
 * parks the dialog away from view, points the UI manager's cameras at the dialog camera and
 * connects every button to klikTombol. setBabak then picks the background frame, the buttons and
 * the score for the round's winner. The menu button plays a closing animation that ends in
 * udahIlang, while options and play call udahIlang directly. The static GlobalDefines.lockBabak
 * blocks a second click until udahIlang runs.
 */
using UnityEngine;


public class skDialogBabak : MonoBehaviour {
	public UIButtonMaxi sfLatar;
	public UIButton[] sfTombol;
	public SpriteText sfSkor;

	
	protected Camera Kamera;
	protected Camera KameraGame;
	protected UIManager uim;
	protected int pilihanTombol;
	protected exSprite sfLatarItam;
	protected GameObject menuAtas;
	protected GameObject menuBawah;

	void Start () {
		// The dialog starts at (2000,2000) and is shown only when setBabak moves it to (2000,0).
		transform.position = new Vector3(2000,2000,0);
		name = "sfBabak";
		Kamera = GameObject.Find("KameraDialog").GetComponent<Camera>();
		KameraGame = GameObject.Find("KameraUtama").GetComponent<Camera>();
		Kamera.transform.localEulerAngles = new Vector3(0,0,0);
		uim = GameObject.Find("UIManager").GetComponent<UIManager>();
		// Both UI cameras and the ray camera switch to the dialog camera. udahIlang and udahNutup
		// hand the UI cameras back to KameraGame.
		uim.uiCameras[0].camera = Kamera;
		uim.uiCameras[1].camera = Kamera;
		uim.rayCamera = Kamera;

		int count = sfTombol.Length;
		sfSkor.Hide(true);
		for (int a=0; a<count; a++){
			sfTombol[a].AddValueChangedDelegate(klikTombol);
		}
		sfLatarItam = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/LatarItam",typeof(exSprite)),new Vector3(2000,0,0.1f),Quaternion.identity) as exSprite;
		sfLatarItam.name = "sfLatarItam";
	}
	
	void Update () {
		
	}

	/// <summary>
	/// userMenang is 0 or 1 for the winning player and 2 for a draw. sfTombol needs at least six
	/// entries because indices 0 to 5 are placed directly below.
	/// </summary>
	public void setBabak(int userMenang, int skor){
		GlobalDefines.Instance.USERAKHIR = userMenang;
		sfLatar.gotoAndStop(userMenang);
		
		// With JENISPLAYER 0, a round the active user lost shows frame 4 - USERAKTIF instead. For
		// example, USERAKTIF 0 losing to user 1 shows frame 4 rather than 1.
		if (GlobalDefines.Instance.JENISPLAYER == 0){
			if (userMenang != 2){
				if (GlobalDefines.Instance.USERAKTIF != userMenang){
					sfLatar.gotoAndStop(4 - GlobalDefines.Instance.USERAKTIF);
				}
			}
		}
		
		int cnt = sfTombol.Length;
		Vector3 posTombol;
		
		for (int a = 0; a < cnt; a++){
			// Only buttons whose index parity matches the winner stay visible. For userMenang 0,
			// indices 1, 3 and 5 are hidden; for 1, indices 0, 2 and 4 are hidden; a draw keeps
			// all of them.
			if ((a % 2 != userMenang % 2)&(userMenang != 2)){
				sfTombol[a].Hide(true);
			}
			posTombol = sfTombol[a].transform.position;
			if (a%2 == 0){
				if (userMenang == 0){
					posTombol.y = -268 + 144;
				}else if (userMenang == 1){
					posTombol.y = -268 + 147;
				}
			}else{
				if (userMenang == 0){
					posTombol.y = 268 - 147;
				}else if (userMenang == 1){
					posTombol.y = 268 - 144;
				}
			}
			sfTombol[a].transform.position = posTombol;
		}
		sfSkor.Text = skor.ToString();
		sfSkor.Hide(false);
		sfSkor.GetComponent<MeshRenderer>().active = true;
		sfSkor.GetComponent<MeshRenderer>().enabled = true;
		
		transform.position = new Vector3(2000,0,0);
		sfLatar.transform.position = new Vector3(2000,10f,0.05f);
		// Even indices go in the lower half and odd ones in the upper half. Pairs 0/1 and 2/3 sit
		// 107 to either side of x 2000, and 4/5 are centred.
		sfTombol[0].transform.position = new Vector3(2000-107,-268 + 143,0);
		sfTombol[1].transform.position = new Vector3(2000+107,268 - 121,0);
		sfTombol[2].transform.position = new Vector3(2000+107,-268 + 144,0);
		sfTombol[3].transform.position = new Vector3(2000-107,268 - 123,0);
		sfTombol[4].transform.position = new Vector3(2000,-268 + 144,0);
		sfTombol[5].transform.position = new Vector3(2000,268 - 123,0);

		// The bottom winner's score sits upright at y -55 and the top winner's is turned 180
		// degrees at y 80. A draw destroys the score object.
		switch (userMenang){
			case 0:
				posTombol = sfSkor.transform.position;
				posTombol.y = -214 + 159;
				sfSkor.transform.position = posTombol;
				sfSkor.transform.localEulerAngles = new Vector3(0,0,0);
				sfSkor.Color = new Color(0.2667f,0.102f,1);
            break;

            case 1:
				posTombol = sfSkor.transform.position;
				posTombol.y = 214 - 134;
				sfSkor.transform.position = posTombol;
				sfSkor.transform.localEulerAngles = new Vector3(0,0,180);
				sfSkor.Color = new Color(0.7451f,0.706f,0.0431f);
            break;
			
			case 2:
				Destroy(sfSkor.gameObject);
            break;
		}
	}

	void klikTombol(IUIObject obj){
		// The lock is released in udahIlang. On the menu path that happens only after the closing
		// animation finishes, so clicks during the animation are ignored.
		if (GlobalDefines.lockBabak){return;}
		GlobalDefines.lockBabak = true;
		
		AudioSource pencet = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Pencet",typeof(AudioSource)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;

		if (obj.name == "tblMenu"){
			
			Destroy(sfLatarItam.gameObject);
			// Zero scale hides the dialog without destroying it, because tutupMenu and udahIlang
			// still run on this component.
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
		// Only the bottom half's animation has a completion callback, tutupBawah, and that
		// callback leads to udahIlang.
		AnimatePosition.Do(menuBawah.gameObject,EZAnimation.ANIM_MODE.By, new Vector3(0,-1024+448,-0.5f), new Vector3(0,0,-0.5f), EZAnimation.linear, 1.0f, 0.1f,null,tutupBawah);
		AnimatePosition.Do(menuAtas.gameObject,EZAnimation.ANIM_MODE.By, new Vector3(0,1024-448,-0.5f), new Vector3(0,0,-0.5f), EZAnimation.linear, 1.0f, 0.1f);
		AudioSource tutup = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxTutup", typeof(AudioSource)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;
		// This is set before the animation ends, so udahIlang takes the main-menu branch.
		pilihanTombol = 0;
	}
	
	void tutupBawah(EZAnimation anim){
		udahIlang();
	}

	void udahMuncul(EZAnimation anim){
		Time.timeScale = 1;
	}
	
	void udahIlang(){
		GlobalDefines.lockBabak = false;
		if (pilihanTombol == 0){
			GlobalDefines.Instance.CURRENTGAME = "MenuUtama";
			Application.LoadLevel("MenuUtama");
		}else{
			Time.timeScale = 1;
			uim.uiCameras[0].camera = KameraGame;
			uim.uiCameras[1].camera = KameraGame;
			
			// Options stops the game music and lifts the current game, the backdrop and the dialog
			// to y 1000, keeping them alive while the Options prefab is shown. Play destroys the
			// backdrop and the dialog instead.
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
	
	/// <summary>
	/// Restores the time scale and the first UI camera, then destroys the object named GAME, the
	/// backdrop and this dialog.
	/// </summary>
	void udahNutup(EZAnimation anim){
		Time.timeScale = 1;
		uim.uiCameras[0].camera = KameraGame;
		Destroy(GameObject.Find("GAME").gameObject);
		Destroy(sfLatarItam.gameObject);
		Destroy(gameObject);
	}
}
