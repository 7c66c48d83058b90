/*
 * Runs a two-player memory card battle in which matching cards makes each player's monster attack
 * the other. Start wires the buttons, spawns two monsters set as each other's enemy, and resets
 * per-player state. Update then steps a state machine held in urut: deal cards, show ReadyGo,
 * play, wait for the loser, show a result, award points, then deal again. During play, any value
 * of 0 or more in the public userDapat array becomes an attack, and some values also reveal a
 * shuffle, potion or armor button. People press those buttons through klikTombol; when JENISPLAYER
 * is 0, the computer presses them through coroutines for the player opposite USERAKTIF.
 */
using UnityEngine;
using System.Collections;

public class GMonsterBattle : MonoBehaviour
{
	protected Module mdl;

	public skPanel		skp;

	protected skMonster[]	Monster;
	/// <summary>
	/// Monster type for each player, read from GlobalDefines, which picks the prefab loaded in
	/// Start.
	/// </summary>
	protected int[]		jenisMonster;

	/// <summary>
	/// One slot per player; -1 means nothing is pending. Case 300 consumes any value of 0 or more
	/// and sets the slot back to -1.
	/// </summary>
	public int[]		userDapat;
	
	public UIButton[]	tombolAcak;
	public UIButton[]	tombolPotion;
	public UIButton[]	tombolArmor;
	
	public UIButtonMaxi[]	shieldMonster;
	
	public UIProgressBar[]	lifeBar;
	
	/// <summary>
	/// Per-player lose flags. They are public and only cleared in this file; case 300 ends the
	/// round as soon as either one is true.
	/// </summary>
	public bool[]		userKalah;

	public UIButton[]	tblPause;
	public UIButton[]	tblOptions;

	protected skDialogWin	sfEnding;
	protected skDialogBabak	sfBabak;
	public SpriteText[]	txtPlayer;
	
	protected AudioSource	BGM;

	protected int		levelGame = 1;

	protected skKartu[]	spKartu;
	/// <summary>
	/// Potion healing stored per player. Each code 110 adds 10, and pressing the potion button
	/// spends the whole amount and zeroes it.
	/// </summary>
	protected int[]		nilaiNyawa;
	
	protected int		jlhKartu;
	
	/// <summary>
	/// Update's state: 0→100→200 deal→205 images→210 ReadyGo→220 wait for swGo→250 unblock
	/// input→300 play→310→320→400→450→500→200.
	/// </summary>
	protected int		urut;
	protected int		jlhCocok;
	protected string	sSoal;
	/// <summary>
	/// 1-based position in sSoal of the next image to deal, matching the i+j+1 positions used with
	/// GetItemPos.
	/// </summary>
	protected int		iSoal;
	/// <summary>
	/// Rounds that ended with a winner; draws do not advance it.
	/// </summary>
	protected int		iBabak;
	
	void Start()
	{
		MaxiAds.setVisible(false);
		name = "GMonsterBattle";
		
		// Removes any remaining BGMUmum object before the game's BGMGame source is looked up.
		if(GameObject.Find("BGMUmum") != null)
		{
			Destroy(GameObject.Find("BGMUmum").gameObject);
		}
		
		mdl = GameObject.Find("Modul").GetComponent<Module>();
		BGM = GameObject.Find("BGMGame").GetComponent<AudioSource>();
		GameObject.Find("KameraUtama").transform.localEulerAngles = new Vector3(0,0,0);
		GameObject.Find("KameraDialog").transform.localEulerAngles = new Vector3(0,0,0);
		// Input stays blocked until case 250, after the ReadyGo object is gone.
		GameObject.Find("UIManager").GetComponent<UIManager>().blockInput = true;
		
		// Level
		levelGame = GlobalDefines.Instance.JENISJUMLAHKARTU;
		
		userDapat = new int[2];
		jenisMonster = new int[2];
		nilaiNyawa = new int[2];

		userKalah = new bool[2];
		
		// All three power buttons start hidden. Every button shares klikTombol, which tells them
		// apart by object name.
		for(int i=0;i<2;i++)
		{
			userDapat[i] = -1;
			tombolAcak[i].Hide(true);
			tombolPotion[i].Hide(true);
			tombolArmor[i].Hide(true);
			
			tombolAcak[i].AddValueChangedDelegate(klikTombol);
			tombolPotion[i].AddValueChangedDelegate(klikTombol);
			tombolArmor[i].AddValueChangedDelegate(klikTombol);

			nilaiNyawa[i] = 0;
			userKalah[i] = false;
			
			tblPause[i].AddValueChangedDelegate(klikTombol);
			tblOptions[i].AddValueChangedDelegate(klikTombol);
		}
		
		// Set Monster
		Monster = new skMonster[2];
		
		jenisMonster[0] = GlobalDefines.Instance.JENISMONSTER1;
		jenisMonster[1] = GlobalDefines.Instance.JENISMONSTER2;
		
		for(int i=0;i<2;i++)
		{
			// The prefab path ends in the monster type. Positions are y -120 for player 0 and y
			// 120 for player 1.
			Monster[i] = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Monster/sfMonster"+(jenisMonster[i]),typeof(skMonster)),new Vector3(390,-120+(240*i),5),Quaternion.identity) as skMonster;
			Monster[i].name = "Monster"+i;
			
			Monster[i].setJenis(jenisMonster[i]);
			
			Monster[i].transform.parent = transform;
			
			Monster[i].barLife = lifeBar[i];
			Monster[i].Shield = shieldMonster[i];
			
			// (i+1)%2 gives z 180 for player 0 and 0 for player 1, so player 0's monster is turned
			// upside down.
			Monster[i].transform.localEulerAngles = new Vector3(0,0,180*((i+1)%2));
		}

		// Musuh
		for(int i=0;i<2;i++)
		{
			// (i+1)%2 pairs 0 with 1 and 1 with 0.
			Monster[i].musuh = Monster[(i+1)%2];
		}

		urut = 0;
		iBabak = 0;

		// Requests an interstitial ad at once and then every 10 seconds for as long as this
		// component runs.
		InvokeRepeating("UpdateRequestInterstitialAds", 0.0f, 10.0f);
	}

	void UpdateRequestInterstitialAds(){
		MaxiAds.RequestInterstitialAds();
	}

	void Update()
	{
		// The whole state machine freezes while a PAUSE object exists.
		if(GameObject.Find("PAUSE") != null) return;
		
		switch(urut)
		{
			// States 0 and 100 only pass through, so dealing starts on the third frame.
			case 0:
				urut = 100;
			break;
			
			case 100:
				urut = 200;
			break;
		
			case 200:
				setupObjek();
				
				urut = 205;
			break;
			
			case 205:
				setupSoal();
				
				urut = 210;
			break;
			
			case 210:
				skReadyGo rg = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfReadyGo",typeof(skReadyGo)),new Vector3(0,0,0),Quaternion.identity) as skReadyGo;			
				
				urut = 220;
			break;
			
			case 220:
				// The per-round reset happens only when swGo appears. It clears buttons, potion
				// totals, lose flags and pending matches, and calls setMonster on both monsters.
				if(GameObject.Find("swGo") != null)
				{
					for(int i=0;i<2;i++)
					{
						Monster[i].transform.localEulerAngles = new Vector3(0,0,180*((i+1)%2));
						
						tombolAcak[i].Hide(true);
						tombolPotion[i].Hide(true);
						tombolArmor[i].Hide(true);
						
						nilaiNyawa[i] = 0;
						userKalah[i] = false;
						
						Monster[i].setMonster();
						
						userDapat[i] = -1;
					}
					
					urut = 250;
				}
			break;
			
			case 250:
				if(GameObject.Find("sfReadyGo") != null) return;
				UIManager uim = GameObject.Find("UIManager").GetComponent<UIManager>();
				uim.blockInput = false;
				uim.uiCameras[0].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
				uim.uiCameras[1].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
				
				// START
				if(GlobalDefines.Instance.JENISPLAYER == 0)
				{
					// The computer starts tapping cards only in mode 0, after 1 to 2 seconds.
					StartCoroutine(KomputerNgeTap(Random.Range(1.0f,2.0f)));
				}
				
				urut = 300;
			break;
			
			case 300:
				// Diserang Musuh
				for(int i=0;i<2;i++)
				{
					// Code 109 reveals shuffle, 110 reveals potion and adds 10 healing, 111 is a
					// critical attack, and 112 reveals armor. Any other value is a plain attack.
					// Each revealed button belongs to player i.
					if(userDapat[i] >= 0)
					{
						switch(userDapat[i])
						{
							// Acak
							case 109: Monster[i].serang(false);
								  mdl.FadeIn(tombolAcak[i],0.5f);
								  tombolAcak[i].Hide(false);

								if(GlobalDefines.Instance.JENISPLAYER == 0 && i == (GlobalDefines.Instance.USERAKTIF+1)%2)
								{
									// Random.Range(3,5) with ints returns 3 or 4, so the computer
									// presses 3 or 4 seconds later. For example, USERAKTIF 0 means
									// the computer plays side 1.
									StartCoroutine(KomputerNgeTapTombol(tombolAcak[(GlobalDefines.Instance.USERAKTIF+1)%2],Random.Range(3,5)));
								}

							break;
							
							// Potion
							case 110: Monster[i].serang(false);
								  mdl.FadeIn(tombolPotion[i],0.5f);
								  tombolPotion[i].Hide(false);
								
								nilaiNyawa[i]+=10;
								
								if(GlobalDefines.Instance.JENISPLAYER == 0 && i == (GlobalDefines.Instance.USERAKTIF+1)%2)
								{
									StartCoroutine(KomputerNgeTapTombol(tombolPotion[(GlobalDefines.Instance.USERAKTIF+1)%2],Random.Range(3,5)));
								}								  
							break;
							
							// Critical
							case 111: Monster[i].serang(true);
							break;

							// Armor
							case 112: Monster[i].serang(false);
								  mdl.FadeIn(tombolArmor[i],0.5f);
								  tombolArmor[i].Hide(false);
							break;
							
							default: Monster[i].serang(false);
							break;
						}
						
						userDapat[i] = -1;
					}
				}
				
				if(GlobalDefines.Instance.JENISPLAYER == 0)
				{
					// When its monster is about to be attacked and its armor button is shown, the
					// computer presses armor after 2 seconds. This is checked every frame; each
					// coroutine started this way exits if the button's alpha is already below 1.
					if(Monster[(GlobalDefines.Instance.USERAKTIF+1)%2].mauDiserang && !tombolArmor[(GlobalDefines.Instance.USERAKTIF+1)%2].IsHidden())
					{
						StartCoroutine(KomputerNgeTapTombol(tombolArmor[(GlobalDefines.Instance.USERAKTIF+1)%2],2f));
					}
				}
				
				// Jika Ada Monster Mati
				if(userKalah[0] || userKalah[1])
				{
					// Stops computer taps and queued button presses, then calls selesai on every
					// card before destroying the cards.
					StopAllCoroutines();
					
					for(int i=0;i<jlhKartu;i++)
					{
						spKartu[i].selesai();
					}
					
					for(int i=0;i<jlhKartu;i++)
					{
						if(spKartu[i] != null)
							Destroy(spKartu[i].gameObject);
					}
					
					for(int i=0;i<2;i++)
					{
						tombolAcak[i].Hide(true);
						tombolPotion[i].Hide(true);
						tombolArmor[i].Hide(true);
					}
					
					urut = 310;
				}
			break;
			
			case 310:
				// If both players lost, it is a draw and the round ends at once. Otherwise it
				// waits until the winner's monster reports idle through apaLagiDiam, then stops
				// both monsters.
				if(userKalah[0] == userKalah[1])
				{
					urut = 320;
					return;
				}
				
				for(int i=0;i<2;i++)
				{
					if(userKalah[i])
					{
						// Moves i to the survivor: a loss by 0 gives i = 1, a loss by 1 gives
						// (1+1)%2 = 0. The return ends the loop.
						i++;i%=2;
						
						if(Monster[i].apaLagiDiam())
						{
							Monster[0].stopKegiatanMonster();
							Monster[1].stopKegiatanMonster();
							
							urut = 320;
						}
						
						return;
					}
				}
			break;
			
			case 320:
				// Menang
				AudioSource swMenang = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxMenang",typeof(AudioSource)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;
				// The ending dialog appears only on the last round and only when there is a
				// winner. iBabak is not yet incremented here, so with JUMLAHBABAK 3 the ending
				// comes when iBabak is 2.
				if((iBabak >= GlobalDefines.Instance.JUMLAHBABAK-1) && (userKalah[0] != userKalah[1]))
				{
					sfEnding = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfEnding",typeof(skDialogWin)),new Vector3(2000,0,0),Quaternion.identity) as skDialogWin;
				}
				else
				{
					sfBabak = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfWinBabak",typeof(skDialogBabak)),new Vector3(2000,0,0),Quaternion.identity) as skDialogBabak;
				}
				
				urut = 400;
			break;
			
			case 400:
				// Beri Point
				if(userKalah[0] != userKalah[1])
				{
					// Scores live in the txtPlayer text. Text that fails to parse counts as 0, so
					// the winner goes to 1.
					iBabak++;
					
					for(int i=0;i<2;i++)
					{
						if(userKalah[i] == false)
						{
							int skor;
							int.TryParse(txtPlayer[i].Text,out skor);
							skor++;
							txtPlayer[i].Text = skor.ToString();
						}
					}
				}
				
				int p1;
				int p2;
				
				int.TryParse(txtPlayer[0].Text,out p1);
				int.TryParse(txtPlayer[1].Text,out p2);
				
				if(iBabak >= GlobalDefines.Instance.JUMLAHBABAK)
				{
					// A tie in p1 and p2 passes index 1 as the winner.
					sfEnding.setEnding((p1>p2)?0:1,p1,p2);
				
					Invoke("CallShowIntertitial", 1.0f);
				}
				else
				{
					// The first argument is 2 for a draw, 1 when player 0 lost and 0 when player 1
					// lost. The second argument is the winner's score, or p1 on a draw. Clearing
					// sfEnding lets case 450 wait only on the round dialog.
					sfBabak.setBabak((userKalah[0] == userKalah[1])?2:(userKalah[0])?1:0,(userKalah[0])?p2:p1);
					sfEnding = null;
				}
				
				for(int i=0;i<2;i++){ userKalah[i] = false; }
				
				urut = 450;
			break;
			
			case 450:
				// Waits until the result dialogs are destroyed, since Unity compares destroyed
				// objects equal to null, and until Options is closed.
				if((sfEnding == null) && (sfBabak == null) && GameObject.Find("Options") == null)
				{
					// Cek Ganti Main
					if(iBabak >= GlobalDefines.Instance.JUMLAHBABAK)
					{
						// After a finished match, the round count and both scores return to zero
						// for the next match.
						iBabak = 0;

						txtPlayer[0].Text = "0";
						txtPlayer[1].Text = "0";
					}

					GameObject.Find("UIManager").GetComponent<UIManager>().blockInput = true;
					Resources.UnloadUnusedAssets();

					urut = 500;
					
					MaxiAds.RequestInterstitialAds();

				}
			break;
			
			case 500:
				// Loops back to deal a fresh set of cards.
				urut = 200;
			break;
		}
	}

	void CallShowIntertitial(){
		MaxiAds.ShowInterstitialAds();
	}
	
	void setupObjek()
	{
		// Levels 0 to 3 give 4 rows of 4 to 7 columns, so 16, 20, 24 or 28 cards. Any other level
		// leaves jlhKartu unchanged.
		switch(levelGame)
		{
			case 0: jlhKartu = 16; skp.jlhBaris = 4; skp.jlhKolom = 4; break;
			case 1: jlhKartu = 20; skp.jlhBaris = 4; skp.jlhKolom = 5; break;
			case 2: jlhKartu = 24; skp.jlhBaris = 4; skp.jlhKolom = 6; break;
			case 3: jlhKartu = 28; skp.jlhBaris = 4; skp.jlhKolom = 7; break;
		}
		
		skp.lebarItem = 104;
		skp.tinggiItem = 164;
		
		skp.spasiHorizontal = 0;
		skp.spasiVertikal = 0;
		
		// New card objects are made on every deal; the previous set is destroyed in case 300.
		skp.Item = new GameObject[jlhKartu];
	
		spKartu = new skKartu[jlhKartu];
	
		for(int i=0;i<jlhKartu;i++)
		{
			spKartu[i] = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Kartu",typeof(skKartu)),new Vector3(0,0,0),Quaternion.identity)
				     as skKartu;
					
			spKartu[i].name = "Kartu"+i;
			spKartu[i].transform.parent = transform;
			
			spKartu[i].titikTengah = skp.transform.position;
			
			spKartu[i].setInput();
			
			spKartu[i].regenerated = true;
			
			spKartu[i].resetSisaKartu();
			
			skp.Item[i] = spKartu[i].gameObject;
		}
		
		skp.refreshItem();
	}
	
	void setupSoal()
	{
		sSoal = string.Empty;
		jlhCocok = 2;
		
		int jenisSoal = Random.Range(0,5);
		// jenisSoal 0 to 3 passes a 14-long range starting at 14*jenisSoal, for example 28 and 41
		// for jenisSoal 2. jenisSoal 4 passes 56 and 82. The four power codes are then placed
		// first.
		int jlhSoal = (jenisSoal<4)?14:27;
		
		sSoal = mdl.CreateSequensialNumber(14*jenisSoal,(14*jenisSoal)+jlhSoal-1);
		sSoal = "109,110,111,112,"+sSoal;

		jlhSoal = mdl.GetItemCount(sSoal);
		// When iSoal reaches the item count it wraps to 1, so each pass through the list begins
		// with the power codes 109 to 112.
		iSoal = 1;
		
		string sUrut = mdl.CreateSequensialNumber(0,jlhKartu-1);
		sUrut = mdl.RandomItemInString(sUrut);
		int itemCount = mdl.GetItemCount(sUrut);
		
		// Each outer step gives the same image to jlhCocok (2) consecutive positions of the
		// shuffled order. Adding jlhCocok-1 plus the loop's own increment moves i by 2, so 20
		// cards form 10 pairs. The inner break stops at the last card.
		for(int i=0;i<itemCount;i++)
		{
			int frame;
			int.TryParse(mdl.GetItemPos(sSoal,iSoal),out frame);
			
			for(int j=0;j<jlhCocok;j++)
			{
				int pos;
				int.TryParse(mdl.GetItemPos(sUrut,i+j+1),out pos);
				
				spKartu[pos].spBelakang.gotoAndStop(0);
				
				spKartu[pos].Reset();
				
				spKartu[pos].jlhBuka = jlhCocok;
				spKartu[pos].jlhGenerate = 3*jlhCocok;
								
				spKartu[pos].spGambar.gotoAndStop(frame);

				spKartu[pos].titikSusun = spKartu[pos].transform.position;
				
				spKartu[pos].titikSusun.z = skp.transform.position.z;
				
				spKartu[pos].masukkanKartu();
				
				if((i+j+1) >= itemCount)
				{
					j = jlhCocok;
				}
			}
			
			i+=(jlhCocok-1);
			iSoal++;
			
			if(iSoal >= jlhSoal) iSoal = 1;
		}
		
		// The image list and the next index are handed only to card 0.
		spKartu[0].setBankSoal(sSoal);
		spKartu[0].setNoSoal(iSoal);
		
		userDapat[0] = -1;
		userDapat[1] = -1;
	}

	/// <summary>
	/// Chains itself: each tap schedules the next one. The chain ends when urut leaves 300 or when
	/// StopAllCoroutines runs. While Options is open it reschedules without tapping.
	/// </summary>
	public IEnumerator KomputerNgeTap(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(urut != 300)
		{
			yield break;
		}
		
		if(GameObject.Find("Options") != null)
		{
			StartCoroutine(KomputerNgeTap(Random.Range(0.1f,2.0f)));
			
			yield break;
		}
	
		int idx = Random.Range(0,jlhKartu);
		
		if(spKartu[idx] != null)
		{
			spKartu[idx].kompiNgeTap();
			
			StartCoroutine(KomputerNgeTap(Random.Range(0.1f,1.0f)));
		}
		else
		{
			StartCoroutine(KomputerNgeTap(0.1f));
		}
	}
	
	IEnumerator KomputerNgeTapTombol(UIButton tombol, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Presses only a fully opaque button; a faded one is skipped.
		if(tombol.color.a < 1)
		{
			yield break;
		}
		
		AudioSource swKlik = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Pencet",typeof(AudioSource)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;
		
		// Tombol Acak
		if(tombol.name.Substring(0,4) == "Acak")
		{
			string sAcak = string.Empty;
			string sFrame = string.Empty;
			
			for(int i=0;i<jlhKartu;i++)
			{
				if(spKartu[i].apakahTerbuka() == false && spKartu[i].spBelakang.color.a > 0)
				{
					sAcak = mdl.AddItem(sAcak,""+i);
					sFrame = mdl.AddItem(sFrame,""+spKartu[i].spGambar.GetCurrentFrame());
				
				}
			}
			
			sAcak = mdl.RandomItemInString(sAcak);
			sFrame = mdl.RandomItemInString(sFrame);
			
			int jlh = mdl.GetItemCount(sAcak);

			for(int i=0;i<jlh;i++)
			{
				int idx;
				int.TryParse(mdl.GetItemPos(sAcak,i+1),out idx);
				
				int fr;
				int.TryParse(mdl.GetItemPos(sFrame,i+1),out fr);

				spKartu[idx].spGambar.gotoAndStop(fr);
			
				spKartu[idx].animAcakKartu();
			}
			
			skSuaraInstan swAcak = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/acakKartu"+(Random.Range(1,3)),typeof(skSuaraInstan)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as skSuaraInstan;
		}
		// Tombol Potion
		else if(tombol.name.Substring(0,6) == "Potion")
		{
			// The computer always acts for (USERAKTIF+1)%2, whichever button triggered it.
			Monster[(GlobalDefines.Instance.USERAKTIF+1)%2].tambahNyawa(nilaiNyawa[(GlobalDefines.Instance.USERAKTIF+1)%2]);
			nilaiNyawa[(GlobalDefines.Instance.USERAKTIF+1)%2] = 0;
		}
		// Tombol Armor
		else
		{
			Monster[(GlobalDefines.Instance.USERAKTIF+1)%2].pasangShield();
		}
		
		mdl.FadeOut(tombol,0.5f);
	}
	
	void klikTombol(IUIObject obj)
	{
		print("klikTombol - > urut : "+urut);
		
		// Every button, including pause, is ignored outside the play state.
		if(urut != 300)
		{
			return;
		}
		
		AudioSource swKlik = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/Pencet",typeof(AudioSource)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as AudioSource;
		
		if(obj.name.Length >= 8)
		{
			// Pause names are "tblPause" plus a digit. lockGame stops a second pause or Options
			// dialog from opening.
			if(obj.name.Substring(0,8) == "tblPause" && GameObject.Find("PAUSE") == null && !GlobalDefines.lockGame)
			{
				GlobalDefines.lockGame = true;
				
				StopAllCoroutines();
				
				int idx;
				int.TryParse(obj.name.Substring(8,1),out idx);
				
				skPause p = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/PAUSE",typeof(skPause)),new Vector3(2000,0,0),Quaternion.identity) as skPause;
				
				return;
			}
			else if(obj.name.StartsWith("tblOptionsGMB") && !GlobalDefines.lockGame)
			{
				GlobalDefines.lockGame = true;
				
				StopAllCoroutines();
				
				int idx;
				int.TryParse(obj.name.Substring(13,1),out idx);
				
				GlobalDefines.Instance.USERAKHIR = idx;
				print("USER = "+idx);

				BGM.Stop();

				GameObject o = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Options",typeof(GameObject)),new Vector3(0,0,2),Quaternion.identity) as GameObject;
				
				transform.position = new Vector3(transform.position.x,1000,transform.position.z);
				
				return;
			}
		}
		
		if(urut != 300)
		{
			return;
		}
		
		UIButton tombol = obj.transform.GetComponent<UIButton>();
		
		// The same opacity rule applies as for computer presses.
		if(tombol.color.a < 1)
		{
			return;
		}
		
		int user = 0;
		
		// The player digit follows the prefix, as in Acak0 or Potion1. Any other name is treated
		// as armor, with its digit read at index 5.
		if(obj.name.Length >= 4)
		{
			if(obj.name.Substring(0,4) == "Acak")
			{
				int.TryParse(obj.name.Substring(4,1),out user);
				
				string sAcak = string.Empty;
				string sFrame = string.Empty;
				
				for(int i=0;i<jlhKartu;i++)
				{
					if(spKartu[i].apakahTerbuka() == false && spKartu[i].spBelakang.color.a > 0)
					{
						sAcak = mdl.AddItem(sAcak,""+i);
						sFrame = mdl.AddItem(sFrame,""+spKartu[i].spGambar.GetCurrentFrame());
					}
				}
				
				sAcak = mdl.RandomItemInString(sAcak);
				sFrame = mdl.RandomItemInString(sFrame);
				
				int jlh = mdl.GetItemCount(sAcak);

				for(int i=0;i<jlh;i++)
				{
					int idx;
					int.TryParse(mdl.GetItemPos(sAcak,i+1),out idx);
					
					int frm;
					int.TryParse(mdl.GetItemPos(sFrame,i+1),out frm);
					
					spKartu[idx].spGambar.gotoAndStop(frm);
					
					spKartu[idx].animAcakKartu();
				}
				
				skSuaraInstan swAcak = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/acakKartu"+(Random.Range(1,3)),typeof(skSuaraInstan)),new Vector3(0,0,-1+(1000*GlobalDefines.Instance.MUTESFX)),Quaternion.identity) as skSuaraInstan;
			}
			else if(obj.name.Substring(0,6) == "Potion")
			{
				int.TryParse(obj.name.Substring(6,1),out user);

				// Healing equals the stored potion amount; for example, two 110 codes give 20,
				// which is then zeroed.
				Monster[user].tambahNyawa(nilaiNyawa[user]);

				nilaiNyawa[user] = 0;
			}
			else
			{
				int.TryParse(obj.name.Substring(5,1),out user);
				Monster[user].pasangShield();
			}
			
			mdl.FadeOut(tombol,0.5f);
		}
	}
}
