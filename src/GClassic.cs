/*
 * Runs one flip-card match between two sides, either two players or a player against a computer
 * that taps random cards. Update moves through the steps of the urut state value. It waits for
 * loading and the how-to dialog, builds a card grid with setupObjek, pairs pictures with setupSoal
 * and shows the ready-go overlay. Play then runs until every card object is gone. After each round
 * it reads both scores from the player labels, tallies round wins in the txtBabak labels, shows a
 * round or final dialog and loops back to build a fresh grid. The buttons and the computer
 * coroutine act only while urut is 300.
 */
using UnityEngine;
using System.Collections;

public class GClassic : MonoBehaviour {

	protected Module mdl;
	public skPanel skp;
	public SpriteText[] txtPlayer;
	public SpriteText[] txtBabak;
	public UIButton[] tblPause;
	public UIButton[] tblOptions;
	public UIButtonMaxi[] sfCheer;
	protected AudioSource BGM;

	/// <summary>
	/// Holds the live cards of the current round. Under Unity's null comparison a slot reads as
	/// null once its card object has been destroyed, and that is how the end of a round is
	/// detected.
	/// </summary>
	protected skKartu[] spKartu;
	protected int jlhKartu;
	protected int levelGame = 1;

	/// <summary>
	/// State of the round flow in Update. 300 means play is running, and both KomputerNgeTap and
	/// klikTombol check for it.
	/// </summary>
	protected int urut;
	protected string[] pilihanUser;
	protected int[] skorUser;

	/// <summary>
	/// Lists the picture frames for this round, read in turn through the 1-based iSoal.
	/// </summary>
	protected string sSoal;
	protected int iSoal;
	protected int jlhCocok;

	/// <summary>
	/// Count of decided rounds; a drawn round does not raise it.
	/// </summary>
	protected int iBabak;

	protected skDialogWin spEnding;
	protected skDialogBabak sfBabak;

	// Use this for initialization
	void Start () {
		name = "GClassic";
		// Any general background music object is removed before the match music is created.
		if (GameObject.Find("BGMUmum") != null) {
			Destroy(GameObject.Find("BGMUmum").gameObject);
		} // if
		mdl = GameObject.Find("Modul").GetComponent<Module>();
		// The z position is offset by 1000 times MUTEMUSIK. The sound effects here use the same
		// pattern with MUTESFX.
		BGM = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMGame", typeof(AudioSource)), new Vector3(0f, 0f, -1f + 1000 * GlobalDefines.Instance.MUTEMUSIK), Quaternion.identity) as AudioSource;
		BGM.name = "BGMGame";
		BGM.transform.parent = GameObject.Find("BGM").transform;
		GameObject.Find("KameraUtama").transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		GameObject.Find("KameraDialog").transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		levelGame = GlobalDefines.Instance.JENISJUMLAHKARTU;
		pilihanUser = new string[2];
		skorUser = new int[2];
		for (int i = 0; i < 2; i++) {
			pilihanUser[i] = string.Empty;
			skorUser[i] = 0;
			txtPlayer[i].Text = "0";
			tblPause[i].AddValueChangedDelegate(klikTombol);
			tblOptions[i].AddValueChangedDelegate(klikTombol);
		} // for
		// Against the computer, the active side gets frame 2 × USERAKTIF and the other side 6 − 2
		// × USERAKTIF. With USERAKTIF 1, sfCheer[1] shows frame 2 and sfCheer[0] frame 4. With two
		// players the frames are 0 and 2.
		if (GlobalDefines.Instance.JENISPLAYER == 0) {
			sfCheer[GlobalDefines.Instance.USERAKTIF].gotoAndStop(2 * GlobalDefines.Instance.USERAKTIF);
			sfCheer[(GlobalDefines.Instance.USERAKTIF + 1) % 2].gotoAndStop(6 - 2 * GlobalDefines.Instance.USERAKTIF);
		} else {
			sfCheer[0].gotoAndStop(0);
			sfCheer[1].gotoAndStop(2);
		} // if
		sfCheer[0].Hide(true);
		sfCheer[1].Hide(true);
		urut = 0;
		iBabak = 0;
		// Requests an interstitial ad every 10 seconds. UpdateRequestInterstitialAds skips the
		// request while urut is 400 or higher, in the end-of-round states.
		InvokeRepeating("UpdateRequestInterstitialAds", 0f, 10f);
	} // Start

	void UpdateRequestInterstitialAds() {
		if (urut < 400) {
			MaxiAds.RequestInterstitialAds();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// While a pause dialog exists the whole state machine is frozen.
		if (GameObject.Find("PAUSE") != null) {
			return;
		} // if
		switch (urut) {
			case 0:
				if (GameObject.Find("sfLoading") != null) {
					return;
				} // if
				transform.localScale = new Vector3(1, 1, 1);
				for (int i = 0; i < 2; i++) {
					sfCheer[i].Hide(false);
				} // for
				BGM.Play();
				HowToPlay spHTP = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/HowToPlay", typeof(HowToPlay)), new Vector3(2000f, 0f, 0f), Quaternion.identity) as HowToPlay;
				urut = 50;
				break;
			case 50:
				// Stays in 50 until the how-to dialog has been closed.
				if (GameObject.Find("HowToPlay") == null) {
					urut = 100;
				} // if
				break;
			// Start of the round loop; case 500 returns here after each round.
			case 100:
				setupObjek();
				urut = 200;
				break;
			case 200:
				setupSoal();
				urut = 210;
				break;
			case 210:
				skReadyGo spReadyGo = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfReadyGo", typeof(skReadyGo)), new Vector3(0f, 0f, 0f), Quaternion.identity) as skReadyGo;
				urut = 250;
				break;
			case 250:
				if (GameObject.Find("sfReadyGo") != null) {
					return;
				} // if
				UIManager uim = GameObject.Find("UIManager").GetComponent<UIManager>();
				uim.blockInput = false;
				uim.uiCameras[0].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
				uim.uiCameras[1].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
				// JENISPLAYER 0 starts the computer's tapping chain, with its first tap after 0.1
				// to 1 seconds.
				if (GlobalDefines.Instance.JENISPLAYER == 0) { // vs computer
					StartCoroutine(KomputerNgeTap(Random.Range(0.1f, 1f)));
					sfCheer[GlobalDefines.Instance.USERAKTIF].playAnimCode(GlobalDefines.Instance.USERAKTIF);
					sfCheer[(GlobalDefines.Instance.USERAKTIF + 1) % 2].playAnimCode(3 - GlobalDefines.Instance.USERAKTIF);
				} else { // vs 2-players
					sfCheer[0].playAnimCode(0);
					sfCheer[1].playAnimCode(1);
				} // if
				urut = 300;
				break;
			case 300:
				urut = 400;
				// urut is set back to 300 if any card still exists. Only when all slots are null
				// does it stay 400 and enter the scoring block.
				for (int i = 0; i < jlhKartu; i++) {
					if (spKartu[i] != null) {
						urut = 300;
					} // if
				} // for
				if (urut == 400) {
					for (int i = 0; i < 2; i++) {
						// Scores are read back from the player labels; a label that does not parse
						// gives 0.
						int.TryParse(txtPlayer[i].Text, out skorUser[i]);
					} // for
					AudioSource swMenang = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxMenang", typeof(AudioSource)), new Vector3(0f, 0f, -1f + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
					// The final dialog is made only for a last round that is not a draw. With
					// JUMLAHBABAK 3, iBabak 2 and scores 6 to 4, the ending appears. A 5 to 5 draw
					// shows the round dialog, and because iBabak is not raised the round is played
					// again.
					if (iBabak >= (GlobalDefines.Instance.JUMLAHBABAK - 1) && skorUser[0] != skorUser[1]) {
						spEnding = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfEnding", typeof(skDialogWin)), new Vector3(2000f, 0f, 0f), Quaternion.identity) as skDialogWin;
					} else {
						sfBabak = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfWinBabak", typeof(skDialogBabak)), new Vector3(2000f, 0f, 0f), Quaternion.identity) as skDialogBabak;
					} // if
					sfCheer[0].gotoAndStop(0);
					sfCheer[1].gotoAndStop(2);
					if (GlobalDefines.Instance.JENISPLAYER == 0) {
						sfCheer[GlobalDefines.Instance.USERAKTIF].gotoAndStop(2 * GlobalDefines.Instance.USERAKTIF);
						sfCheer[(GlobalDefines.Instance.USERAKTIF + 1) % 2].gotoAndStop(6 - 2 * GlobalDefines.Instance.USERAKTIF);
					} // if
				} // if
				break;
			case 400:
				// Only a decided round counts: iBabak rises and the winner's round label goes up
				// by one.
				if (skorUser[0] != skorUser[1]) {
					iBabak++;
					int skor;
					for (int i = 0; i < 2; i++) {
						if (skorUser[i] > skorUser[(i + 1) % 2]) {
							int.TryParse(txtBabak[i].Text, out skor);
							skor++;
							txtBabak[i].Text = skor.ToString();
						}
					} // for
				} // if
				int babak0, babak1;
				int.TryParse(txtBabak[0].Text, out babak0);
				int.TryParse(txtBabak[1].Text, out babak1);
				// This matches the choice made in case 300. iBabak reaches JUMLAHBABAK only after
				// a decided last round, which is exactly when spEnding was created.
				if (iBabak >= GlobalDefines.Instance.JUMLAHBABAK) {
					spEnding.setEnding(babak0 > babak1 ? 0 : 1, babak0, babak1);
					Invoke("CallShowIntertitial", 1f);
				} else {
					// setBabak gets 2 for a draw, otherwise the winner's index and that side's
					// round total. Clearing spEnding lets case 450 wait only on the round dialog.
					sfBabak.setBabak(skorUser[0] == skorUser[1] ? 2 : skorUser[0] > skorUser[1] ? 0 : 1, skorUser[0] > skorUser[1] ? babak0 : babak1);
					spEnding = null;
				} // if
				urut = 450;
				break;
			case 450:
				// Moves on only after both dialogs are destroyed and no options screen is open.
				// After a finished match the round counter and labels are reset for a new match.
				if (spEnding == null && sfBabak == null && GameObject.Find("Options") == null) {
					if (iBabak >= GlobalDefines.Instance.JUMLAHBABAK) {
						iBabak = 0;
						txtBabak[0].Text = "0";
						txtBabak[1].Text = "0";
					} // if
					GameObject.Find("UIManager").GetComponent<UIManager>().blockInput = true;
					Resources.UnloadUnusedAssets();
					urut = 500;
					MaxiAds.RequestInterstitialAds();
				} // if
				break;
			case 500:
				urut = 100;
				break;
		} // switch
	} // Update

	void setupObjek() {
		// levelGame values 0 to 3 give 16, 20, 24 or 28 cards, in four rows of 4 to 7 columns. Any
		// other value keeps the previous count.
		switch (levelGame) {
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
		} // switch
		skp.lebarItem = 104;
		skp.tinggiItem = 164;
		skp.spasiHorizontal = 0;
		skp.spasiVertikal = 0;
		skp.Item = new GameObject[jlhKartu];
		spKartu = new skKartu[jlhKartu];
		for (int i = 0; i < jlhKartu; i++) {
			spKartu[i] = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Kartu", typeof(skKartu)), new Vector3(0, 0, 0), Quaternion.identity) as skKartu;
			spKartu[i].name = "Kartu" + i;
			spKartu[i].transform.parent = transform;
			spKartu[i].titikTengah = skp.transform.position;
			spKartu[i].setInput();
			spKartu[i].regenerated = false;
			spKartu[i].resetSisaKartu();
			spKartu[i].resetSkor();
			skp.Item[i] = spKartu[i].gameObject;
		} // for
		skp.refreshItem();
	} // setupObjek

	void CallShowIntertitial() {
		MaxiAds.ShowInterstitialAds();
	}

	void setupSoal() {
		sSoal = string.Empty;
		jlhCocok = 2;
		// Picks one of five picture ranges. Values 0 to 3 give 14 frames starting at 14 ×
		// jenisSoal, and 4 gives 27, so jenisSoal 2 covers 28 to 41 and jenisSoal 4 covers 56 to
		// 82.
		int jenisSoal = Random.Range(0, 5), jlhSoal = (jenisSoal < 4 ? 14 : 27);
		sSoal = mdl.CreateSequensialNumber(14 * jenisSoal, 14 * jenisSoal + jlhSoal - 1);
		jlhSoal = mdl.GetItemCount(sSoal);
		iSoal = 1;
		// Card indices 0 to jlhKartu − 1 are shuffled so that pairs land at random grid positions.
		string sOrder = mdl.CreateSequensialNumber(0, jlhKartu - 1);
		sOrder = mdl.RandomItemInString(sOrder);
		int jlhOrder = mdl.GetItemCount(sOrder);
		// Each pass takes the next jlhCocok shuffled positions (1-based) and gives them the same
		// picture. With 20 cards, positions 1 and 2 get the first picture, 3 and 4 the second, and
		// so on for 10 pictures.
		for (int i = 0; i < jlhOrder; i++) {
			int soalAktif, kartuAktif;
			int.TryParse(mdl.GetItemPos(sSoal, iSoal), out soalAktif);
			for (int h = 0; h < jlhCocok; h++) {
				int.TryParse(mdl.GetItemPos(sOrder, i + h + 1), out kartuAktif);
				spKartu[kartuAktif].Reset();
				spKartu[kartuAktif].spBelakang.gotoAndStop(3);
				spKartu[kartuAktif].jlhBuka = jlhCocok;
				spKartu[kartuAktif].spGambar.gotoAndStop(soalAktif);
				spKartu[kartuAktif].setInput();
				spKartu[kartuAktif].titikSusun = spKartu[kartuAktif].transform.position;
				spKartu[kartuAktif].titikSusun.z = skp.transform.position.z;
				spKartu[kartuAktif].masukkanKartu();
				if ((i + h + 1) >= jlhOrder) {
					h = jlhCocok;
				} // if
			} // for
			// Together with the loop's own increment, this advances i by jlhCocok.
			i += jlhCocok - 1;
			iSoal++;
			// Wraps to the first picture if pairs outnumber pictures.
			if (iSoal > jlhSoal) {
				iSoal = 1;
			} // if
		} // for
		for (int i = 0; i < 2; i++) {
			txtPlayer[i].Text = "0";
		} // for
	} // setupSoal

	public IEnumerator KomputerNgeTap(float delay) {
		yield return new WaitForSeconds(delay);
		// The chain ends by itself once play has left state 300.
		if (urut != 300) {
			yield break;
		} // if
		// While options are open the computer makes no tap and retries later.
		if (GameObject.Find("Options") != null) {
			StartCoroutine(KomputerNgeTap(Random.Range(0.1f, 1f)));
			yield break;
		} // if
		// Tries a random slot; a destroyed card leads to a quick retry after 0.1 seconds. Each run
		// starts at most one successor, so only one chain stays active.
		int idx = Random.Range(0, jlhKartu);
		if (spKartu[idx] != null) {
			spKartu[idx].kompiNgeTap();
			StartCoroutine(KomputerNgeTap(Random.Range(0.1f, 1f)));
		} else {
			StartCoroutine(KomputerNgeTap(0.1f));
		} // if
	} // KomputerNgeTap

	void klikTombol(IUIObject obj) {
		if (urut != 300) {
			return;
		} // if
		if (GlobalDefines.lockGame) {
			return;
		} // if
		GlobalDefines.lockGame = true;
		AudioSource swKlik = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik", typeof(AudioSource)), new Vector3(0f, 0f, -1f + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		// Stops running coroutines, which includes the computer's tapping chain.
		StopAllCoroutines();
		// The button name carries the player index: the character right after "tblPause", or the
		// eleventh character for options buttons.
		if (obj.name.Substring(0, 8) == "tblPause" && GameObject.Find("PAUSE") == null) {
			int a;
			int.TryParse(obj.name.Substring(8, 1), out a);
			skPause spPause = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/PAUSE", typeof(skPause)), new Vector3(2000f, 0f, 0f), Quaternion.identity) as skPause;
		} else {
			int a;
			// The options button's digit is stored as USERAKHIR before the options screen opens.
			int.TryParse(obj.name.Substring(10, 1), out a);
			GlobalDefines.Instance.USERAKHIR = a;
			BGM.Stop();
			GameObject go = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Options", typeof(GameObject)), new Vector3(0f, 0f, 2f), Quaternion.identity) as GameObject;
			// The board is moved to y = 1000 while the options screen is open.
			Vector3 v = transform.position;
			v.y = 1000f;
			transform.position = v;
		} // if
	} // klikTombol

} // GClassic
