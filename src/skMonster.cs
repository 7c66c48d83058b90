/*
 * Drives one monster in a two-player battle. A per-frame state machine in urut walks it to its
 * opponent musuh, plays an attack, deals damage through musuh.kenaSerang and walks back, while
 * hits it receives switch it into a hurt sequence. Callers create its sounds with setJenis, reset
 * it with setMonster, queue attacks with serang, and heal or shield it with tambahNyawa and
 * pasangShield. A second state in urutRedup pulses the sprite's colour while life is under half.
 * Update depends on the SFX object and sounds that setJenis creates, and on Start having found mdl
 * and saya.
 */
using UnityEngine;

public class skMonster : MonoBehaviour
{
	
	/*~*~ Variables ~*~*/
	protected int jenis;
	protected UIButtonMaxi saya;
	public  skMonster musuh;
	public  UIProgressBar barLife;
	public  UIButtonMaxi Shield;

	//suara
	protected GameObject SFX;
	protected AudioSource swrJalan;
	protected AudioSource swrSerang;
	protected AudioSource swrJatuh;
	protected AudioSource swrSeranganKhusus;
	protected AudioSource swrUhOh;
	protected AudioSource swrKritis;
	protected AudioSource swrNangis;
	protected AudioSource swrShield;
	protected AudioSource swrCombo;
	
	protected Module mdl;
	protected int urut;
	protected float kecepatan;
	protected Vector3 posAwal;
	/// <summary>
	/// nyerang counts queued attacks: serang adds one and each finished strike in state 200 removes
	/// one.
	/// </summary>
	protected int nyerang;
	/// <summary>
	/// diserang is set by kenaSerang and consumed by the state machine, which clears it on entering
	/// the hurt state 600.
	/// </summary>
	protected bool diserang;
	protected float sudut;
	//my own var
	public float nyawa;
	public bool mauDiserang;
	/// <summary>
	/// nyawaPenuh is the life bar's full value; it starts at 100 and only tambahNyawa raises it.
	/// </summary>
	protected float nyawaPenuh;
	protected bool seranganCombo;
	protected bool sekarat;
	/// <summary>
	/// urutRedup holds the pulse state: 0 off, 100 fading toward orange, 200 fading back to white.
	/// </summary>
	protected int urutRedup;
	private TextureAnim tes;
	
	// Use this for initialization
	void Start ()
	{
		mdl = GameObject.Find("Modul").GetComponent<Module> ();
		saya = (UIButtonMaxi)this.GetComponent ("UIButtonMaxi");
		urut = -10;
		kecepatan = 100.0f;
		posAwal = transform.position;
		nyerang = 0;
		diserang = false;
		mauDiserang = false;
		nyawa = 100;
		nyawaPenuh = 100;
		
		Shield.Hide(true);
		Shield.playAnimCode(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While time is stopped or an Options object exists, the sounds' parent is moved to z 1000
		// plus the mute offset and the state machine is skipped, so the monster freezes
		// mid-action. Clearing sekarat here makes the colour pulse reset to white on the first
		// frame after the pause.
		if(Time.timeScale <= 0 || GameObject.Find("Options") != null)
		{
			SFX.transform.position = new Vector3(0, 0, 1000 + 1000 * GlobalDefines.Instance.MUTESFX);

			if (swrShield.isPlaying) {
				swrShield.Play();
			}
			sekarat = false;
			return;
		}
		
		SFX.transform.position = new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX);		
		switch(urut)
		{
		// States -10 and -5 each last one frame, so the first two Update calls do nothing before
		// reaching the idle state 0.
		case -10:
			{
				urut = -5; //tunggu nama dipanggil dulu
				break;
			}
		case -5:
			{
				urut = 0; //tunggu nama dipanggil dulu
				break;
			}
		case 0:
			{
				// When idle, a pending hit takes priority over a queued attack.
				if(diserang)
				{
					diserang = false;
					urut = 600;
				}
				else if(nyerang > 0)
				{
					urut = 50;
				}
				break;
			}
		case 50:
			{
				saya.playAnimCode(1);
				// sudut is fixed when the walk starts. State 100 moves straight along it and does
				// not re-aim if the opponent moves.
				sudut = ambilSudut(this.transform.position, musuh.transform.position);
				arahkanSaya();
				swrJalan.Play();
				swrUhOh.Play();
				urut = 100;
				break;
			}
		case 100:
			{
				Vector3 posBaru = this.transform.position;
				// Steps kecepatan units per second along sudut; at 100 and 60 fps that is about
				// 1.67 units per frame.
				posBaru.x += kecepatan * Time.deltaTime * Mathf.Cos(sudut * Mathf.Deg2Rad);
				posBaru.y += kecepatan * Time.deltaTime * Mathf.Sin(sudut * Mathf.Deg2Rad);
				this.transform.position = posBaru;		
				
				// Arrival uses the xy distance only, within one sprite height of the opponent.
				if (jarakKeTujuan(musuh.transform.position) <= saya.height)
				{
					this.swrJalan.Stop();

					if (seranganCombo)
						saya.playAnimCode(3);
					else saya.playAnimCode(2);
					
					// The hit effect spawns half a height beyond the stop point along sudut, at z
					// 0, and is turned 180 degrees from this monster.
					posBaru.x += saya.height / 2 * Mathf.Cos(sudut * Mathf.Deg2Rad);
					posBaru.y += saya.height / 2 * Mathf.Sin(sudut * Mathf.Deg2Rad);
					posBaru.z = 0;
					string pilihan = "";

					if (seranganCombo)
					{
						pilihan = "Combo";
						swrSeranganKhusus.Play();
					}
					else 
					{
						swrSerang.Play();
						if (this.jenis == 3) 
						{
							pilihan = "Lick";
						}
						else
						{
							pilihan = "Hit";
						}

					}


					//efek
					UIButtonMaxi efek = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/" + pilihan, typeof(UIButtonMaxi)), posBaru, Quaternion.identity) as UIButtonMaxi;
					efek.playAnimCode(0);
					efek.SetAnimCompleteDelegateMaxi(efekKomplit, 0);
					
					Vector3 euler = transform.localEulerAngles;
					euler.z += 180;
					efek.transform.localEulerAngles = euler;
										
					// Damage lands on the frame the strike starts, not when the attack animation
					// ends.
					musuh.kenaSerang(seranganCombo);
					urut = 200;
				}
				break;
			}
		case 200:
			{
				// Waits for the attack animation to end, then uses up one queued attack. If
				// another is queued, state 100 walks toward the opponent again, skipping the
				// start-up in state 50.
				if (!(saya.IsAnimating()))
				{
					swrJalan.Play();
					nyerang--;
					seranganCombo = false;
					// Any shield on the opponent is hidden once a strike finishes.
					musuh.Shield.Hide(true);
					
					if (diserang)
					{
						diserang = false;
						urut = 600;
					}
					else if(nyerang > 0)
					{
						urut = 100;//kejar lagi
					}
					else urut = 300; //kembali
				}
				break;
			}
		case 300:
			{
				// Exact equality means only a monster that never left posAwal goes straight back
				// to idle. Otherwise it turns toward posAwal and state 400 walks it there.
				if (this.transform.position == posAwal)
				{
					this.swrJalan.Stop();
					saya.playAnimCode(0);
					urut = 0;
				}
				else
				{
					saya.playAnimCode(1);
					swrJalan.Play();
					sudut = ambilSudut(this.transform.position, posAwal);
					urut = 400;
				}
				break;
			}
		case 400:
			{
				// A hit while walking back first turns the monster to face the opponent, then
				// starts the hurt sequence.
				if(diserang)
				{
					this.swrJalan.Stop();
					this.sudut = ambilSudut(transform.position, musuh.transform.position);
					arahkanSaya();
					diserang = false;
					urut = 600;
				}
				else if(nyerang > 0)
				{
					urut = 50;//kejar lagi
				}
				else
				{
					Vector3 posBaru = transform.position;
					
					// Arrival snaps to posAwal once within one frame's step, e.g. 100 × 0.02 s = 2
					// units at 50 fps, and then turns the monster to face the opponent again.
					if (jarakKeTujuan(posAwal) <= kecepatan*Time.deltaTime || posBaru == posAwal)
					{
						this.swrJalan.Stop();
						saya.transform.position = posAwal;
						this.sudut = ambilSudut(transform.position, musuh.transform.position);
						arahkanSaya();
						saya.playAnimCode(0);
						urut = 0;
						break;
					}
					
					posBaru.x += kecepatan * Time.deltaTime * Mathf.Cos(sudut * Mathf.Deg2Rad);
					posBaru.y += kecepatan * Time.deltaTime * Mathf.Sin(sudut * Mathf.Deg2Rad);
					transform.position = posBaru;
				}
				break;
			}
		case 600:
			{
				swrJalan.Stop();
				swrJatuh.Play();
				swrNangis.Play();

				saya.playAnimCode(4);
				urut = 700;
				break;
			}
		case 700:
			{
				// A new hit during the hurt animation restarts the sequence from state 600.
				if (saya.IsAnimating())
				{
					if(diserang)
					{
						diserang = false;
						urut = 600;
					}
				}
				else
				{
					// With no life left, animation 5 plays and urut stays 700, so the monster does
					// not leave this state until setMonster resets urut.
					if (nyawa <= 0)
					{
						saya.playAnimCode(5);
						//kalah deh
					}
					else
					{
						if(nyerang > 0)
						{
							urut = 50;
						}
						else urut = 300;
					}
					this.swrJalan.Stop();
				}
				break;
			}
		}
		
		// The shield follows the monster at z 0 and is hidden as soon as its sound stops, so the
		// shield lasts only as long as swrShield plays.
		Vector3 posSelf = this.transform.position;
		posSelf.z = 0;
		Shield.transform.position = posSelf;
		
		if (!Shield.IsHidden() && !swrShield.isPlaying)
		{
			Shield.Hide(true);
		}
		if (Shield.IsHidden() && swrShield.isPlaying) {
			swrShield.Stop();
		}

		//efek sekarat
		if (nyawa < nyawaPenuh / 2 && !sekarat && urutRedup == 0) {
			sekarat = true;
			if (!swrKritis.isPlaying) {
				swrKritis.Play();
			}
			urutRedup = 100;
		}
			
		switch(urutRedup) {
		case 0:
			break;
		case 100:
			Color warna = saya.Color;
			// Blue falls fastest, at 2 per second: from 1 it reaches 0.1 in 0.45 s. The colour
			// then snaps to (0.8, 0.5, 0.1) and state 200 brightens it back.
			warna.r -= 0.1f * Time.deltaTime;
			warna.g -= 0.5f * Time.deltaTime;
			warna.b -= 2 * Time.deltaTime;
			if (warna.b <= 0.1f) {
				warna = new Color(0.8f, 0.5f, 0.1f, 1);
				urutRedup = 200;
			}
			if (!sekarat) {
				swrKritis.Stop();
				warna = new Color(1, 1, 1, 1);
				urutRedup = 0;
			}
				
			saya.Color = warna;
			break;
		case 200:
			Color warni = saya.Color;
			warni.r += 0.1f * Time.deltaTime;
			warni.g += 0.5f * Time.deltaTime;
			warni.b += 2 * Time.deltaTime;
			// Once blue is back to 1 the colour snaps to white and the fade starts again, so a
			// full pulse takes about 0.9 s.
			if (warni.b >= 1) {
				warni = new Color(1, 1, 1, 1);

				urutRedup = 100;
			}
			if (!sekarat) {
				swrKritis.Stop();
				warni = new Color(1, 1, 1, 1);
				urutRedup = 0;
			}
				
			saya.Color = warni;
			break;
		}
			
		// Recovering to half life or more, for example through tambahNyawa, ends the critical
		// state and its sound; the pulse then resets to white on the next frame.
		if (nyawa >= nyawaPenuh / 2 || !sekarat){
			swrKritis.Stop();
			sekarat = false;
			return;
		}
		
	}
	
	/// <summary>
	/// Must run before Update. It finds the SFX object and spawns one sound per action, each
	/// parented under SFX so Update can move them all together. Walk, attack and fall clips are
	/// chosen by jenis + 1, e.g. jenis 0 loads suffix 1.
	/// </summary>
	public void setJenis(int jenisMonster)
	{
		jenis = jenisMonster;

		SFX = GameObject.Find("SFX");
		swrJalan = new AudioSource();
		swrSerang = new AudioSource();
		swrJatuh = new AudioSource();
		swrSeranganKhusus = new AudioSource();
		swrJalan = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/Jalan" + (jenis+1).ToString(), typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrJalan.transform.parent = SFX.transform;
		
		swrSerang = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/Serang" + (jenis+1).ToString(), typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrSerang.transform.parent = SFX.transform;
		
		swrJatuh = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/sfxJatuh" + (jenis + 1).ToString(), typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrJatuh.transform.parent = SFX.transform;

		if (this.jenis == 3) { // lizard
			swrSeranganKhusus = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/sfxSpecialMove0", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		}else{
			swrSeranganKhusus = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/sfxSpecialMove1", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		}
		swrSeranganKhusus.transform.parent = SFX.transform;
		swrKritis = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/Kritis", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrKritis.transform.parent = SFX.transform;
		swrNangis = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/Nangis", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrNangis.transform.parent = SFX.transform;
		swrUhOh = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/sfxMauDiserang", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrUhOh.transform.parent = SFX.transform;
		swrShield = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/Perisai", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrShield.transform.parent = SFX.transform;
		swrCombo = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GMonsterBattle/Suara/sfxDapatCombo", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity) as AudioSource;
		swrCombo.transform.parent = SFX.transform;
		
	}
	
	private void efekKomplit(SpriteBase sp, int data)
	{
		// Runs when an effect spawned in state 100 finishes its animation, and removes it at once.
		DestroyImmediate(sp.gameObject);
	}
	
	/// <summary>
	/// Advances state 300 to the walk-back state 400 and state 500 to idle; other states are left
	/// unchanged.
	/// </summary>
	private void selesaiMutar(EZAnimation anim)
	{
		if(urut == 300)
		{
			urut = 400;
		}
		if(urut == 500)
		{
			saya.playAnimCode(0);
			urut = 0;
		}
	}
	
	/*~*~ Method ~*~*/
	public void setMonster()
	{
		// Resets position and battle flags; setting nyerang to 0 drops any queued attacks. Needs
		// Start (posAwal, mdl, saya) and setJenis (jenis, swrJalan) to have run first.
		transform.position = posAwal;
		urut = 0;
		nyerang = 0;
		diserang = false;
		seranganCombo = false;
		sekarat = false;
		Shield.Hide(true);
		
		//animasi
		mdl.setAnimasi("Diam",          saya, "01,02,03,03,02,01",                          true,  0.1f);
		mdl.setAnimasi("Jalan",         saya, "04,05,06,07",                                true,  0.1f);
		mdl.setAnimasi("Serang",        saya, "08,09,10,10,10,10,10,08",                    false, 0.1f);
		
		switch (jenis)
		{
		case 0: //penguin
		{
			saya.gotoAndStop(0);
			
			mdl.setAnimasi("Combo",        saya, "11,12,13,12,11,12,13,12,11,12,13,12,11",     false,  0.1f);
			mdl.setAnimasi("KenaSerang",   saya, "01,01,01,14,15,16,16,15,14,14,15,16,16,15,14,14,15,16,16,15,14",false,0.1f);
			mdl.setAnimasi("Nangis",       saya, "14,15,16,16,15,14,14,15,16,16,15,14,14,15,16,16,15,14",true,0.1f);
			break;
		}
		case 1: //pig
		{
			saya.gotoAndStop(0);
			
			mdl.setAnimasi("Combo",        saya, "11,12,13,14,15,16,11,12,13,14,15,16,11,12,13,14,15,16", false, 0.1f);
			mdl.setAnimasi("KenaSerang",   saya, "01,01,01,17,18,19,19,18,17,17,18,19,19,18,17,17,18,19,19,18,17", false, 0.1f);
			mdl.setAnimasi("Nangis",       saya, "17,18,19,19,18,17,17,18,19,19,18,17,17,18,19,19,18,17",         true,  0.1f);
			break;
		}
		case 2: //rhino
		{
			saya.gotoAndStop(0);
			
			mdl.setAnimasi("Combo",        saya, "11,12,13,14,15,11,12,13,14,15,11,12,13,14,15",                    false, 0.1f);
			mdl.setAnimasi("KenaSerang",   saya, "01,01,01,16,17,18,18,17,16,16,17,18,18,17,16,16,17,18,18,17,16",  false, 0.1f);
			mdl.setAnimasi("Nangis",       saya, "16,17,18,18,17,16,16,17,18,18,17,16,16,17,18,18,17,16",           true,  0.1f);
			break;
		}
		case 3: //chameleon
		{
			saya.gotoAndStop(0);
			
			mdl.setAnimasi("Combo",        saya, "11,12,13,14,15,16,17,18,19",                    false, 0.1f);
			mdl.setAnimasi("KenaSerang",   saya, "01,01,01,20,21,22,21,20,20,21,22,21,20,20,21,22,21,20", false, 0.1f);
			mdl.setAnimasi("Nangis",       saya, "20,21,22,21,20,20,21,22,21,20,20,21,22,21,20",           true,  0.1f);
			break;
		}
		}
		
		saya.playAnimCode(0);
		nyawa = 100;
		nyawaPenuh = 100;
		barLife.Value = nyawa / nyawaPenuh;
		transform.position = posAwal;
			
		sudut = ambilSudut(this.transform.position, musuh.transform.position);
		
		swrJalan.Stop();

		//hadap atas bawah check
		if (saya.transform.position.y > 0) {
			saya.transform.localEulerAngles = new Vector3(0, 0, 0);
		}else{
			saya.transform.localEulerAngles = new Vector3(0, 0, 180);
		}
		
		saya.Color = new Color(1, 1, 1, 1);
	}
	
	public void serang(bool combo)
	{
		//jadi penyerang
		if (combo)
			swrCombo.Play();
		// A later call overwrites seranganCombo. With several attacks queued, the flag applies to
		// whichever strike happens next, and state 200 clears it after that strike.
		seranganCombo = combo;
		
		musuh.mauDiserang = true;
		nyerang++;
	}
	
	public void kenaSerang(bool combo)
	{
		//diserang
		if (!Shield.IsHidden()) // lagi pasang shield
		{
			return; // tidak kena serang
		}

		mauDiserang = false;
		
		if (combo)
		{
			// For example, from 100 life, five combo hits or ten plain hits bring it to 0.
			nyawa -= 20;
		}
		else
		{
			nyawa -= 10;
		}
		
		if(nyawa <= 0)
		{
			int player;
			// The eighth character of the object's name is read as the player index into
			// userKalah; int.TryParse leaves 0 if that character is not a digit.
			int.TryParse(this.name.Substring(7,1), out player);
			GameObject.Find("GMonsterBattle").GetComponent<GMonsterBattle>().userKalah[player] = true;
			nyawa = 0;
		}
		
		barLife.Value = nyawa/nyawaPenuh;

		diserang = true;
	}
	
	public void tambahNyawa(int nilai)
	{
		nyawa += nilai;
		// Healing past full raises the maximum by the healed amount: 95 of 100 plus 10 gives 105
		// of 110, so the bar shows about 0.95 rather than going over 1.
		if(nyawa >= nyawaPenuh)
		{
			nyawaPenuh += nilai;
		}
		barLife.Value = nyawa/nyawaPenuh;
	}
	
	public void pasangShield()
	{
		Shield.Hide(false);
		swrShield.Play();
	}
	
	private string kodeAnimMonster(string kodeAnim)
	{
		// Rebuilds an animation code with every frame number shifted by a per-jenis offset, and
		// returns an empty string when the code has no items. Items are read 1-based, and a
		// non-numeric item parses as 0 before the offset is added.
		int jumItem = mdl.GetItemCount(kodeAnim);
		
		if(jumItem <= 0)
		{
			return "";
		}
		
		string add = "";
		int tambah = 0;
		
		switch (jenis)
		{
		case 0:
			tambah = 0;
			break;
		case 1:
			tambah = 16;
			break;
			
		case 2:
		tambah = 35;
			break;
			
		case 3:
			tambah = 53;
			break;
		}
		
		for(int i=0; i<jumItem; i++)
		{
			int pos;
			int.TryParse(mdl.GetItemPos(kodeAnim, i+1), out pos);
			pos += tambah;
			add = mdl.AddItem(add, pos.ToString());
		}
		
		return add;
	}
	
	private void arahkanSaya()
	{
		// The sprite's rotation runs 90 degrees ahead of the movement angle, so its current facing
		// is z minus 90, wrapped into 0–360. If that differs from sudut in whole degrees, it turns
		// to sudut + 90 over 0.2 s; e.g. sudut 270 targets z 360.
		Vector3 euler = transform.localEulerAngles;
		euler.z -= 90;
		if (euler.z < 0)
		{
			euler.z += 360;
		}
		
		Vector3 batasSudut = new Vector3(0, 0, sudut);
		if ((int) euler.z != (int) batasSudut.z)
		{
			batasSudut.z += 90;
			AnimateRotation.Do(saya.gameObject, EZAnimation.ANIM_MODE.To, batasSudut, EZAnimation.backOut, 0.2f, 0f, null, null);
		}
	}
	
	private float jarakKeTujuan(Vector3 tujuan)
	{
		float jarak = 0;
		// z is ignored, so the distance is measured in the xy plane only.
		Vector3 vektor = this.transform.position - tujuan;
		
		jarak = Mathf.Sqrt(vektor.x*vektor.x + vektor.y*vektor.y);
		
		return jarak;
	}
	
	private float ambilSudut(Vector3 posAwal, Vector3 posAkhir)
	{
		Vector3 Vektor = posAkhir-posAwal;
		// Returns an angle in whole degrees in [0, 360): a target straight below gives an atan2
		// result of −90, which becomes 270.
		float sudut = Mathf.Rad2Deg * Mathf.Atan2(Vektor.y, Vektor.x);
		if(sudut <0)
			sudut += 360;
		sudut = (int) sudut % 360;
		return sudut;
	}
	
	public bool apaLagiDiam()
	{
		// Reports idle only in state 0; the start-up states -10 and -5 count as busy.
		if(urut == 0)
		{
			return true;
		}
		return false;
	}

	public void stopKegiatanMonster(){
		// Stops only the walk and critical sounds; the other clips keep playing until they end.
		this.swrJalan.Stop();
		this.swrKritis.Stop();
	}
}
