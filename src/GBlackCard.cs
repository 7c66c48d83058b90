/*
 * Runs one card-matching match as a per-frame state machine keyed on urut. Start sets up music,
 * the pause and options buttons and the cheer sprites. Update then waits for loading, shows a
 * how-to-play dialog, lays out the board (setupObjek), deals the cards (setupSoal), plays ready-go
 * and opens play at state 300. In state 300 a userDapat value of 113 adds an ace marker; its
 * animation callback munculAce may call delaySelesai, which moves the game to the round result
 * (400 onward). Rounds are tallied in the txtPlayer texts until JUMLAHBABAK is reached, and in one
 * mode a coroutine taps cards for the computer.
 */
using UnityEngine;
using System.Collections;

public class GBlackCard : MonoBehaviour {
	protected Module mdl;
    public skPanel skp;
    public UIButton[] tblPause;
    public UIButton[] tblOptions;
    public SpriteText[] txtPlayer;
    public UIButtonMaxi[] sfCheer;
	
    protected AudioSource BGM;
    protected skKartu[] spKartu;
    /// <summary>
    /// Per-player value polled in state 300: -1 means nothing pending, 113 counts as an ace, and
    /// any value is reset to -1 after the check.
    /// </summary>
    public int[] userDapat;
    /// <summary>
    /// jlhKartu is set by setupObjek, urut is the Update state, and jlhCocok is how many cards
    /// share one picture (2).
    /// </summary>
    protected int jlhKartu, urut, jlhCocok;
    protected string sSoal;
    protected int iSoal;
    protected string sAmbilSoal;
    /// <summary>
    /// levelGame selects the board size in setupObjek (only 0 to 3 are handled); jlhAce is the
    /// total number of aces taken this round by both players.
    /// </summary>
    protected int levelGame = 1, jlhAce;
    protected int[] jlhDapatAce;
    /// <summary>
    /// Six marker slots, three per player: player i uses indices 3*i to 3*i+2.
    /// </summary>
    protected UIButtonMaxi[] spAce;
    protected skDialogWin spEnding;
    protected skDialogBabak sfBabak;
    /// <summary>
    /// Counts decided rounds only, because a drawn round does not increase it in state 410.
    /// </summary>
    protected int iBabak;
    // Use this for initialization
    void Start () {
        this.name = "GBlackCard";
        // Removes any leftover general music object so only BGMGame plays.
        if (GameObject.Find("BGMUmum") != null)
        {
            Destroy(GameObject.Find("BGMUmum").gameObject);
        }
        mdl = GameObject.Find("Modul").GetComponent<Module>();
        // The mute flag moves the source along z by 1000: flag 0 gives z -1 and flag 1 gives z
        // 999.
        BGM = (AudioSource)Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMGame", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTEMUSIK), Quaternion.identity);
		BGM.name = "BGMGame";
        
        GameObject.Find("KameraUtama").transform.localEulerAngles=new Vector3(0,0,0);
		GameObject.Find("KameraDialog").transform.localEulerAngles=new Vector3(0,0,0);
		
        BGM.transform.parent = GameObject.Find("BGM").transform;
        levelGame = GlobalDefines.Instance.JENISJUMLAHKARTU;
        userDapat = new int[2];
        jlhDapatAce = new int[2];
        // Both button arrays feed the same klikTombol handler, which tells pause from options by
        // the object name.
        for(int i=0;i<2;i++){
            jlhDapatAce[i]=0;
            userDapat[i]=-1;            
			tblPause[i].AddValueChangedDelegate( new EZValueChangedDelegate(klikTombol));
			tblOptions[i].AddValueChangedDelegate( new EZValueChangedDelegate(klikTombol));

        }
        spAce = new UIButtonMaxi[6];
        for (int i = 0; i < 6; i++)
        {
            spAce[i] = null;
        } 

        sfCheer[0].gotoAndStop(0);
        sfCheer[1].gotoAndStop(2);
        // In computer mode (JENISPLAYER 0) the active user's sprite shows frame 2*USERAKTIF and
        // the other shows 6-2*USERAKTIF; for example, USERAKTIF 1 gives frames 2 and 4.
        if (GlobalDefines.Instance.JENISPLAYER == 0)
        {
            sfCheer[GlobalDefines.Instance.USERAKTIF].gotoAndStop(2 * GlobalDefines.Instance.USERAKTIF);
            sfCheer[(GlobalDefines.Instance.USERAKTIF+1)%2].gotoAndStop(6 - 2 * GlobalDefines.Instance.USERAKTIF);
        }
        else
        {
            sfCheer[0].gotoAndStop(0);
            sfCheer[1].gotoAndStop(2);
        }
        // Both stay hidden until state 0 sees loading finish.
        sfCheer[0].Hide(true);
        sfCheer[1].Hide(true);

        urut = 0;
        iBabak = 0;
        // Requests an interstitial ad right away and then every 10 seconds.
        InvokeRepeating("UpdateRequestInterstitialAds", 0.0f, 10.0f);
	}

    private void UpdateRequestInterstitialAds() {
        MaxiAds.RequestInterstitialAds();
    }
	
	// Update is called once per frame
	void Update () {
		// While a PAUSE object exists no state advances, including play in state 300.
		if (GameObject.Find("PAUSE") != null)
        {
            return;
        }
        switch(urut){
            case 0:
                if (GameObject.Find("sfLoading") != null)
                {
                    return;
                }

                transform.localScale = new Vector3(1, 1, 1);

                BGM.Play();
				for(int i=0;i<2;i++)
				{
				    sfCheer[i].Hide(false);
				}	
                HowToPlay howtoplay = (HowToPlay)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/HowToPlay", typeof(HowToPlay)), new Vector3(2000, 0, 0), Quaternion.identity));
                // State 50 only waits for the HowToPlay dialog to close.
                urut=50;
                break;
            case 50:
                
				if(GameObject.Find("HowToPlay")==null)
				{
				    urut=100;
				}
                break;
			case 100:
				// State 100 is also where delayUrut restarts each new round, so the board is
				// rebuilt every round.
				setupObjek();
                urut=200;
			break;
			case 200:
				setupSoal();
                urut=210;
			break;
            case 210:
                skReadyGo spReadyGo = (skReadyGo)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfReadyGo", typeof(skReadyGo)), new Vector3(0, 0, 0), Quaternion.identity));
                urut = 250;
                break;
            case 250:
				if(GameObject.Find("sfReadyGo")!=null)
				{
				    return;
				}
               
                // Input is unblocked only after ready-go is gone, and both UI camera slots are
                // pointed at the main camera.
                UIManager ui = GameObject.Find("UIManager").GetComponent<UIManager>();
                ui.blockInput=false;
                ui.uiCameras[0].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();
                ui.uiCameras[1].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();

                if (GlobalDefines.Instance.JENISPLAYER == 0)
                {
                    StartCoroutine(KomputerNgeTap(Random.Range(0.1f, 1.0f)));

                    sfCheer[GlobalDefines.Instance.USERAKTIF].playAnimCode(GlobalDefines.Instance.USERAKTIF);
                    // Animation codes are USERAKTIF for the active user and 3-USERAKTIF for the
                    // other; for example, USERAKTIF 0 gives 0 and 3.
                    sfCheer[(GlobalDefines.Instance.USERAKTIF + 1) % 2].playAnimCode(3 - GlobalDefines.Instance.USERAKTIF);
                }
                else
                {
                    sfCheer[0].playAnimCode(0);
                    sfCheer[1].playAnimCode(1);
                }
				urut=300;
			break;
				
            case 300:
                for (int i = 0; i < 2; i++)
                {
                    // State 300 stays active until delaySelesai sets urut to 400.
                    if (userDapat[i] == 113)
                    {
                        jlhAce++;
				        jlhDapatAce[i]++;
                        // Example: player 1's second ace gives idxAce 1+3=4 at x 460-920=-460, y
                        // -170+340-106*2=-42, turned 180 degrees; player 0's first ace gives
                        // idxAce 0 at (460, -64).
                        int idxAce = (jlhDapatAce[i] - 1) + 3 * i;
                        spAce[idxAce] = (UIButtonMaxi)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Games/GBlackCard/sfWadah", typeof(UIButtonMaxi)), new Vector3(460 - 920 * i, -170 + 340 * i +(106-212*i) * jlhDapatAce[i], 0), Quaternion.identity));
                        spAce[idxAce].transform.parent = transform;
                        spAce[idxAce].transform.localEulerAngles = new Vector3(0, 0, 180 * i);
                        spAce[idxAce].playAnimCode(0);
                        // The inner spAce child stays hidden until the marker's appear animation
                        // finishes and munculAce shows it.
                        spAce[idxAce].SetAnimCompleteDelegateMaxi(new AnimCompleteDelegateMaxi(munculAce), 0);
                        spAce[idxAce].transform.FindChild("spAce").GetComponent<UIButtonMaxi>().Hide(true);
                    }
                    // Cleared every frame, whether or not an ace was counted.
                    userDapat[i] = -1;
                }
			break;
            case 400:
                // iBabak is only increased later in state 410, so JUMLAHBABAK-1 marks the last
                // round. With 3 rounds and two decided rounds already, a decisive third round
                // shows the ending instead of the round dialog.
                if(iBabak>=(GlobalDefines.Instance.JUMLAHBABAK-1) && jlhDapatAce[0]!=jlhDapatAce[1]){
                    spEnding = (skDialogWin)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfEnding", typeof(skDialogWin)), new Vector3(2000, 0, 0), Quaternion.identity));
                }else{
                    sfBabak = (skDialogBabak)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfWinBabak", typeof(skDialogBabak)), new Vector3(2000, 0, 0), Quaternion.identity));
                }
                // Stops the computer's tapping coroutine.
                StopAllCoroutines();
                AudioSource swMenang = (AudioSource)Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxMenang", typeof(AudioSource)), new Vector3(0, 0, -1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity);

                sfCheer[0].gotoAndStop(0);
                sfCheer[1].gotoAndStop(2);
                if (GlobalDefines.Instance.JENISPLAYER == 0)
                {
                    sfCheer[GlobalDefines.Instance.USERAKTIF].gotoAndStop(2 * GlobalDefines.Instance.USERAKTIF);
                    sfCheer[(GlobalDefines.Instance.USERAKTIF + 1) % 2].gotoAndStop(6 - 2 * GlobalDefines.Instance.USERAKTIF);
                }
                urut=410;
            break;
            case 410:
                // A drawn round gives no point and does not advance iBabak, so the round is
                // replayed.
                if (jlhDapatAce[0] != jlhDapatAce[1])
                {
                    iBabak++;
                    int sc;
                    for (int i = 0; i < 2; i++)
                    {
                        if (jlhDapatAce[i] > jlhDapatAce[(i + 1) % 2])
                        {
                            int.TryParse(txtPlayer[i].Text, out sc);
                            sc++;
                            txtPlayer[i].Text = sc.ToString();
                        }
                    }
                }
                int pa, pb;
                int.TryParse(txtPlayer[0].Text, out pa);
                int.TryParse(txtPlayer[1].Text, out pb);
                if (iBabak >= GlobalDefines.Instance.JUMLAHBABAK)
                {
                    // Equal totals pass 1 as the winner index.
                    spEnding.setEnding(pa > pb ? 0 : 1, pa, pb);
                    Invoke("CallShowIntertitial", 1f);
                    
                }
                else
                {
                    // The first argument is 2 for a draw, otherwise the winner's index; on a draw
                    // the score passed is pb.
                    sfBabak.setBabak(jlhDapatAce[0] == jlhDapatAce[1] ? 2 : jlhDapatAce[0] > jlhDapatAce[1] ? 0 : 1, jlhDapatAce[0] > jlhDapatAce[1] ? pa : pb);
                    // With spEnding cleared, state 450 waits only for the round dialog.
                    spEnding = null;
                }
                urut=450;
            break;
            case 450:
                // Waits until the result dialogs are destroyed and no Options screen is open.
                if (spEnding == null && sfBabak == null && GameObject.Find("Options")==null)
                {                    
                    // After the final round, the round count and both scores are reset for a new
                    // match.
                    if (iBabak >= GlobalDefines.Instance.JUMLAHBABAK)
                    {
                        iBabak = 0;
                        txtPlayer[0].Text = "0";
                        txtPlayer[1].Text = "0";
                    }
                    // Input stays blocked until state 250 of the next round.
                    GameObject.Find("UIManager").GetComponent<UIManager>().blockInput = true;
                    Resources.UnloadUnusedAssets();
                    urut = 500;
                    MaxiAds.RequestInterstitialAds();
                }
            break;
            case 500:
                // State 600 idles so this Invoke is scheduled only once; delayUrut returns to 100
                // after one second.
                Invoke("delayUrut", 1f);
                urut = 600;
            break;
            case 600:

            break;
	    
		
		}
	
	}

    private void CallShowIntertitial() { 
        MaxiAds.ShowInterstitialAds(); 
    }

    private void delayUrut() {
        urut = 100;
    }

    /// <summary>
    /// Called when an ace marker's animation completes. It ends the round when a player reaches 3
    /// aces (with at least 3 taken in total) or both have 2, which state 410 then treats as a draw.
    /// </summary>
    private void munculAce(SpriteBase sp, int data)
    {
        sp.transform.FindChild("spAce").GetComponent<UIButtonMaxi>().Hide(false);
        if((jlhAce >= 3 && (jlhDapatAce[0]==3 || jlhDapatAce[1]==3)) || (jlhDapatAce[0]==2 && jlhDapatAce[1]==2) ){
            Invoke("delaySelesai", 1f);
        }
    }

    /// <summary>
    /// Removes all ace markers, calls selesai on every card, and hands control to the result state.
    /// </summary>
    private void delaySelesai()
    {
        for (int i = 0; i < 6; i++)
        {
            if (spAce[i] != null)
            {
                Destroy(spAce[i].gameObject);
            }
        }
        for (int i = 0; i < jlhKartu; i++)
        {
            if (spKartu[i] != null)
            {
                spKartu[i].selesai();
            }
        }

        urut = 400;
    }

	
	void setupObjek(){
		// Every handled level uses 4 rows, so the column count is jlhKartu/4: 16 cards give 4x4
		// and 28 give 4x7.
		switch(levelGame){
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
		skp.Item = new GameObject[jlhKartu];
        jlhCocok = 2;
        
        spKartu= new skKartu[jlhKartu];
        Vector3 sp = skp.transform.position;
        // New cards are created on every call, and each one is registered in the panel's Item
        // array before refreshItem lays them out.
        for(int i=0;i<jlhKartu;i++){            
            spKartu[i] = (skKartu)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Kartu", typeof(skKartu)), new Vector3(0,0,0), Quaternion.identity));
            spKartu[i].name = "Kartu" + i;
            spKartu[i].transform.parent = transform;
            skp.transform.parent = skp.transform.parent.transform;
            spKartu[i].titikTengah = sp;
            spKartu[i].setInput();
            spKartu[i].regenerated = true;
            spKartu[i].jlhGenerate = jlhCocok * 3;
            spKartu[i].resetSisaKartu();
            skp.Item[i] = spKartu[i].gameObject;
        }
        skp.refreshItem();
	}
	
	void setupSoal(){
        sSoal = string.Empty;
        
        // jenisSoal 0 to 3 give 14 consecutive numbers starting at 14*jenisSoal (for example, 2
        // gives 28 to 41); jenisSoal 4 gives 27 numbers, 56 to 82.
        int jenisSoal = Random.Range(0,5);
        int jlhSoal = jenisSoal<4?14:27;
        sSoal = mdl.CreateSequensialNumber(14 * jenisSoal, 14 * jenisSoal + jlhSoal - 1);

        // 113, the value state 300 counts as an ace, is placed at the front of the list.
        sSoal = "113," + sSoal;

        int jlhJwb = mdl.GetItemCount(sSoal);
        iSoal = 1;
        string slIdx=mdl.CreateSequensialNumber(0,jlhKartu-1);
        slIdx=mdl.RandomItemInString(slIdx);
        int jllIdx=mdl.GetItemCount(slIdx);
        // Each pass takes one picture value and places it on jlhCocok cards at shuffled positions
        // i+1 to i+jlhCocok, then i skips ahead. With 20 cards, i runs 0, 2, 4 and so on, giving
        // 10 pairs.
        for(int i=0;i<jlhKartu;i++){
            int rndP;
            int.TryParse(mdl.GetItemPos(sSoal, iSoal),out rndP);
            for(int k=0;k<jlhCocok;k++){
                int rndK;
                int.TryParse(mdl.GetItemPos(slIdx, i+k+1),out rndK);
                spKartu[rndK].spBelakang.gotoAndStop(1);
                spKartu[rndK].Reset();
                spKartu[rndK].jlhBuka = jlhCocok;
                spKartu[rndK].jlhGenerate = jlhCocok * 3;
                spKartu[rndK].spGambar.gotoAndStop(rndP);
                spKartu[rndK].titikSusun = spKartu[rndK].transform.position;
                spKartu[rndK].titikSusun.z = skp.transform.position.z;
                spKartu[rndK].masukkanKartu();
                // Stops filling the group once the shuffled-position index reaches the item count.
                if(i+k+1>=jllIdx){
                    k=jlhCocok;
                }
            }
            i+=jlhCocok-1;
            iSoal++;
            // iSoal wraps back to 1, so the picture values repeat when there are more pairs than
            // values.
            if(iSoal >= jlhJwb){
                iSoal=1;
            }
        }
        // Card 0 receives the full value list and the next position to use.
        spKartu[0].setBankSoal(sSoal);
        spKartu[0].setNoSoal(iSoal);
        
	 	// Ace counts start from zero each deal.
	 	jlhDapatAce[0]=0;
	 	jlhDapatAce[1]=0;
        jlhAce = 0; 
	 
	}
		
	/// <summary>
	/// Re-schedules itself after each tap and stops once urut leaves 300. While Options is open it
	/// only waits, and an empty card slot is retried after 0.1 seconds.
	/// </summary>
	public IEnumerator KomputerNgeTap(float delay)
	{
		yield return new WaitForSeconds(delay);
        if (urut != 300)
            yield break;
        if (GameObject.Find("Options") != null)
        {
            StartCoroutine(KomputerNgeTap(Random.Range(0.1f, 1.0f)));
            yield break;
        }
        int idx = Random.Range(0, jlhKartu);
        if (spKartu[idx] != null)
        {
            spKartu[idx].kompiNgeTap();
            StartCoroutine(KomputerNgeTap(Random.Range(0.1f, 1.0f)));
        }
        else
        {
            StartCoroutine(KomputerNgeTap(0.1f));
        }
	}

    void klikTombol(IUIObject obj)
    {
        // lockGame lets only one click through, and clicks outside state 300 are ignored.
        if (!GlobalDefines.lockGame)
        {
            GlobalDefines.lockGame = true;
            if (urut != 300)
            {
                return;
            }
            AudioSource swKlik = (AudioSource)Instantiate(Resources.Load ("BELVAVIA_FlipCardBattle/Common/Suara/klik", typeof(AudioSource)),new Vector3(0,0,-1 + 1000 * GlobalDefines.Instance.MUTESFX), Quaternion.identity);

            // Stops the computer's tapping before a dialog opens.
            StopAllCoroutines();
            // Pause names hold a digit at index 8, and options names hold the player digit at
            // index 10.
            if (obj.name.Substring(0, 8) == "tblPause" && GameObject.Find("PAUSE") == null)
            {
                int jenis;
                int.TryParse(obj.name.Substring(8, 1), out jenis);

                skPause spPause = (skPause)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/PAUSE", typeof(skPause)), new Vector3(2000, 0, 0), Quaternion.identity));

                return;
            }

            int idxOptions;
            int.TryParse(obj.name.Substring(10, 1), out idxOptions);
            GlobalDefines.Instance.USERAKHIR = idxOptions;
            BGM.Stop();
            GameObject options = (GameObject)(Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Options", typeof(GameObject)), new Vector3(0, 0, 2), Quaternion.identity));
            // Moves this board to y 1000 while the Options screen is shown.
            Vector3 temp = transform.position;
            temp.y = 1000;
            transform.position = temp;

        }
    }
}
