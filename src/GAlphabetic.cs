/*
 * Runs a two-player letter-matching round game with an optional computer opponent. Start builds
 * the music, buttons, cheer sprites and four shuffled word lists, and Update steps a state machine
 * through the urut values 0 to 500. The steps are: tutorial, card grid (setupObjek), word and
 * letter boards (setupSoal), ready-go, play, scoring and dialogs, then a loop back to 100 for the
 * next round. During play, other code reports progress through the public userDapat and userMenang
 * arrays. Update polls these arrays and KomputerNgeTap taps random cards. klikTombol only reacts
 * while urut is 300.
 */
using UnityEngine;
using System.Collections;

public class GAlphabetic : MonoBehaviour {
	public skPanel skp;
	public GameObject Sprite;
	public SpriteText[] txtPlayer;
	public SpriteText[] txtHuruf;
	public UIButton[] tblOptions;
	public UIButton[]	tblPause;
	/// <summary>
	/// Letter boards indexed [player, letter position]; rebuilt each round to the current word's
	/// length.
	/// </summary>
	protected UIButtonMaxi[,] sfPapanSoal;
	public PackedSprite[] sfCheer;
	
	protected AudioSource BGM;
	protected Module mdl;
	
	protected skKartu[] spKartu;
	/// <summary>
	/// Per player, the index of a newly found letter in the current word, or -1 when there is none;
	/// Update colours that board letter and resets it to -1.
	/// </summary>
	public int[] userDapat;
	/// <summary>
	/// Set true for a player who has completed the word; a round ends when either entry is true,
	/// and both true counts as a tie.
	/// </summary>
	public bool[] userMenang;

	protected int jlhKartu;
	protected int urut;
	protected int jlhCocok;
	protected string sSoal;
	protected int iSoal;
	protected string sAmbilSoal;
	
	/// <summary>
	/// Four comma-separated word lists by length tier (3 to 6 letters); jlhHuruf picks the tier and
	/// idxHuruf the 1-based position within it.
	/// </summary>
	protected string[] soalHuruf;
	protected int jlhHuruf;
	/// <summary>
	/// Rounds finished since the last tier change; every third one moves jlhHuruf up.
	/// </summary>
	protected int jlhMenang;
	protected int idxHuruf;
	protected int levelGame = 1;
	protected skDialogWin spEnding;
	protected skDialogBabak sfBabak;
	protected int iBabak;
	void Start () {
		GlobalDefines.lockGame = false;
		MaxiAds.setVisible(false);
		name = "GAlphabetic";

		if(GameObject.Find("BGMUmum") != null)
		{
			Destroy(GameObject.Find("BGMUmum").gameObject);
		}
        mdl = GameObject.Find("Modul").GetComponent<Module>();
		// The source's z position is offset by 1000 times MUTEMUSIK; the same pattern with MUTESFX
		// is used for every effect sound spawned here.
		BGM = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Suara/BGMGame",typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTEMUSIK),Quaternion.identity) as AudioSource;
		BGM.name = "BGMGame";
		BGM.transform.parent=GameObject.Find("BGM").transform;
		
		GameObject.Find ("KameraUtama").transform.localEulerAngles = new Vector3 (0,0,0);
		GameObject.Find ("KameraDialog").transform.localEulerAngles = new Vector3 (0,0,0);
		BGM.transform.parent=GameObject.Find("BGM").transform;
		
		levelGame = GlobalDefines.Instance.JENISJUMLAHKARTU;
		userDapat = new int[2];
		soalHuruf = new string[4];
		userMenang = new bool[2];
		// Both players get their pause and options buttons wired to klikTombol; all HUD items stay
		// hidden until the loading screen is gone in Update case 0.
		for(int i=0;i<2;i++) {
			userDapat[i] = -1;
			tblPause[i].AddValueChangedDelegate(klikTombol);
			tblOptions[i].AddValueChangedDelegate(klikTombol);
			tblPause[i].Hide(true);
			tblOptions[i].Hide(true);
			txtPlayer[i].Hide(true);
		}
		
		soalHuruf[0] = "ANT,APE,BAT,BEE,CAT,COW,DOG,FLY,FOX,HEN,OWL,PIG,RAT,FIG,NUT,PEA,YAM,CAR,BUS,HOE,WOK,PEN,BAG,HAT,CUP,TIE,INK,OIL,MAT,JAM,KEY,MAP";
		soalHuruf[1] = "LION,BULL,CALF,DUCK,CROW,DEER,DOVE,FROG,GOAT,HAWK,PUMA,SWAN,WOLF,CRAB,PEAR,LIME,PLUM,KIWI,CHEF,HOST,SHIP,TANK,RAFT,BOAT,BIKE,TAXI,TREM,PIPE,SHOE,FORK,BOOK,SOCK,DICE,SOAP,TREE,TIRE,LAMP,BELT,SUIT,RING,COMB";
		soalHuruf[2] = "BISON,CAMEL,COBRA,GOOSE,HERON,HORSE,KOALA,LEMUR,MOUSE,PANDA,SHARK,TIGER,ZEBRA,LLAMA,MOOSE,ONION,MAIZE,MANGO,APPLE,LEMON,GRAPE,MELON,PEACH,GUAVA,PILOT,NURSE,COACH,CLOWN,TRUCK,PLANE,TRAIN,WAGON,SHIRT,SPOON,CLOCK,TABLE,PAPER,WATER,CLOUD,STONE,HOUSE,MONEY,GLOBE,BRUSH,CHAIR,PLATE,PURSE";
		soalHuruf[3] = "ALPACA,BABOON,BEETLE,BEAVER,CANARY,COYOTE,DONKEY,IGUANA,MONKEY,PARROT,RABBIT,SHRIMP,TURKEY,TURTLE,WALRUS,ORANGE,BANANA,CHERRY,TOMATO,PAPAYA,CARROT,ARTIST,DOCTOR,LAWYER,DRIVER,FARMER,SINGER,AUTHOR,SELLER,TELLER,KEEPER,EDITOR,CRUISE,MIRROR,WINDOW,PENCIL,JACKET,GLOVES,WALLET,HELMET";
		for(int i=0;i<4;i++) {
			// Each list is shuffled once per scene, so word order differs between plays but stays
			// fixed across rounds.
			soalHuruf[i] = mdl.RandomItemInString(soalHuruf[i]);
		}
		idxHuruf = 1;
		jlhHuruf = 0;
		jlhMenang = 0;

		sfCheer[0].PlayAnim(2);
		sfCheer[1].PlayAnim(2);
		// Against the computer (JENISPLAYER 0), the active user's sprite takes frame 2*USERAKTIF
		// and the other 6-2*USERAKTIF, e.g. USERAKTIF 1 gives frames 2 and 4; two-player mode uses
		// 0 and 2.
		if(GlobalDefines.Instance.JENISPLAYER == 0) {
			sfCheer[GlobalDefines.Instance.USERAKTIF].SetCurFrame(2*GlobalDefines.Instance.USERAKTIF);
			sfCheer[(GlobalDefines.Instance.USERAKTIF+1)%2].SetCurFrame(6-2*GlobalDefines.Instance.USERAKTIF);
		}
		else {
			sfCheer[0].SetCurFrame(0);
			sfCheer[1].SetCurFrame(2);
		}
		sfCheer[0].Hide(true);
		sfCheer[1].Hide(true);
		
		urut = 0;
		iBabak = 0;
		
		InvokeRepeating("UpdateRequestInterstitialAds",0,10);
	}
	/// <summary>
	/// Polled every 10 seconds from Start; it requests an ad except during scoring (urut 400 and
	/// above). Requests resume once urut returns to 100.
	/// </summary>
	private void UpdateRequestInterstitialAds() {
		if(urut<400) {
			MaxiAds.RequestInterstitialAds();
		}
	}
	void Update () {
		// Any open PAUSE dialog freezes the whole state machine.
		if(GameObject.Find("PAUSE") != null) return;
		switch(urut) {
			case 0:
				if(GameObject.Find("sfLoading") != null) return;
				transform.localScale = new Vector3(1,1,1);
				BGM.Play();
				for(int i=0;i<2;i++) {
					sfCheer[i].Hide(false);
					txtHuruf[i].Hide(false);
					tblPause[i].Hide(false);
					tblOptions[i].Hide(false);
					txtPlayer[i].Hide(false);
				}
				HowToPlay tutor = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Dialog/HowToPlay",typeof(HowToPlay)),new Vector3(2000,0,0),Quaternion.identity) as HowToPlay;
				urut = 50;
				break;
			case 50:
				// The tutorial object is found by name, so the loaded prefab must be named
				// HowToPlay for this wait to end.
				if(GameObject.Find("HowToPlay") == null) urut = 100;
				break;
			case 100:
				setupObjek();
				urut = 200;
				break;
			case 200:
				setupSoal();
				urut = 210;
				break;
			case 210:
				skReadyGo RG = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/sfReadyGo",typeof(skReadyGo)),new Vector3(0,0,-.5f),Quaternion.identity) as skReadyGo;
				urut = 250;
				break;
			case 250:
				if(GameObject.Find("sfReadyGo") != null) return;
				UIManager uiM = GameObject.Find("UIManager").GetComponent<UIManager>();
				uiM.blockInput = false;
				
				uiM.uiCameras[0].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
				uiM.uiCameras[1].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
				GameObject.Find("UIManager").GetComponent<UIManager>().blockInput = false;
				if(GlobalDefines.Instance.JENISPLAYER == 0) {
					// Starts the computer's tapping loop, which ends itself once urut leaves 300.
					StartCoroutine(KomputerNgeTap(Random.Range(0.1f,1.0f)));
					sfCheer[GlobalDefines.Instance.USERAKTIF].PlayAnim(GlobalDefines.Instance.USERAKTIF);
					sfCheer[(GlobalDefines.Instance.USERAKTIF+1)%2].PlayAnim(4-GlobalDefines.Instance.USERAKTIF);
				}
				else {
					sfCheer[0].PlayAnim(0);
					sfCheer[1].PlayAnim(1);
				}
				urut = 300;
				break;
			case 300:
				for(int i=0;i<2;i++) {
					// Once player 0's win moves urut to 400, player 1 is not processed in the same
					// frame. Its userMenang flag is still read in case 400 to detect a tie.
					if(urut == 400) return;
					if(userDapat[i] >= 0) {
						SpriteText spText = sfPapanSoal[i,userDapat[i]].transform.FindChild("txtSoal").GetComponent<SpriteText>();
						// Prepends Color.red's string form to the letter, just as soalMuncul
						// prepends Color.black when the letter first appears.
						spText.Text = Color.red+spText.Text;
						userDapat[i] = -1;
					}
					if(userMenang[i]) {
						StopAllCoroutines();
						// The ending dialog is created only on the last round with a single
						// winner. Example: JUMLAHBABAK 3 and iBabak 2 gives the ending. A tie on
						// that round gets the round dialog instead and does not advance iBabak.
						if(iBabak>=(GlobalDefines.Instance.JUMLAHBABAK-1) && userMenang[0] != userMenang[1]) {
							spEnding = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/sfEnding",typeof(skDialogWin)),new Vector3(2000,0,0),Quaternion.identity) as skDialogWin;
						}
						else {
							sfBabak = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/sfWinBabak",typeof(skDialogBabak)),new Vector3(2000,0,0),Quaternion.identity) as skDialogBabak;
						}
						for(int j=0;j<jlhKartu;j++) {
							if(spKartu[j] != null) spKartu[j].selesai();
						}
						
						for(int j=0;j<2;j++) {
							for(int k=0;k<sAmbilSoal.Length;k++) {
								Destroy(sfPapanSoal[j,k].gameObject);
							}
						}
						
						
						idxHuruf++;
						// Moves to the next word in the tier; once idxHuruf reaches the tier's
						// item count it wraps to 1.
						if(idxHuruf >= mdl.GetItemCount(soalHuruf[jlhHuruf])) {
							idxHuruf = 1;
						}
						jlhMenang++;
						// Every three finished rounds the word length grows by one, stopping at
						// the 6-letter tier (index 3).
						if(jlhMenang>=3) {
							jlhMenang =0;
							jlhHuruf++;
							if(jlhHuruf >= 3) {
								jlhHuruf = 3;
							}
						}
						AudioSource sfxMenang = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Suara/sfxMenang",typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
						sfxMenang.transform.parent=GameObject.Find("SFX").transform;
						
						
						sfCheer[0].PlayAnim(2);
						sfCheer[1].PlayAnim(2);
						sfCheer[0].SetCurFrame(0);
						sfCheer[1].SetCurFrame(2);
						if(GlobalDefines.Instance.JENISPLAYER == 0) {
							sfCheer[GlobalDefines.Instance.USERAKTIF].SetCurFrame(2*GlobalDefines.Instance.USERAKTIF);
							sfCheer[(GlobalDefines.Instance.USERAKTIF+1)%2].SetCurFrame(6-2*GlobalDefines.Instance.USERAKTIF);
						}
						urut = 400;
					}
				}
				break;
			case 400:
				//MENCATAT KEMENANGAN
				if(userMenang[0] != userMenang[1]) {
					iBabak++;
					for(int i=0;i<2;i++) {
						if(userMenang[i]) {
							int skor;
							// Scores live only in the text fields; unparsable text counts as 0
							// because TryParse leaves zero.
							int.TryParse(txtPlayer[i].Text,out skor);
							skor++;
							txtPlayer[i].Text = skor.ToString();
						}
					}
				}
				int skorPemain;
				int.TryParse(txtPlayer[0].Text,out skorPemain);
				int skorLawan;
				int.TryParse(txtPlayer[1].Text,out skorLawan);
				if(iBabak >= GlobalDefines.Instance.JUMLAHBABAK) {
					// A tied final score is reported as a win for player 1, since only a strictly
					// greater player-0 score gives 0.
					spEnding.setEnding(skorPemain>skorLawan ? 0 : 1,skorPemain,skorLawan);
					Invoke("CallShowIntertitial",1);
				}
				else {
					// Result code 2 is a tie, 0 or 1 the winner. The score shown is the winner's,
					// or player 1's on a tie.
					sfBabak.setBabak(userMenang[0] == userMenang[1] ? 2 : (userMenang[0]) ? 0 : 1,userMenang[0] ? skorPemain : skorLawan);
					spEnding = null;
				}
				urut = 450;
				break;
			case 450:
				// Dialogs are detected as gone through Unity's null check on destroyed objects.
				// The next round waits until both dialogs and any Options screen are closed.
				if(spEnding == null && sfBabak == null && GameObject.Find("Options") == null) {
					if(iBabak>=GlobalDefines.Instance.JUMLAHBABAK) {
						iBabak=0;
						txtPlayer[0].Text = "0";
						txtPlayer[1].Text = "0";
					}
					// Input stays blocked while the next round is built and is released again in
					// case 250 after ready-go.
					GameObject.Find("UIManager").GetComponent<UIManager>().blockInput = true;
					Resources.UnloadUnusedAssets();
					urut = 500;
					MaxiAds.RequestInterstitialAds();
				}
				break;
			case 500:
				urut = 100;
				break;
		}		
	}	
	
	private void CallShowIntertitial() {
		MaxiAds.ShowInterstitialAds();
	}
	
	private void setupObjek() {
		// Grid size by card-count setting: 16 (4x4), 20 (4x5), 24 (4x6) or 28 (4x7). Any other
		// value leaves jlhKartu unchanged.
		switch(levelGame) {
			case 0:
				jlhKartu = 16; 
				skp.jlhBaris = 4;
				skp.jlhKolom = 4;
			break;
			case 1:
				jlhKartu = 20; 
				skp.jlhBaris = 4;
				skp.jlhKolom = 5;
			break;
			case 2:
				jlhKartu = 24; 
				skp.jlhBaris = 4;
				skp.jlhKolom = 6;
			break;
			case 3:
				jlhKartu = 28; 
				skp.jlhBaris = 4;
				skp.jlhKolom = 7;
			break;
		}
		skp.lebarItem = 104;
		skp.tinggiItem = 164;
		skp.spasiHorizontal = 0;
		skp.spasiVertikal = 0;
		
		// A fresh set of cards is created every round and registered with the panel, which lays
		// them out in refreshItem.
		skp.Item = new GameObject[jlhKartu];
		
		spKartu = new skKartu[jlhKartu];
		for(int i=0;i<jlhKartu;i++) {
			spKartu[i] = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Kartu",typeof(skKartu)),new Vector3(0,0,0),Quaternion.identity) as skKartu;
			spKartu[i].name = "Kartu"+i;
			spKartu[i].transform.parent = Sprite.transform;
			spKartu[i].titikTengah = skp.transform.position;
			spKartu[i].setInput();
			spKartu[i].regenerated = false;
			spKartu[i].resetSisaKartu();
			spKartu[i].resetSkor();
			skp.Item[i] = spKartu[i].gameObject;
		}
	
		skp.refreshItem();
	}
	
	private void setupSoal() {
		// Reads the current word from the selected tier; its length sets how many letter boards
		// each player gets.
		sAmbilSoal = mdl.GetItemPos(soalHuruf[jlhHuruf],idxHuruf);
		
		userMenang = new bool[2];
		
		sfPapanSoal = new UIButtonMaxi[2,sAmbilSoal.Length];
		for(int i=0;i<2;i++) {
			for(int j=0;j<sAmbilSoal.Length;j++) {
				// Boards mirror across the table. Example: player 0, letter 2 sits at x -347+90 =
				// -257, y -358; player 1, letter 2 sits at x 347-90 = 257, y 358 and is rotated
				// 180 degrees.
				sfPapanSoal[i,j] = Instantiate(Resources.Load("NGR_FlipCardBattle/Games/GAlphabetic/sfPapanHuruf",typeof(UIButtonMaxi)),new Vector3(-347+694*i+(45+-90*i)*j,-358+716*i,.5f),Quaternion.identity) as UIButtonMaxi;
				sfPapanSoal[i,j].transform.parent = Sprite.transform;
				sfPapanSoal[i,j].playAnimCode(i);
				sfPapanSoal[i,j].transform.localEulerAngles = new Vector3(0,0,180*i);
				// When a board's animation completes, soalMuncul receives the letter index j and
				// shows that letter.
				sfPapanSoal[i,j].SetAnimCompleteDelegateMaxi(soalMuncul,j);
			}
			userDapat[i] = -1;
			txtHuruf[i].Text = sAmbilSoal.Substring(0,1);
			userMenang[i] = false;
		}
		
		char[] soalHurufConvert = sAmbilSoal.ToCharArray();
		sSoal = string.Empty;
		jlhCocok = 1;
		sSoal = mdl.CreateSequensialNumber(83,108);
		string sComplete = string.Empty;
		for(int j=0;j<soalHurufConvert.Length;j++) {
			// A letter's char code plus 18 gives its card frame, e.g. 'A' 65 gives 83 and 'Z' 90
			// gives 108. This matches the 83..108 pool created above.
			string _itemPos = (soalHurufConvert[j]+18).ToString();
			sComplete = mdl.AddItem(sComplete,_itemPos);
			sSoal = mdl.CutText(sSoal,_itemPos);
		}
		sSoal = mdl.RandomItemInString(sSoal);
		// The bank lists the word's letter frames twice, then the shuffled remainder of the pool.
		// For CAT the first six entries are C,A,T,C,A,T.
		sSoal = sComplete+","+sComplete+","+sSoal;
		iSoal = 1;
		string soalAcak = mdl.CreateSequensialNumber(0,jlhKartu-1);
		soalAcak = mdl.RandomItemInString(soalAcak);
		// Cards are visited in a shuffled order and take bank entries in sequence from 1, so the
		// word's letters land on random cards.
		for(int i=0;i<jlhKartu;i++) {
			int _itemPos;
			int.TryParse(mdl.GetItemPos(soalAcak,i+1),out _itemPos);
			int _itemGambar;
			int.TryParse(mdl.GetItemPos(sSoal,iSoal),out _itemGambar);
			
			spKartu[_itemPos].spBelakang.gotoAndStop(4);
			spKartu[_itemPos].Reset();
			spKartu[_itemPos].jlhBuka = jlhCocok;
			spKartu[_itemPos].spGambar.gotoAndStop(_itemGambar);
			spKartu[_itemPos].setSoalHuruf(sAmbilSoal);
			spKartu[_itemPos].titikSusun = spKartu[_itemPos].transform.position;
			spKartu[_itemPos].masukkanKartu();
			
			iSoal++;
			// The bank position wraps back to 1 at 26; with 28 cards the last three cards reuse
			// entries 1 to 3.
			if(iSoal>=26) iSoal=1;
		}
		// Card 0 receives the full bank and the next unused position.
		spKartu[0].setBankSoal(sSoal);
		spKartu[0].setNoSoal(iSoal);
	}	
	
	private void soalMuncul(SpriteBase obj,int data) {
		obj.transform.FindChild("txtSoal").GetComponent<SpriteText>().Hide(false);
		obj.transform.FindChild("txtSoal").GetComponent<SpriteText>().Text = Color.black + sAmbilSoal.Substring(data,1);
	}
	
	/// <summary>
	/// Each call taps at most one card and then reschedules itself. The chain stops when urut
	/// leaves 300 or when StopAllCoroutines runs after a win or a button press.
	/// </summary>
	public IEnumerator KomputerNgeTap(float delay) {
		yield return new WaitForSeconds(delay);
		if(urut!=300) yield break;
		if(GameObject.Find("Options") != null) {
			StartCoroutine(KomputerNgeTap(Random.Range(0.1f,1.0f)));
			yield break;
		}
		// The integer Random.Range excludes its upper bound, so idx is always a valid card index.
		int idx = Random.Range(0,jlhKartu);
		if(spKartu[idx] != null) {
			spKartu[idx].kompiNgeTap();
			StartCoroutine(KomputerNgeTap(Random.Range(0.1f,1.0f)));
		}
		else {
			StartCoroutine(KomputerNgeTap(.1f));
		}
	}
	
	private void klikTombol(IUIObject obj) {
		// The lockGame flag lets only one button press through until some other code clears it.
		if(urut!=300) return;
		if(!GlobalDefines.lockGame) {
			GlobalDefines.lockGame = true;
			AudioSource klikgue = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Suara/klik",typeof(AudioSource)),new Vector3(0,0,-1+1000*GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
				
			// Stops the computer opponent while the pause or options dialog is open.
			StopAllCoroutines();
			if(obj.name.Substring(0,8) == "tblPause" && GameObject.Find("PAUSE")==null) {
				int _posTombol;
				int.TryParse(obj.name.Substring(8,1),out _posTombol);
				skPause _Pause = Instantiate(Resources.Load("NGR_FlipCardBattle/Common/Dialog/PAUSE",typeof(skPause)),new Vector3(2000,0,5),Quaternion.identity) as skPause;
				return;
			}

			int _aktifUser;
			// The player index is read from the digit at position 10 of the button name, and the
			// button must name that player; a non-digit gives 0.
			int.TryParse(obj.name.Substring(10,1),out _aktifUser);
			GlobalDefines.Instance.USERAKHIR = _aktifUser;
			BGM.Stop();
			GameObject OPTIONS = Instantiate(Resources.Load("NGR_FlipCardBattle/System/Options",typeof(GameObject)),new Vector3(0,0,2),Quaternion.identity) as GameObject;
			Vector3 tempPosDialog = transform.position;
			// Moves this object to y 1000, away from the options dialog spawned at the origin.
			tempPosDialog.y = 1000;
			transform.position = tempPosDialog;
		}
	}
}
