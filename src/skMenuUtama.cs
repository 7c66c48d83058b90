/*
 * Sets up the main menu: it reads the purchase flag, resets the menu lock, keeps one persistent
 * music object and starts ads. It also drives a news button that slides its panel open or closed.
 * udahKlik is reset here and claimed by the play and options buttons, so only one of them changes
 * scene.
 */
using UnityEngine;

public class skMenuUtama : MonoBehaviour {
	public exSprite[] sfLatar;
	protected GameObject sfDialog;
	protected GameObject sfGame;
	protected UIManager uim;
	public bool udahKlik;
	
	private bool showNews;
	private bool enableKlik = true;
	public UIButtonMaxi tombolNews;
	public UIButton BtnMoreGames;

	// Use this for initialization
	void Start () {
		#region IAP

		// The key defaults to 0, and only a stored 1 turns on lockAds and fullVersion.
		if (!PlayerPrefs.HasKey("isAH")) PlayerPrefs.SetInt("isAH", 0);
		
		if (PlayerPrefs.GetInt("isAH") == 1)
		{
			GlobalDefines.lockAds = true;
			GlobalDefines.fullVersion = true;
		}
		else
		{
			GlobalDefines.lockAds = false;
			GlobalDefines.fullVersion = false;
		}
		
		#endregion

		// The play and options buttons set lockMenu when clicked, so clearing it here lets them
		// work again after returning to this scene.
		GlobalDefines.lockMenu = false;

        if (GameObject.Find("BGMGame") != null)
        {
            Destroy(GameObject.Find("BGMGame").gameObject);

        }

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		uim = GameObject.Find("UIManager").GetComponent<UIManager>();

		if(Katalog_Base.doUpdateNews){
			if (Katalog_Base.isAnyNewsUpdate()) {
				tombolNews.playAnimCode("main");
			}
		}

		KatalogPrefab.showKatalog = false;
		
		if(Katalog_Base.showTipsDialog){
			Instantiate( Resources.Load(TipsDialog.pathCommon + "Maximize_Tips") ).name = "Maximize_Tips";
		}

		tombolNews.SetValueChangedDelegate(klikTombol);		
		BtnMoreGames.AddValueChangedDelegate(goMoreGames);

		// BGMUmum survives scene loads, so it is created once and later only repositioned. Its z
		// is -1, plus 1000 when MUTEMUSIK is 1.
		if (!GameObject.Find("BGMUmum")) {
			GameObject sBGMUmum = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/Suara/BGMUmum", 
				typeof(GameObject)), new Vector3(0,0,-1 + (1000 * GlobalDefines.Instance.MUTEMUSIK)), 
				Quaternion.identity) as GameObject;
			sBGMUmum.name = "BGMUmum";
			DontDestroyOnLoad(sBGMUmum);
		} else {
			GameObject.Find("BGMUmum").transform.position = new Vector3(0, 0, -1 + 
				(1000 * GlobalDefines.Instance.MUTEMUSIK));
		}
		
		if (!GameObject.Find("sfLakom")) {
			GameObject sLakom = Instantiate(Resources.Load("BELVAVIA_FlipCardBattle/Common/sfLakom", 
				typeof(GameObject)), new Vector3(0,0,0), Quaternion.identity) as GameObject;
		}
		
		udahKlik = false;

		MaxiAds.Init();
		MaxiAds.SetAlligment(2);
		MaxiAds.setVisible(true);
		MaxiAds.RequestInterstitialAds();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		if (TipsDialog.isDestroy) {
			TipsDialog.isDestroy = false;
		}
	}

	private void goMoreGames(IUIObject obj){
		if (GameObject.Find("BGMUmum") != null){ 
			// Moves the music to z -900, plus 1000 when MUTEMUSIK is 1, before loading the
			// catalogue scene.
			GameObject.Find("BGMUmum").transform.position = new Vector3(0f,0f,-900 + (1000 * GlobalDefines.Instance.MUTEMUSIK));
		}
		
		KatalogPrefab.showKatalog = false;
		Application.LoadLevel("KatalogScene");
	}

	private void klikTombol(IUIObject obj){
		if (Katalog_Base.doUpdateNews) {
			Katalog_Base.doUpdateNews = false;
			tombolNews.gotoAndStop(0);

			// Stores the date of each product up to the first one without news, where the loop
			// stops.
			if(Katalog_Base.newsUpdate){
				for (int i=0; i < Katalog_GameSaveLoad._StoreAppData.productList.Length; i++){
					if(Katalog_GameSaveLoad._StoreAppData.productList[i].productNews){
						PlayerPrefs.SetString("ProductDate["+i+"]", Katalog_GameSaveLoad._StoreAppData.productList[i].productDate);
					}else break;
				}

				Katalog_Base.newsUpdate = false;	
			}

		}

		// enableKlik blocks new toggles until moveFinished runs. Opening slides the button to y
		// 322; closing slides it to y 455 and hides the catalogue at once.
		if(enableKlik){
			showNews = !showNews;
			if(showNews){
				AnimatePosition.Do(obj.gameObject,EZAnimation.ANIM_MODE.To, new Vector3(obj.transform.localPosition.x,322f, obj.transform.localPosition.z), EZAnimation.spring, 0.5f,0f,null,moveFinished);
			}else{
				AnimatePosition.Do(obj.gameObject,EZAnimation.ANIM_MODE.To, new Vector3(obj.transform.localPosition.x,455f, obj.transform.localPosition.z), EZAnimation.spring, 0.5f,0f,null,moveFinished);

				KatalogPrefab.showKatalog = false;
				Katalog_Base.hideConProblem(true);
			}
			enableKlik = false;
		}
	}


	private void moveFinished(EZAnimation obj){
		// The catalogue appears only after the opening slide ends.
		if(showNews){
			KatalogPrefab.showKatalog = true;
			Katalog_Base.hideConProblem(false);
		}
		enableKlik = true;
	}
}
