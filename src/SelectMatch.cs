/*
 * Drives the match-selection screen. Start wires the game buttons to tombolKlik and the three
 * purchase buttons to tombolInApp, and opens the menu bars when arriving from MenuUtama; in the
 * free version it also starts billing, and its checkService callback subscribes the purchase
 * result handlers. bAktif is a latch that the first accepted game press clears; only Later or a
 * purchase or restore outcome sets it back. prosesInApp blocks game buttons while the purchase
 * panel is up, and waitInApp blocks further panel presses until an outcome arrives. A chosen game
 * is written to GlobalDefines.Instance.CURRENTGAME before SelectType loads.
 */
using UnityEngine;
using System.Collections;

public class SelectMatch : MonoBehaviour {
	public UIButton tblBack;
	public UIButton[] tblGame;
	protected bool bAktif;	
	// InApp
	public exSprite BgInApp;
	public exSprite Btn_Lock;
	public UIButton BtnBuy;
	public UIButton BtnRestore;
	public UIButton BtnLater;
	private bool prosesInApp;
	private bool waitInApp;
	protected GameObject menuAtas;
	protected GameObject menuBawah;

	void OnDestroy() {
		// Begin in app billing
		if(isStartedServiceIAB) {
			IABAndroid.stopBillingService();
		}
		// End buying in app
	}
	
	// Use this for initialization
	void Start () {
		if (!GlobalDefines.fullVersion) {
			// checking in-app billing service
			try {
				// The handler is attached before init so the support result can reach
				// checkService; if init throws, the service counts as not started and OnDestroy
				// skips stopping it.
				IABAndroidManager.billingSupportedEvent += checkService;
				IABAndroid.init(PublicKey);
			} catch(System.Exception) {
				_isStartedServiceIAB = false;
			}
		}
		
		name	= "SelectMatch";
		// Turns the screen 180 degrees about z per unit of USERAKTIF, so a value of 1 turns it
		// upside down.
		transform.localEulerAngles = new Vector3(0, 0, GlobalDefines.Instance.USERAKTIF * 180);
		// The menu bars are spawned only when coming from MenuUtama; bukaMenu runs 0.1 s later to
		// slide them away.
		if( GlobalDefines.Instance.CURRENTGAME == "MenuUtama") {
		menuAtas = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User1",typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject;
		menuBawah = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User0",typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject;
		Invoke("bukaMenu",0.1f);
		}

		// pasang tombol
		tblBack.AddValueChangedDelegate(tombolKlik);
		for(int i = 0, jumlahlayer = tblGame.Length; i < jumlahlayer; i++ ) {
			tblGame[i].AddValueChangedDelegate(tombolKlik);
		}
		
		// Sudah Semua
		bAktif = true;
		
		// The music object survives scene loads, so it is created only when none exists; its z is
		// 1000 times MUTEMUSIK, e.g. 0 keeps it at the origin and 1 puts it at z 1000.
		if( GameObject.Find("BGMUmum") == null ) {
		GameObject iInstanBGM = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMUmum",typeof(GameObject)),new Vector3(0,0,1000 * GlobalDefines.Instance.MUTEMUSIK),Quaternion.identity) as GameObject; 
		iInstanBGM.name = "BGMUmum";
		
		// Selalu abadi
		DontDestroyOnLoad(iInstanBGM);
		}
		
		MaxiAds.RequestInterstitialAds();
// in-app
		BtnBuy.AddValueChangedDelegate(tombolInApp);
		BtnRestore.AddValueChangedDelegate(tombolInApp);
		BtnLater.AddValueChangedDelegate(tombolInApp);
		if (GlobalDefines.fullVersion) {
			prosesInApp = false;
			SetVisibleFullVersion (false);
		} else {
            // In the free version the purchase panel is shown at once when ShowBuyFullVersion
            // returns true, and prosesInApp then blocks the game buttons until the panel closes.
            if( MaxiAds.ShowBuyFullVersion()) {
				prosesInApp = true;
				SetVisibleFullVersion (true);
				MaxiAds.setVisible(false);
			} else {
				prosesInApp = false;
				SetVisibleFullVersion (false);
			}
		}
		
		if (!GlobalDefines.fullVersion) {
		Btn_Lock.gameObject.active = true;
		} else {
		Btn_Lock.gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Started by FinishPurchased through InvokeRepeating, first after 1 s and then every 0.1 s.
	/// The first run, while the panel is still active, stores isAH in PlayerPrefs, sets the
	/// full-version flags and hides the panel; the next run finds BgInApp inactive and cancels the
	/// repetition.
	/// </summary>
	private void BuySuccses()
	{
		if (BgInApp.gameObject.active)
		{
			PlayerPrefs.SetInt("isAH",1);
			MaxiAds.setVisible (false);
						
			prosesInApp = false;
            SetVisibleFullVersion(false);
			Btn_Lock.gameObject.active = false;	
	
			bAktif = true;	
			
			GlobalDefines.lockAds = true;	
			GlobalDefines.fullVersion = true;
			waitInApp = false;
		}
		else
		{
			CancelInvoke("BuySuccses");
		}
	}
	// Begin in app Billing
	protected static bool _isStartedServiceIAB = false;
	public static bool isStartedServiceIAB { 
		get {
			return _isStartedServiceIAB;
		}
	}

	void transactionsRestored()
	{
		waitInApp = false;
		bAktif = true;
	}

	/// <summary>
	/// Result handlers are subscribed only when billing is enabled, but _isCheckingServiceFinished
	/// is set either way, which releases the buy and restore coroutines.
	/// </summary>
	void checkService(bool isEnable) {
		_isStartedServiceIAB = isEnable;
		if(isEnable) {
			IABAndroidManager.purchaseSucceededEvent += FinishPurchased;
			IABAndroidManager.purchaseCancelledEvent += CancelPurchased;
			IABAndroidManager.purchaseFailedEvent += FailedPurchased;
			IABAndroidManager.transactionRestoreFailedEvent += FailedPurchased;
			IABAndroidManager.transactionsRestoredEvent += transactionsRestored;
		}
		_isCheckingServiceFinished = true;
	}
	
	protected bool _isCheckingServiceFinished = false;
	protected string PublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	protected string ProductNameFullVersion = "fcb_full_version";

	/// <summary>
	/// Polls once per frame until checkService has run, so the purchase request is made only after
	/// billing support has been reported.
	/// </summary>
	private IEnumerator IBuyInApp() {
		while (!_isCheckingServiceFinished) {
			yield return null;
		}

		IABAndroid.purchaseProduct(ProductNameFullVersion);
	}

	private IEnumerator IRestoreInApp() {
		while (!_isCheckingServiceFinished) {
			yield return null;
		}

		IABAndroid.restoreTransactions();
	}
	
	public void FinishPurchased(string msg)
	{
        if (msg == ProductNameFullVersion )
		{
			InvokeRepeating("BuySuccses",1,0.1f);
		}
	}
    private void FailedPurchased(string msg)
    {
		waitInApp = false;
		bAktif = true;
    }
    private void CancelPurchased(string msg)
    {
		waitInApp = false;
		bAktif = true;
    }
	// End in app Billing
	void tombolInApp(IUIObject obj) {
		// Buy and Restore only start their coroutines here, leaving waitInApp set until a result
		// handler clears it; Later closes the panel at once, calls MaxiAds.setVisible(true) and
		// re-enables the game buttons.
		if (!waitInApp) {
			waitInApp = true;
			AudioSource iInstanSFX = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik",typeof(AudioSource)),new Vector3(0,0,-10 + 1000 * GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
			if( obj.gameObject == BtnBuy.gameObject) {
				StartCoroutine(IBuyInApp());
			}
			if( obj.gameObject == BtnLater.gameObject) 
			{
				SetVisibleFullVersion(false);
				prosesInApp = false;
				bAktif = true;	
				MaxiAds.setVisible (true);
				waitInApp = false;
			}
			if( obj.gameObject == BtnRestore.gameObject) {
				StartCoroutine(IRestoreInApp());
			}
		}
	}

    private void SetVisibleFullVersion(bool isvisible)
    {
		BgInApp.gameObject.active = isvisible;
		BtnBuy.gameObject.active = isvisible;
		BtnLater.gameObject.active = isvisible;
		BtnRestore.gameObject.active = isvisible;
    }
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Both bars move 576 units in opposite directions over 1 s after a 0.1 s delay, and each is
	/// destroyed by its own completion callback.
	/// </summary>
	void bukaMenu() {
		AnimatePosition.Do(menuBawah.gameObject, EZAnimation.ANIM_MODE.By, 
		                new Vector3(0, 0, 0), new Vector3(0, -576, 0), 
		                EZAnimation.linear, 1f, 0.1f, null,scrollBawah);
		AnimatePosition.Do(menuAtas.gameObject, EZAnimation.ANIM_MODE.By, 
		                new Vector3(0, 0, 0), new Vector3(0, 576, 0), 
		                EZAnimation.linear, 1f, 0.1f, null,scrollAtas);
		AudioSource iInstanSFX = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxBuka",typeof(AudioSource)),new Vector3(0,0,-1 + 1000 * GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
		GlobalDefines.Instance.CURRENTGAME	= "SelectMatch";
	}
	/// <summary>
	/// Reverses bukaMenu for Back: the bars that tombolKlik spawned 576 units out move back to the
	/// centre, and only the bottom bar's completion loads MenuUtama.
	/// </summary>
	void tutupMenu() {
		AnimatePosition.Do(menuBawah.gameObject, EZAnimation.ANIM_MODE.By, 
		                new Vector3(0, -576, 0),new Vector3(0, 0, 0),
		                EZAnimation.linear, 1f, 0.1f, null,tutupBawah);
		AnimatePosition.Do(menuAtas.gameObject, EZAnimation.ANIM_MODE.By, 
		                new Vector3(0, 576, 0), new Vector3(0, 0, 0), 
		                EZAnimation.linear, 1f, 0.1f, null);
		AudioSource iInstanSFX = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/sfxTutup",typeof(AudioSource)),new Vector3(0,0,-1 + 1000 * GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
	}
	void scrollAtas(EZAnimation anim) {
		Destroy(menuAtas.gameObject);
	}
	void scrollBawah(EZAnimation anim) {
		Destroy(menuBawah.gameObject);
	}
	
	/// <summary>
	/// Buttons are told apart by their GameObject name, so renaming a button in the scene
	/// disconnects its branch.
	/// </summary>
	void tombolKlik(IUIObject obj) {
		// jika in-app sedang berproses
		if(prosesInApp) {
			return;
		}
		// jika belum bernilai true
		if(!bAktif) {
			return;
		}
		
		// sudah tidak aktif !
		bAktif = false;
		
		AudioSource iInstanSFX = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/klik",typeof(AudioSource)),new Vector3(0,0,-10 + 1000 * GlobalDefines.Instance.MUTESFX),Quaternion.identity) as AudioSource;
		if (obj.name == "tblBack") {
			menuAtas = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User1",typeof(GameObject)),new Vector3(0,576,0),Quaternion.identity) as GameObject;
			menuBawah = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Menu/User0",typeof(GameObject)),new Vector3(0,-576,0),Quaternion.identity) as GameObject;
			Invoke("tutupMenu",0.1f);
		}
		if (obj.name == "tblAlphabets") {
			GlobalDefines.Instance.CURRENTGAME	= "GAlphabetic";
		}
		if (obj.name == "tblClassic") {
			GlobalDefines.Instance.CURRENTGAME	= "GClassic";
		}
		if (obj.name == "tblMatch3") {
			GlobalDefines.Instance.CURRENTGAME	= "GMatch3";
		}
		if (obj.name == "tblBlackCards") {
			GlobalDefines.Instance.CURRENTGAME	= "GBlackCard";
		}
		// In the free version this button opens the purchase panel instead; bAktif stays cleared,
		// so the game buttons remain blocked until Later or a purchase outcome sets it back.
		if(obj.name == "tblMonsterBattle") {
            if (!GlobalDefines.fullVersion)
            {
				SetVisibleFullVersion(true);
				MaxiAds.setVisible(false);
				return;
            }
			GlobalDefines.Instance.CURRENTGAME	= "SelectMonster";
		}
		// Apart from the early return above, any accepted press other than Back shrinks the screen
		// to zero over 0.1 s, and udahIlang then loads SelectType.
		if (obj.name != "tblBack") {
			// hilangkan dulu !
			AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.By, 
			                new Vector3(1, 1, 1), new Vector3( 0 , 0 ,0 ), 
			                EZAnimation.linear, 0.1f, 0f, null,udahIlang);
		}
	}
	void udahIlang(EZAnimation anim) {
		// tinggal delete saja
		Destroy(this.gameObject);
		// Ada pilihannya bukan ?
		Application.LoadLevel("SelectType");
	}
	void tutupBawah(EZAnimation anim) {
		// This is the value Start checks before spawning and opening the menu bars.
		GlobalDefines.Instance.CURRENTGAME	= "MenuUtama";
		Application.LoadLevel("MenuUtama");
	}
}
