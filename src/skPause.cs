/*
 * Pause dialog: Start stops game time, renames the object "PAUSE" and hooks both pairs of buttons,
 * and on the second frame Update points the UIManager cameras at the dialog camera. A press
 * restores time. A button whose name starts with "tblPlaySimbol" restarts the current game's
 * computer tap when JENISPLAYER is 0, hands the cameras back to the game camera and destroys the
 * dialog. A button whose name is shorter than 13 characters hides the dialog, slides two menu
 * halves together, and loads MenuUtama when the lower half lands.
 */
using UnityEngine;

public class skPause : MonoBehaviour {
    protected UIManager uim;
    protected Camera Kamera;
    protected Camera KameraGame;
    protected int urut = 0;
    public UIButton[] tblResume;
    public UIButton[] tblMenu;
    protected string namaSkripGame;
    //Objek
    public exSprite spBgPause;
    protected GameObject menuAtas;
    protected GameObject menuBawah;
    // Use this for initialization
    void Start()
    {
        // With a time scale of 0, time-based motion stops, but Update keeps running, so the step
        // machine below still advances.
        Time.timeScale = 0;
        name = "PAUSE";
        namaSkripGame = GlobalDefines.Instance.CURRENTGAME;
        uim = GameObject.Find("UIManager").GetComponent<UIManager>();
        Kamera = GameObject.Find("KameraDialog").GetComponent<Camera>();
        KameraGame = GameObject.Find("KameraUtama").GetComponent<Camera>();
        Kamera.transform.localEulerAngles = new Vector3(0,0,0);
        // Indexes 0 and 1, so both arrays need at least two buttons.
        for (int i = 0; i < 2; i++)
        {
            tblResume[i].AddValueChangedDelegate(klikTombol);
            tblMenu[i].AddValueChangedDelegate(klikTombol);
        }
        urut = 0;
    }

    // Update is called once per frame
    void Update()
    {
        switch (urut)
        {
            case 0://Belum mulai
                urut = 100;
                break;
            case 100:
                // The camera swap waits one frame after Start, through step 100.
                uim.uiCameras[0].camera = Kamera;
                uim.uiCameras[1].camera = Kamera;
                uim.rayCamera = Kamera;
                urut = 200;
                break;
        }
    }
    void klikTombol(IUIObject obj)
    {
		if (GlobalDefines.lockGame) GlobalDefines.lockGame = false;
  		AudioSource audio = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik", typeof(AudioSource)), new Vector3(0, 0, -10 + (1000 * GlobalDefines.Instance.MUTESFX)), Quaternion.identity) as AudioSource;
  		
        // Time is restored before the Invoke below, so its 0.1 s delay, which runs on scaled time,
        // can elapse.
        Time.timeScale = 1;
        // Checking the length first keeps Substring(0, 13) in range. A name of 13 or more
        // characters that does not match does nothing beyond restoring time.
        if (obj.name.Length >= 13)
        {
            if (obj.name.Substring(0, 13) == "tblPlaySimbol")
            {
                // Each branch restarts the computer's coroutine with a random delay between 0.1
                // and 1 s, but only when JENISPLAYER is 0; any game name not listed falls through
                // to GMonsterBattle.
                if (namaSkripGame == "GMatch3")
                {
                    if (GlobalDefines.Instance.JENISPLAYER == 0)
                    {
                        GMatch3 script = GameObject.Find("GMatch3").GetComponent<GMatch3>();
                        script.StartCoroutine(script.KomputerNgeTap(Random.Range(0.1f, 1)));
                    }
                }
                else if (namaSkripGame == "GClassic")
                {
                    if (GlobalDefines.Instance.JENISPLAYER == 0)
                    {
                        GClassic script = GameObject.Find("GClassic").GetComponent<GClassic>();
                        script.StartCoroutine(script.KomputerNgeTap(Random.Range(0.1f, 1)));
                    }
                }
                else if (namaSkripGame == "GAlphabetic")
                {
                    if (GlobalDefines.Instance.JENISPLAYER == 0)
                    {
                        GAlphabetic script = GameObject.Find("GAlphabetic").GetComponent<GAlphabetic>();
                        script.StartCoroutine(script.KomputerNgeTap(Random.Range(0.1f, 1)));
                    }
                }
                else if (namaSkripGame == "GBlackCard")
                {
                    if (GlobalDefines.Instance.JENISPLAYER == 0)
                    {
                        GBlackCard script = GameObject.Find("GBlackCard").GetComponent<GBlackCard>();
                        script.StartCoroutine(script.KomputerNgeTap(Random.Range(0.1f, 1)));
                    }
                }
				else
                {
                    if (GlobalDefines.Instance.JENISPLAYER == 0)
                    {
                        GMonsterBattle script = GameObject.Find("GMonsterBattle").GetComponent<GMonsterBattle>();
                        script.StartCoroutine(script.KomputerNgeTap(Random.Range(0.1f, 1)));
                    }
                }
                uim.uiCameras[0].camera = KameraGame;
                uim.uiCameras[1].camera = KameraGame;
                Destroy(this.gameObject);
            }
        }
        else
        {
            // Scaling to zero hides the dialog without destroying it, so the Invoke and the
            // animation callback can still run on this object.
            transform.localScale = new Vector3(0, 0, 0);
            // The halves start 576 units above and below the centre.
            menuAtas = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User1", typeof(GameObject)), new Vector3(0, 576, -0.5f), Quaternion.identity) as GameObject;
            menuBawah = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User0", typeof(GameObject)), new Vector3(0, -576, -0.5f), Quaternion.identity) as GameObject;
            Invoke("tutupMenu", 0.1f);
        }
    }
    void tutupMenu()
    {
        // Both halves slide to y 0 over 1 s after 0.1 s, and only the lower half's arrival
        // triggers tutupBawah.
        AnimatePosition.Do(menuBawah.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, -576, -0.5f), new Vector3(0, 0, -0.5f),
        EZAnimation.linear, 1f, 0.1f, null, tutupBawah);
        AnimatePosition.Do(menuAtas.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0, 576, -0.5f), new Vector3(0, 0, -0.5f),
        EZAnimation.linear, 1f, 0.1f, null, null);
  		AudioSource audio = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxTutup", typeof(AudioSource)), new Vector3(0, 0, -1 + (1000 * GlobalDefines.Instance.MUTESFX)), Quaternion.identity) as AudioSource;

    }
    void tutupBawah(EZAnimation anim)
    {
        // CURRENTGAME is set before the load, so the menu scene reads "MenuUtama".
        GlobalDefines.Instance.CURRENTGAME = "MenuUtama";
        Application.LoadLevel("MenuUtama");
    }
}
