/*
 * Runs a two-player card-matching match as a frame-driven state machine. Update advances the step
 * number urut through several stages: waiting for loading and the HowToPlay dialog, building the
 * card grid in setupObjek, dealing pictures in groups of three in setupSoal, a ready countdown,
 * and a timed round. After the round it scores, shows a round or ending dialog, and loops back to
 * a new deal. Every per-player UI array is indexed 0 and 1. Round scores are read back from the
 * txtPlayer texts and round wins are kept in the txtBabak texts. Pause and options dialogs opened
 * by klikTombol are detected by object name.
 */
using UnityEngine;
using System.Collections;

public class GMatch3 : MonoBehaviour {
    protected Module mdl;
    public skPanel skp;
    /// <summary>
    /// Time bars, one per player; at step 250, element 0's value is used to rebuild the timer's
    /// start reference.
    /// </summary>
    public UIProgressBar[] spWaktu;
    public SpriteText[] txtWaktu;
    public SpriteText[] txtPlayer;
    public SpriteText[] txtBabak;
    public UIButton[] tblPause;
    public UIButton[] tblOptions;
    public UIButtonMaxi[] sfCheer;

    protected AudioSource BGM;
    protected skDialogWin spEnding;
    protected skDialogBabak sfBabak;

    protected skKartu[] spKartu;
    /// <summary>
    /// urut is the current step of the Update state machine: 0, 50, 100, 200, 210, 250, 300, 400,
    /// 450, 500 or 600.
    /// </summary>
    protected int jlhKartu,urut;
    protected int[] skorUser;
    protected int jlhCocok;
    protected string sSoal; 
    protected int iSoal;

    /// <summary>
    /// waktu is the seconds left in the round, waktuLalu the Time.time at which the round counts as
    /// started, and totalWaktu the round length in seconds.
    /// </summary>
    protected float waktu,waktuLalu,totalWaktu;
    protected int iBabak;

    /// <summary>
    /// Chooses the grid size in setupObjek; Start overwrites it from JENISJUMLAHKARTU.
    /// </summary>
    protected int levelGame = 1;

    void Start() {
        MaxiAds.RequestInterstitialAds();
        name = "GMatch3";

        // delete BGM UMUM
        if (GameObject.Find("BGMUmum")!=null) Destroy(GameObject.Find("BGMUmum").gameObject);

        mdl = GameObject.Find("Modul").GetComponent<Module>();
        BGM = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMGame",typeof(AudioSource)), new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTEMUSIK)), Quaternion.identity) as AudioSource;
        BGM.name = "BGMGame";
        BGM.transform.parent = GameObject.Find("BGM").transform;

        GameObject.Find("KameraUtama").transform.localEulerAngles = new Vector3(0, 0, 0);
        GameObject.Find("KameraDialog").transform.localEulerAngles = new Vector3(0, 0, 0);

        levelGame = GlobalDefines.Instance.JENISJUMLAHKARTU;

        skorUser = new int[2];
        for (int i=0; i<2; i++) {
            skorUser[i] = 0;
            tblPause[i].AddValueChangedDelegate(klikTombol);
            tblOptions[i].AddValueChangedDelegate(klikTombol);
        }
        if (GlobalDefines.Instance.JENISPLAYER==0) {
            // Trace: USERAKTIF 0 puts sfCheer[0] on frame 0 and sfCheer[1] on frame 6; USERAKTIF 1
            // puts sfCheer[1] on frame 2 and sfCheer[0] on frame 4.
            sfCheer[GlobalDefines.Instance.USERAKTIF].gotoAndStop(2*GlobalDefines.Instance.USERAKTIF);
            sfCheer[(GlobalDefines.Instance.USERAKTIF+1)%2].gotoAndStop(6-2*GlobalDefines.Instance.USERAKTIF);
        }
        else {
            sfCheer[0].gotoAndStop(0);
            sfCheer[1].gotoAndStop(2);
        }
        sfCheer[0].Hide(true);
        sfCheer[1].Hide(true);
        urut = 0;          
        iBabak = 0;
	}
	
	void Update() {
        // While a PAUSE object exists or time is frozen, no step runs, so the state machine and
        // countdown do not advance.
        if (GameObject.Find("PAUSE")!=null) return;
        if (Time.timeScale==0) return;

        switch (urut) {
            case 0:
                // tunggu loading hilang
                if (GameObject.Find("sfLoading")!=null) return;

                transform.localScale = new Vector3(1, 1, 1);
                for (int i=0; i<2; i++) sfCheer[i].Hide(false);
                BGM.Play();
                HowToPlay sp = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/HowToPlay",typeof(HowToPlay)), 
                        new Vector3(2000, 0, 0), Quaternion.identity) as HowToPlay;
                // Step 50 holds here until the HowToPlay object is gone, then step 100 builds the
                // grid.
                urut = 50;
                break;

            case 50:
                if (GameObject.Find("HowToPlay")==null) {
                    urut = 100;
                }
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
                skReadyGo spReadyGo = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfReadyGo",typeof(skReadyGo)), 
                        new Vector3(0, 0, 0), Quaternion.identity) as skReadyGo;
                // LAMAMAIN is in minutes; for example 2 gives a 120-second round, and both bars
                // start full.
                totalWaktu = GlobalDefines.Instance.LAMAMAIN*60;
                for (int i=0; i<2; i++) {
                    txtWaktu[i].Text = totalWaktu.ToString();
                    spWaktu[i].Value = 1;
                }
                urut = 250;
                break;

            case 250:
                if (GameObject.Find("sfReadyGo")!=null) return;
                UIManager uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
                // Input is unblocked only after the ReadyGo object disappears; step 450 blocks it
                // again.
                uiManager.blockInput = false;
                uiManager.uiCameras[0].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();;
                uiManager.uiCameras[1].camera = GameObject.Find("KameraUtama").GetComponent<Camera>();;
                if (GlobalDefines.Instance.JENISPLAYER==0) {
                    // The tapping coroutine checks urut itself and quits unless the round is
                    // running at step 300.
                    StartCoroutine(KomputerNgeTap(Random.Range(0.1f,1.0f)));
                    sfCheer[GlobalDefines.Instance.USERAKTIF].playAnimCode(GlobalDefines.Instance.USERAKTIF);
                    sfCheer[(GlobalDefines.Instance.USERAKTIF+1)%2].playAnimCode(3-GlobalDefines.Instance.USERAKTIF);
                } else {
                    sfCheer[0].playAnimCode(0);
                    sfCheer[1].playAnimCode(1);
                }
                // Sets the start reference so the countdown continues from the bar's current fill.
                // Trace: with totalWaktu 120 and bar 0.75, waktuLalu is now minus 30, so step 300
                // shows 90 on its first frame.
                waktuLalu = Time.time-(1-spWaktu[0].Value)*totalWaktu;
                urut = 300;
                break;

            case 300:
                waktu = totalWaktu-(Time.time-waktuLalu);
                for (int i=0; i<2; i++) txtWaktu[i].Text = Mathf.RoundToInt(waktu).ToString();
                if (waktu<=0) {
                    waktu = 0;
                    waktuLalu = Time.time;
                    // Walks children from last to first and finishes every card, found by the
                    // "Kartu" name prefix that setupObjek gives them; each child name needs at
                    // least five characters for Substring.
                    for (int i=transform.GetChildCount()-1; i>=0; i--) 
                        if (transform.GetChild(i).name.Substring(0,5)=="Kartu") transform.GetChild(i).GetComponent<skKartu>().selesai();
                    AudioSource sMenang = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxMenang",typeof(AudioSource)), 
                        new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTESFX)), Quaternion.identity) as AudioSource;
                    // A text that does not parse leaves that player's score at 0.
                    for (int i=0; i<2; i++) int.TryParse(txtPlayer[i].Text,out skorUser[i]);
                    // The ending dialog appears only in the last round with unequal scores. A tie
                    // gets a round dialog instead, and step 400 does not count it. Trace:
                    // JUMLAHBABAK 3, iBabak 2, scores 5 and 4 gives the ending.
                    if (iBabak>=(GlobalDefines.Instance.JUMLAHBABAK-1) && skorUser[0]!=skorUser[1]) 
                            spEnding = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfEnding",typeof(skDialogWin)), 
                            new Vector3(2000, 0, 0), Quaternion.identity) as skDialogWin;
                    else sfBabak = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfWinBabak",typeof(skDialogBabak)), 
                            new Vector3(2000, 0, 0), Quaternion.identity) as skDialogBabak;
                    sfCheer[0].gotoAndStop(0);
                    sfCheer[1].gotoAndStop(2);
                    if (GlobalDefines.Instance.JENISPLAYER==0) {
                        sfCheer[GlobalDefines.Instance.USERAKTIF].gotoAndStop(2*GlobalDefines.Instance.USERAKTIF);
                        sfCheer[(GlobalDefines.Instance.USERAKTIF+1)%2].gotoAndStop(6-2*GlobalDefines.Instance.USERAKTIF);
                    }

                    urut = 400;
                }
                // After a timeout waktu was clamped to 0, so both bars end empty.
                spWaktu[0].Value = waktu/totalWaktu;
                spWaktu[1].Value = waktu/totalWaktu;
                break;
            
            case 400:
                for (int i=0; i<2; i++) int.TryParse(txtPlayer[i].Text,out skorUser[i]);
                // A tied round neither increments iBabak nor awards a round win, so it is
                // replayed.
                if (skorUser[0]!=skorUser[1]) {
                    iBabak++;
                    for (int i=0; i<2; i++) {
                        if (skorUser[i]>skorUser[(i+1)%2]) {
                            int babakUser;
                            int.TryParse(txtBabak[i].Text,out babakUser);
                            babakUser++;
                            txtBabak[i].Text = babakUser.ToString();
                        }
                    }
                }
                int babak0;
                int.TryParse(txtBabak[0].Text,out babak0);
                int babak1;
                int.TryParse(txtBabak[1].Text,out babak1);
                if (iBabak>=GlobalDefines.Instance.JUMLAHBABAK) {
                    // The winner index is 0 only when babak0 is greater than babak1; equal round
                    // counts pass 1.
                    spEnding.setEnding(babak0>babak1?0:1,babak0,babak1);
                    Invoke("CallShowIntertitial",1.0f);
                } else {
                    // First argument: 2 for a tie, 0 if player 0 scored more, else 1. Second
                    // argument: the round count of player 0 when player 0 leads, otherwise of
                    // player 1.
                    sfBabak.setBabak(skorUser[0]==skorUser[1]?2:skorUser[0]>skorUser[1]?0:1,skorUser[0]>skorUser[1]?babak0:babak1);
                    // Clearing the reference lets step 450 wait only on the round dialog.
                    spEnding = null;
                }
                urut = 450;
                break;

            case 450:
                // Waits until both dialogs and the Options object are gone; a destroyed Unity
                // object compares equal to null.
                if (spEnding==null && sfBabak==null && GameObject.Find("Options")==null) {
                    if (iBabak>=GlobalDefines.Instance.JUMLAHBABAK) {
                        // After the final round the round counters reset, so the next pass starts
                        // a new match.
                        iBabak = 0;
                        txtBabak[0].Text = "0";
                        txtBabak[1].Text = "0";
                    }
                    GameObject.Find("UIManager").GetComponent<UIManager>().blockInput = true;
                    urut = 500;

                    MaxiAds.RequestInterstitialAds();
                }
                break;

            case 500:
                // Step 600 idles so this Invoke is scheduled once; delayUrut then sends the loop
                // back to step 100 for a fresh grid.
                Invoke("delayUrut",1.0f);
                urut = 600;
                break;

            case 600:
                break;
        }
	}

    void CallShowIntertitial() {
        MaxiAds.ShowInterstitialAds();
    }

    void delayUrut() {
        urut = 100;
    }

    /// <summary>
    /// levelGame 0 to 3 gives 16, 20, 24 or 28 cards in 4 rows of 4 to 7 columns. Any other value
    /// leaves jlhKartu at its previous value, which is zero on the first call. Each card is
    /// parented here under the name "Kartu" plus its index, and skp lays them out in refreshItem.
    /// </summary>
    void setupObjek() {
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
        }
        skp.lebarItem = 104;
        skp.tinggiItem = 164;
        skp.spasiHorizontal = 0;
        skp.spasiVertikal = 0;
        skp.Item = new GameObject[jlhKartu];
        spKartu = new skKartu[jlhKartu];
        for (int i=0; i<jlhKartu; i++) {
            spKartu[i] = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Kartu",typeof(skKartu)), 
                new Vector3(0, 0, 0), Quaternion.identity) as skKartu;
            spKartu[i].name = "Kartu"+i;
            spKartu[i].transform.parent = transform;

            spKartu[i].titikTengah = skp.transform.position;
            spKartu[i].setInput();
            spKartu[i].regenerated = true;
            spKartu[i].resetSisaKartu();
            spKartu[i].resetSkor();
            skp.Item[i] = spKartu[i].gameObject;
        }
        skp.refreshItem();
    }

    void setupSoal() {
        sSoal = string.Empty;
        // Each picture is dealt to up to jlhCocok cards.
        jlhCocok = 3;
        // The int overload of Random.Range excludes its maximum, so jenisSoal is 0 to 3 and
        // jlhSoal is 14.
        int jenisSoal = Random.Range(0,4);
        int jlhSoal = (jenisSoal<4)?14:27;
        iSoal = Random.Range(1,jlhSoal+1);
        // The range picks one block of 14 picture numbers; for example jenisSoal 2 gives 28 to 41.
        sSoal = mdl.CreateSequensialNumber(14*jenisSoal,14*jenisSoal+jlhSoal-1);
        iSoal = Random.Range(1,jlhSoal+1);
        string urutanSoal = mdl.CreateSequensialNumber(0,jlhKartu-1);
        // The positions 0 to jlhKartu-1 are passed through RandomItemInString, and the grouping
        // below then takes them in that order.
        urutanSoal = mdl.RandomItemInString(urutanSoal);
        int iJlhUrut = mdl.GetItemCount(urutanSoal);
        // Each pass fills up to three positions with the same picture frame, then i jumps ahead by
        // jlhCocok. Trace with 20 cards: groups start at i 0, 3, ..., 18, and the last group gets
        // only positions 19 and 20.
        for (int i=0; i<iJlhUrut; i++) {
            int iUrut;
            int.TryParse(mdl.GetItemPos(sSoal,iSoal),out iUrut);
            for (int j=0; j<jlhCocok; j++) {
                int iIndex;
                int.TryParse(mdl.GetItemPos(urutanSoal,i+j+1),out iIndex);          
                spKartu[iIndex].Reset();
                spKartu[i].resetSkor();
                spKartu[iIndex].jlhBuka = 3;
                spKartu[iIndex].spBelakang.gotoAndStop(2);
                spKartu[iIndex].spGambar.gotoAndStop(iUrut);
                spKartu[iIndex].titikSusun = spKartu[iIndex].transform.position;
                spKartu[iIndex].titikSusun.z = skp.transform.position.z;
                spKartu[iIndex].masukkanKartu();
                // Ends the group when the position list runs out, so no position past the last
                // item is requested.
                if (i+j+1>=iJlhUrut) j = jlhCocok;
            }
            i+=jlhCocok-1;
            iSoal++;
            // The picture index wraps from jlhSoal back to 1.
            if (iSoal>jlhSoal) iSoal = 1;
        }
        for (int i=0; i<2; i++) txtPlayer[i].Text = "0";
        spKartu[0].setBankSoal(sSoal);
        // After the loop iSoal is the next picture not yet dealt, and it is handed to card 0
        // together with the picture bank.
        spKartu[0].setNoSoal(iSoal);
    }

    // Computer NgeTap
    public IEnumerator KomputerNgeTap(float delay) {
        yield return new WaitForSeconds(delay);
        if (urut!=300) yield break;
        if (GameObject.Find("Options")!=null) {
            StartCoroutine(KomputerNgeTap(Random.Range(0.1f,1.0f)));
            yield break;
        }
        int idx = Random.Range(0,jlhKartu);
        if (spKartu[idx]!=null) {
            spKartu[idx].kompiNgeTap();
            StartCoroutine(KomputerNgeTap(Random.Range(0.1f,1.0f)));
        } else StartCoroutine(KomputerNgeTap(0.1f));
    }

    /// <summary>
    /// Handles the pause and options buttons, acting only while the round runs at step 300.
    /// StopAllCoroutines also stops the KomputerNgeTap chain. The player digit is read from the
    /// button name, for example "tblOptions1" sets USERAKHIR to 1. Options stops the music and
    /// moves this object to y 1000.
    /// </summary>
    void klikTombol(IUIObject obj) {
        if (!GlobalDefines.lockGame) {
            GlobalDefines.lockGame = true;
            if (urut!=300) return;
            AudioSource sKlik = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik",typeof(AudioSource)), 
                        new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTESFX)), Quaternion.identity) as AudioSource;
            StopAllCoroutines();
            if (obj.name.Substring(0,8)=="tblPause") {
                int i;
                int.TryParse(obj.name.Substring(8,1), out i);
                if (GameObject.Find("PAUSE")==null) {
                    skPause spPause = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Dialog/PAUSE",typeof(skPause)), 
                            new Vector3(2000, 0, 0), Quaternion.identity) as skPause;
                }
            } else {
                int i;
                int.TryParse(obj.name.Substring(10,1), out i);
                GlobalDefines.Instance.USERAKHIR = i;
                BGM.Stop();
                GameObject sfOptions = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/System/Options",typeof(GameObject)), 
                        new Vector3(0, 0, 2), Quaternion.identity) as GameObject;
                Vector3 posisi = transform.position;
                posisi.y = 1000;
                transform.position = posisi;
            }
        }
    }
}
