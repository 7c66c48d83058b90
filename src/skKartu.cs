/*
 * Runs one card of a two-player flip-and-match board as an integer step code advanced in Update:
 * idle at 200, opening at 260 then 265, open at 270 or 300, closing at 350, 360 and 370 back to
 * 200, and waiting for a refill at 400, with urutFade 100 fading the card out. Static fields are
 * shared by every card: each player's list of open cards, the scores, the list of cards still on
 * the board, removed cards waiting for a refill, the question bank position and an input lock. A
 * press from KlikKartu or kompiNgeTap picks a player and opens the card, and selesaiBuka then
 * compares that player's open cards and removes, closes or keeps them. Reset has to run before any
 * press, because it allocates the shared arrays and reads the card number from the object name.
 */
using UnityEngine;

public class skKartu : MonoBehaviour {
	public UIButtonMaxi spGambar;
	public UIButtonMaxi spDepan;
	public UIButtonMaxi spBelakang;
	
	/// <summary>
	/// Card lists such as pilihanUser, SisaKartu and kartuMusnah are strings handled only through
	/// this helper's item functions, which the loops here index from 1.
	/// </summary>
	private Module mdl;
	protected int urut = 0;
	/// <summary>
	/// Number of cards a player opens before they are compared; Start forces it to 2, and musnah
	/// treats 1 or less as the letter game.
	/// </summary>
	public int jlhBuka = 2;
	/// <summary>
	/// Minimum number of removed cards in kartuMusnah before step 400 deals them back.
	/// </summary>
	public int jlhGenerate = 9;
	/// <summary>
	/// Per player (index 0 and 1), the card numbers that player currently has open, shared by all
	/// cards.
	/// </summary>
	public static string[] pilihanUser;
	public static int[] skorUser;
	public static string soalHuruf;
	public static string[] soalUser;
	/// <summary>
	/// Per player, the index in soalHuruf of the next letter to find; soalUser holds that letter.
	/// </summary>
	public static int[] posHuruf;
	/// <summary>
	/// Cards still on the board: masukkanKartu adds the number, musnah cuts it, and periksaSisa
	/// reads it for the endgame.
	/// </summary>
	public static string SisaKartu;
	public int user = 0;
	public bool regenerated = false;
	/// <summary>
	/// Removed cards queued by hapusKartu while regenerated is set, consumed by step 400.
	/// </summary>
	public static string kartuMusnah;
	public Vector3 titikTengah;
	public Vector3 titikSusun;
	/// <summary>
	/// True until the first deal, so that masukkanKartu parks the card at titikTengah and waits at
	/// step 70 for the ready screen.
	/// </summary>
	protected bool baruInit = false;
	protected int noKartu;
	public static string sBankSoal;
	/// <summary>
	/// 1-based position in sBankSoal for the next refill; it wraps back to 1.
	/// </summary>
	public static int noSoal;
	/// <summary>
	/// Set while periksaSisa settles the last cards; every card ignores presses while it is set.
	/// </summary>
	public static bool lagiPeriksaSisa = false;
	protected int urutFade = 0;
	
	// Use this for initialization
	void Start () {
		mdl = GameObject.Find("Modul").GetComponent<Module>();
		spBelakang = transform.FindChild("Belakang").GetComponent<UIButtonMaxi>();
		spDepan = transform.FindChild("Depan").GetComponent<UIButtonMaxi>();
		spGambar = transform.FindChild("Gambar").GetComponent<UIButtonMaxi>();
		user = 0;
		jlhBuka = 2;
		urut = 0;
		baruInit = true;
		urutFade = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The fade takes 2 per second off every channel, so white reaches zero in about half a
		// second (about 0.033 per frame at 60 fps), and then hapusKartu runs once.
		switch(urutFade)
		{
			case 0://Belum dimulai
				break;
			case 100:
				Color warnaGambar = spGambar.Color;
				warnaGambar -= new Color(2, 2, 2, 2) * Time.deltaTime;
				if (warnaGambar.r <= 0)
				{
					warnaGambar = new Color(0, 0, 0, 0);
					hapusKartu();
					// Resetting the fade step stops hapusKartu from being called again on the
					// following frames.
					urutFade = 0;
				}
				spGambar.Color = warnaGambar;
				spDepan.Color = warnaGambar;
				spBelakang.Color = warnaGambar;
				break;
		}
		
		switch(urut)
		{
			case 0://Belum dimulai
				// Step 50 has no case, so the card waits there until masukkanKartu sets 70 or 200.
				urut = 50;
				break;
			case 70:
				// Snaps the card into its slot only after the ready screen reports udahNutup.
				if (GameObject.Find("sfReadyGo") != null && GameObject.Find("sfReadyGo").GetComponent<skReadyGo>().udahNutup == true)
				{
					transform.position = titikSusun;
					baruInit = false;
					urut = 200;
				}
				break;
			case 100://Setting awal
				urut = 150;
				break;
			case 200://idle
				break;
			case 250://Mulai bengkas
				break;
			case 260://Mulai proses bengkas
					// Shrinks the back to zero width at 30 per second, so about 1/30 s from full
					// width. At zero the back is hidden and the front and picture are shown at
					// zero width, and step 265 grows them.
					Vector3 skalax = spBelakang.transform.localScale;
					skalax.x -= 30 * Time.deltaTime;
					if (skalax.x <= 0)
					{
						urut = 265;
						spBelakang.Color = new Color(0, 0, 0, 0);
						skalax = new Vector3(1, 1, 1);
						spDepan.transform.localScale = new Vector3(0, 1, 1);
						spGambar.transform.localScale = new Vector3(0, 1, 1);
						spBelakang.Color = new Color(0, 0, 0, 0);
						spDepan.Color = new Color(1, 1, 1, 1);
						spGambar.Color = new Color(1, 1, 1, 1);
					}
					spBelakang.transform.localScale = skalax;
				break;
			case 265://Mulai proses bengkas
					Vector3 skala = spDepan.transform.localScale;
					skala.x += 30 * Time.deltaTime;
					// Once the front reaches full width, selesaiBuka evaluates the open, and it
					// may move this card on to 300 or to 350.
					if (skala.x >= 1)
					{
						skala = new Vector3(1, 1, 1);
						urut = 270;
						selesaiBuka();
					}
					spDepan.transform.localScale = skala;
					spGambar.transform.localScale = skala;
				break;
			case 270://Bengkas selesai
				break;
			case 300://Terbengkas
				break;
			case 350://Mulai ditutup
				urut = 360;
				break;
			case 360://Proses ditutup
					// Closing shrinks all three sprites to zero width and leaves only the back
					// visible; step 370 then widens the back and returns the card to idle.
					Vector3 skala2 = spBelakang.transform.localScale;
					skala2.x -= 30 * Time.deltaTime;
					if (skala2.x <= 0)
					{
						skala2.x = 0;
						spDepan.Color = new Color(0, 0, 0, 0);
						spGambar.Color = new Color(0, 0, 0, 0);
						spBelakang.Color = new Color(1, 1, 1, 1);
						urut = 370;
					}
					spBelakang.transform.localScale = skala2;
					spDepan.transform.localScale = skala2;
					spGambar.transform.localScale = skala2;
				break;
			case 370://Proses ditutup2
					Vector3 skala3 = spBelakang.transform.localScale;
					skala3.x += 30 * Time.deltaTime;
					if (skala3.x >= 1)
					{
						skala3.x = 1;
						urut = 200;
					}
					spBelakang.transform.localScale = skala3;
				break;
			case 400://Regenerate kartu
				// Refill: for each group of jlhBuka removed cards, the current bank item is added
				// jlhBuka times and noSoal advances. For example, 10 removed cards with jlhBuka 2
				// give 5 bank items, each twice, shuffled into 10 entries.
				int jlhKartuMusnah = mdl.GetItemCount(kartuMusnah);
				if (jlhKartuMusnah >= jlhGenerate)
				{
					urut = 500;
					string acakSoal = string.Empty;
					for (int i = 0; i < jlhKartuMusnah / jlhBuka; i++)
					{
						for (int j = 0; j < jlhBuka; j++)
						{
							acakSoal = mdl.AddItem(acakSoal, mdl.GetItemPos(sBankSoal, noSoal));
						}
						noSoal++;
						// The wrap makes the bank cyclic: passing its item count goes back to item
						// 1.
						if (noSoal > mdl.GetItemCount(sBankSoal))
						{
							noSoal = 1;
						}
					}
					acakSoal = mdl.RandomItemInString(acakSoal);
					for (int i = 0; i < jlhKartuMusnah; i++)
					{
						// Removed card i is found by name under the same parent, takes picture
						// frame i of the shuffled list, and is dealt again face down.
						string noKartuMusnah = mdl.GetItemPos(kartuMusnah, i + 1);
						int noSoalUser;
						int.TryParse(mdl.GetItemPos(acakSoal, i + 1), out noSoalUser);
						transform.parent.transform.FindChild("Kartu" + noKartuMusnah).GetComponent<skKartu>().spGambar.gotoAndStop(noSoalUser);
						transform.parent.transform.FindChild("Kartu" + noKartuMusnah).GetComponent<skKartu>().masukkanKartu();
					}
					// Emptying the list lets the next batch start from zero, and masukkanKartu has
					// already moved the refilled cards out of step 400.
					kartuMusnah = string.Empty;
				}
				break;
			default:
				break;
		}
		
	}
	public void setInput()
	{
		// Only the back sprite receives presses.
		spBelakang.SetInputDelegate(KlikKartu);
	}
	public void setSoalHuruf(string soal)
	{
		// Both players start at letter 0 of the word with its first letter as their target. Reset
		// must run first, because this writes into its arrays.
		soalHuruf = soal;
		for (int i = 0; i < 2; i ++)
		{
			posHuruf[i] = 0;
			soalUser[i] = soal.Substring(0, 1);
		}
	}
	void KlikKartu(ref POINTER_INFO ptr)
	{
		// Presses are ignored when they are not a press event, when the card is fully hidden, or
		// while periksaSisa runs. The player is 1 when the ray origin is at or above the card's
		// centre, and 0 otherwise.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
			return;
		if (spGambar.Color.a <= 0 && spBelakang.Color.a <= 0)
			return;
		if (lagiPeriksaSisa == true)
			return;
		if (urut == 300)
		{
			urut = 350;
			user = 0;
			if (ptr.ray.origin.y >= transform.position.y)
				user = 1;
			// An open card closes only when the pressing player owns it, which the front frame
			// records; the card is then cut from that player's list. Otherwise it stays at 300.
			if (spDepan.GetCurrentFrame() == user)
			{
				pilihanUser[user] = mdl.CutText(pilihanUser[user], noKartu.ToString());
				tutupKartu();
			}
			else
			{
				urut = 300;
			}
			
			return;
		}
		else if (urut != 200 && urut != 300)
		{
			return;
		}
		else
		{
			user = 0;
			if (ptr.ray.origin.y >= transform.position.y)
				user = 1;
			AudioSource audio = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/" + "Pencet", typeof(AudioSource)), new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTESFX)), Quaternion.identity) as AudioSource;
			// From idle, the press plays the sound and opens the card for the pressing player.
			if (urut == 200)
			{
				urut = 250;
				bukaKartu();
			}
		}
	}
	public void kompiNgeTap()
	{
		// Computer press: on an open card the owner comes from the front frame; on an idle card
		// the player is the one other than USERAKTIF, e.g. USERAKTIF 0 gives (1+0)%2 = 1.
		if (spBelakang.Color.a <= 0)
			return;
		if (lagiPeriksaSisa == true)
			return;
		if (urut == 300)
		{
			urut = 350;
			user = spDepan.GetCurrentFrame();
			pilihanUser[user] = mdl.CutText(pilihanUser[user], noKartu.ToString());
			tutupKartu();
			return;
		}
		else if (urut != 200 && urut != 300)
		{
			return;
		}
		else
		{
			user = (1 + GlobalDefines.Instance.USERAKTIF) % 2;
			AudioSource audio = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/" + "Pencet", typeof(AudioSource)), new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTESFX)), Quaternion.identity) as AudioSource;
			if (urut == 200)
			{
				urut = 250;
				bukaKartu();
			}
		}
	}
	public void Reset()
	{
		// The arrays are static, so calling this on any card resets the shared state for all
		// cards. "Kartu12" gives Substring(5) = "12", so noKartu is 12; a non-numeric suffix
		// leaves 0.
		pilihanUser = new string[2];
		soalUser = new string[2];
		posHuruf = new int[2];
		pilihanUser[0] = string.Empty;
		pilihanUser[1] = string.Empty;
		posHuruf[0] = 0;
		posHuruf[1] = 0;
        kartuMusnah = string.Empty;
        lagiPeriksaSisa = false;
		int.TryParse(this.name.Substring(5, this.name.Length - 5), out noKartu);
		urut = 0;
	}
	public void resetSkor()
	{
		// Kept apart from Reset, so Reset leaves the scores untouched.
		skorUser = new int[2];
		skorUser[0] = 0;
		skorUser[1] = 0;
	}
	public void resetSisaKartu()
	{
		SisaKartu = string.Empty;
	}
	public void setBankSoal(string sSoal)
	{
		sBankSoal = sSoal;
	}
	public void setNoSoal(int no)
	{
		noSoal = no;
	}
	public void masukkanKartu()
	{
		// Deals the card face down. Later deals start 1000 units out along the angle (in degrees
		// from ambilSudut) from titikTengah through the last position, and slide into titikSusun
		// over 0.5 s after a 0.1 s delay.
		Vector3 posTerakhir = transform.position;
		float sudut = 0;
		spBelakang.Color = new Color(1, 1, 1, 1);
		spBelakang.transform.localScale = new Vector3(1, 1, 1);
		spDepan.Color = new Color(0, 0, 0, 0);
		spGambar.Color = new Color(0, 0, 0, 0);
		if (baruInit)
		{
			transform.position = titikTengah;
			urut = 70;
		}
		else
		{
			sudut = mdl.ambilSudut(titikTengah, posTerakhir) * Mathf.Deg2Rad;
			Vector3 posAwal = posTerakhir;
			posAwal.x += 1000 * Mathf.Cos(sudut);
			posAwal.y += 1000 * Mathf.Sin(sudut);
			transform.position = posAwal;
			AnimatePosition.Do(this.gameObject, EZAnimation.ANIM_MODE.To, posAwal, titikSusun, 
				EZAnimation.sinusOut, 0.5f, 0.1f, null, null);
		}
		// Adds the card to the board list and ends at idle 200 unless it is waiting at 70.
		SisaKartu = mdl.AddItem(SisaKartu, noKartu.ToString());
		if (urut != 70)
			urut = 200;
	}
	public void animKartuMenyebar()
	{
		transform.position = titikTengah;
		// The first deal spreads elastically over 1 s with no delay; later deals take 0.3 s after
		// 0.1 s.
		AnimatePosition.Do(this.gameObject, EZAnimation.ANIM_MODE.To, titikTengah, titikSusun, 
			EZAnimation.elasticOut, (baruInit==true)?1:0.3f, (baruInit==true)?0:0.1f, null, null);
	}
	public void animAcakKartu()
	{
		Vector3 posAwal = transform.position;
		// The card gathers at the centre, and the completion callback spreads it out again.
		AnimatePosition.Do(this.gameObject, EZAnimation.ANIM_MODE.To, posAwal, titikTengah, 
			EZAnimation.elasticOut, 0.5f, 0, null, selesaiKeTengah);
	}
	void selesaiKeTengah(EZAnimation anim)
	{
		animKartuMenyebar();
	}
	public void bukaKartu()
	{
		Vector3 euler = spGambar.transform.localEulerAngles;
		// The front frame records the owning player, and the picture is turned 180 degrees for
		// player 1; step 260 then starts the flip.
		euler.z = user * 180;
		spDepan.gotoAndStop(user);
		spGambar.transform.localEulerAngles = euler;
		urut = 260;
	}
	void selesaiBuka()
	{
		// Adds this card to the player's open list; the comparison runs only once the list holds
		// at least jlhBuka cards.
		pilihanUser[user] = mdl.AddItem(pilihanUser[user], noKartu.ToString());
		int jlhPilihan = mdl.GetItemCount(pilihanUser[user]);
		if (jlhPilihan >= jlhBuka)//Sudah buka 2 kartu
		{
			GameObject objKartu = GameObject.Find("Kartu" + mdl.GetItemPos(pilihanUser[user], 1)).gameObject;
			if (objKartu == null) {
				pilihanUser[user] = mdl.CutText(pilihanUser[user], 1);
				return;
			}
			else
			{
				bool sama = true;
				int gambarPertama = objKartu.GetComponent<skKartu>().spGambar.GetCurrentFrame();
				if (GlobalDefines.Instance.CURRENTGAME == "GAlphabetic")
				{
					// In the letter game, the picture frame minus 18 is turned into a
					// one-character string and compared with the player's target letter.
					gambarPertama = spGambar.GetCurrentFrame() - 18;
					string huruf = char.ConvertFromUtf32(gambarPertama);
					if (soalUser[user] == huruf)
					{
						sama = true;
						// A correct letter cuts this card from the list, stores the old position
						// in userDapat, and advances posHuruf. For the word "CAT", the first hit
						// gives posHuruf 1 and target "A"; after the last letter the target is
						// empty. The score rises by 1.
						pilihanUser[user] = mdl.CutText(pilihanUser[user], noKartu.ToString());
						GameObject.Find("GAlphabetic").GetComponent<GAlphabetic>().userDapat[user] = posHuruf[user];
						int jlhSoal = soalHuruf.Length;
						posHuruf[user]++;
						string warnaHuruf = UnityEngine.Color.red.ToString() + soalHuruf.Substring(0, posHuruf[user]);
						soalUser[user] = string.Empty;
						if (posHuruf[user] < jlhSoal)
						{
							warnaHuruf += UnityEngine.Color.white.ToString() + soalHuruf.Substring(posHuruf[user], jlhSoal - posHuruf[user]);
							soalUser[user] = soalHuruf.Substring(posHuruf[user], 1);
						}
						GameObject.Find("GAlphabetic").GetComponent<GAlphabetic>().txtHuruf[user].Text = soalUser[user];
						skorUser[user]++;
					}
					else
					{
						sama = false;
					}
				}
				else
				{
					// Every other listed card's picture frame must equal the first card's; cards
					// that are not found are skipped.
					for (int i = 1; i < jlhBuka; i++)
					{
						objKartu = GameObject.Find("Kartu" + mdl.GetItemPos(pilihanUser[user], i + 1)).gameObject;
						if (objKartu != null)
						{
							int gambarBerikutnya = objKartu.GetComponent<skKartu>().spGambar.GetCurrentFrame();
							if (gambarBerikutnya != gambarPertama)
							{
								sama = false;
							}
						}
					}
				}
				if (sama)
				{
					AudioSource audio = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/" + "KartuSama", typeof(AudioSource)), new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTESFX)), Quaternion.identity) as AudioSource;
					
					if (GlobalDefines.Instance.CURRENTGAME == "GAlphabetic")
					{
						// If more than jlhBuka cards are open, the oldest is closed and dropped;
						// then this card is removed.
						if (jlhPilihan > jlhBuka)
						{
							objKartu = GameObject.Find("Kartu" + mdl.GetItemPos(pilihanUser[user], 1)).gameObject;
							objKartu.GetComponent<skKartu>().tutupKartu();
							pilihanUser[user] = mdl.CutText(pilihanUser[user], 1);
						}
						musnah();
					}
					else
					{
						// Takes the first jlhBuka entries in order and removes each card, this one
						// included.
						for (int i = 0; i < jlhBuka; i++)
						{
							objKartu = GameObject.Find("Kartu" + mdl.GetItemPos(pilihanUser[user], 1)).gameObject;
							pilihanUser[user] = mdl.CutText(pilihanUser[user], 1);
							if (objKartu != null)
								objKartu.GetComponent<skKartu>().musnah();
						}
					}
					// Only these two games keep a numeric score and label; GBlackCard and
					// GMonsterBattle receive the matched picture frame instead.
					if (GlobalDefines.Instance.CURRENTGAME == "GClassic" || GlobalDefines.Instance.CURRENTGAME == "GMatch3")
					{
						skorUser[user]++;
						GameObject.Find("txtPlayer" + (user + 1)).GetComponent<SpriteText>().Text = skorUser[user].ToString();
					}
				    string gameName = GlobalDefines.Instance.CURRENTGAME;
					if (gameName == "GBlackCard")
					{
						GameObject.Find(gameName).GetComponent<GBlackCard>().userDapat[user] = gambarPertama;
					}
					if (gameName == "GMonsterBattle")
					{
						GameObject.Find(gameName).GetComponent<GMonsterBattle>().userDapat[user] = gambarPertama;
					}
				}
				else
				{
					// A mismatch closes nothing until a further card is opened. With jlhBuka 2: A
					// and B differ and both stay open; opening C closes A and B and leaves "C" in
					// the list.
					if (jlhPilihan > jlhBuka)
					{
						for (int i = 0; i < jlhBuka; i++)
						{
							objKartu = GameObject.Find("Kartu" + mdl.GetItemPos(pilihanUser[user], 1)).gameObject;
							objKartu.GetComponent<skKartu>().tutupKartu();
							pilihanUser[user] = mdl.CutText(pilihanUser[user], 1);
						}
					}
				}
			}
		}
		// A card that closed or removed itself (350) stops here so its closing is kept; otherwise,
		// while fewer than jlhBuka cards are open, the endgame check runs and the card settles at
		// 300.
		if (urut == 350) return;
		urut = 270;
		if (jlhPilihan < jlhBuka)
			periksaSisa();
		urut = 300;
	}
    public void tutupKartu()
    {
        // Update animates the close from this step.
        urut = 350;
    }
    public void musnah()
    {
        // Unless regenerated is set, the card leaves the board list, the endgame is checked, and
        // in the letter game a player whose posHuruf reached the word length is flagged as winner.
        urut = 350;
        if (regenerated == false)
        {
            SisaKartu = mdl.CutText(SisaKartu, noKartu.ToString());
            periksaSisa();
            if (jlhBuka <= 1)//Permainan Alphabetic/ Word
            {
                //Periksa disini kalau memang sudah maksimal hurufnya, dianggap selesai
                for (int i = 0; i < 2; i++)
                {
                    if (posHuruf[i] >= soalHuruf.Length)
                    {
                        GameObject.Find("GAlphabetic").GetComponent<GAlphabetic>().userMenang[i] = true;
                    }
                }
            }
        }
        urutFade = 100;
    }
    void hapusKartu()
    {
		// Regenerated cards are kept, queued for refill and left waiting at step 400.
		if (regenerated)
		{
			kartuMusnah = mdl.AddItem(kartuMusnah, noKartu.ToString());
			urut = 400;
		}
		else
		{
			Destroy(this.gameObject);
		}
    }
    void periksaSisa()
    {
        int jlhSisa = mdl.GetItemCount(SisaKartu);
        if (jlhSisa <= jlhBuka && SisaKartu.Length > 0)
        {
            lagiPeriksaSisa = true;
            bool adaPemenang = false;
            int noPemenang = -1;
            for (int i = 0; i < jlhSisa; i++)
            {
                string namaKartu = "Kartu" + mdl.GetItemPos(SisaKartu, i + 1);
                bool terbuka = GameObject.Find(namaKartu).GetComponent<skKartu>().apakahTerbuka();
                if (terbuka == true)
                {
                    user = GameObject.Find(namaKartu).GetComponent<skKartu>().spDepan.GetCurrentFrame();
                    noPemenang = i;
                    adaPemenang = true;
                }
            }
            if (adaPemenang)//Ada pemenangnya dan sisanya musnah
            {
                for (int i = 0; i < jlhSisa; i++)
                {
                    string namaKartu = "Kartu" + mdl.GetItemPos(SisaKartu, i + 1);
                    if (i != noPemenang)
                    {
                        GameObject.Find(namaKartu).GetComponent<skKartu>().user = user;
                        GameObject.Find(namaKartu).GetComponent<skKartu>().bukaKartu();
                    }
                }
                SisaKartu = string.Empty;
            }
            else
            {
                lagiPeriksaSisa = false;
            }
        }
    }
    public bool apakahTerbuka()
    {
        // Step 270 (just opened) and step 300 both count as open.
        if (urut == 300 || urut == 270)
        {
            return true;
        }
        return false;
    }
    public void selesai()
    {
        // Clears the shared state and the board list, then destroys the three sprites and the card
        // itself.
        baruInit = true;
        Reset();
        resetSisaKartu();
        Destroy(spBelakang.gameObject);
        Destroy(spDepan.gameObject);
        Destroy(spGambar.gameObject);
        Destroy(this.gameObject);
    }
    void akhirSelesai(EZAnimation anim)
    {
        // Callback for an animation: regenerated cards spin 180 degrees about y in 0.1 s, and any
        // other card is destroyed.
        if (regenerated)
        {
            AnimateRotation.Do(this.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, 0, 0), new Vector3(0, 180, 0), 
                               EZAnimation.linear, 0.1f, 0, null, null);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
