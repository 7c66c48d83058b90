/*
 * Builds and shows a scrolling catalog of the stored products flagged productNews, driven by the
 * step counter urut, which advances in Update. Step 0 goes to 50, which waits until showKatalog is
 * true and then moves to 60. At 60, if buildSaveStructure is set, connectToSQL runs and the
 * download's completion sets step 70; otherwise it jumps straight to 80. Steps 70 and 71 load the
 * data and wait for it, 80 builds the rows, and 90 sizes the input blocker. At 50 and 100, the
 * static showKatalog flag shows or hides scrollManager.
 */
using UnityEngine;
using System.Collections;		
				
public class KatalogPrefab : Katalog_Base {
	
	/// <summary>
	/// Static, so every instance and other classes share it; Update reads it each frame while the
	/// step is 50 or 100.
	/// </summary>
	public static bool showKatalog = false;
	
	public AudioSource audioSFX;
	
	public GameObject scrollManager;
	public Camera camera;
	public UIButtonMaxi blockInput;
	
	public TextAsset boldTextAsset;
	public Material boldMaterial;
	
	public static bool newNotification = false;
	
	private Katalog_UIMenu uiMenu;
	
	/// <summary>
	/// Step counter for Update: 0, 50, 60, 70, 71, 80, 90 and 100 have meaning, and -1 matches no
	/// case, so it idles while the download runs.
	/// </summary>
	private int urut = 0;
	/// <summary>
	/// Number of productNews entries found; it bounds the loop that builds rows and the parallel
	/// lists below.
	/// </summary>
	private int maxProduk = 0;
	
	//GUI
	private UIScrollList scrollList;
	
	/// <summary>
	/// These three text lists and bt_productLink are parallel: index jp in each belongs to row
	/// product_jp.
	/// </summary>
	private System.Collections.Generic.List<SpriteText>	tx_textField01	= new System.Collections.Generic.List<SpriteText>();
	
	private System.Collections.Generic.List<SpriteText>	tx_textField02	= new System.Collections.Generic.List<SpriteText>();
	
	private System.Collections.Generic.List<SpriteText>	tx_textField03	= new System.Collections.Generic.List<SpriteText>();
	
	private System.Collections.Generic.List<UIListButton> bt_productLink = new System.Collections.Generic.List<UIListButton>();
	private string pathCommon = "Maximize_Katalog/KatalogPrefab/";
	
	/*new changes..*/
	public override IEnumerator connectToSQL()
	{
		// The base request leaves its result in wwwReturnSQL, which is read below.
		yield return StartCoroutine( base.connectToSQL() );
		
		// PROBLEM WITH CONNECTIVITY : 1 = CANT CONNECT
		//							   2 = NO CONNECTION
		int isConnectionProblem	= 0;
		if (wwwReturnSQL != null)
		{
			if (wwwReturnSQL.error == null)
			{
				// Runs as a separate coroutine; its override sets the step to 70 when the download
				// finishes. On a connection problem the step stays at -1 and only the message
				// below is shown.
				StartCoroutine(DownloadProductFile(wwwReturnSQL.text));
			}else{
				isConnectionProblem	= 2;
			}
			
		}else{
			isConnectionProblem	= 1;
		}
		
		// The null check keeps a second message label from being made if this runs again.
		if (isConnectionProblem > 0 && conProblem == null)
		{
			conProblem = (SpriteText)Instantiate(Resources.Load("Maximize_Katalog/ConnectionProblem", typeof(SpriteText)));
			
			if (! showKatalog)
			{
				// Hidden while the catalog is closed.
				conProblem.Hide(true);
			}

			conProblem.name	= "ConnectionProblem";
			conProblem.Text	= Katalog_Base.getErrorStatus(isConnectionProblem);
			conProblem.transform.localScale	= new Vector3(0.75f, 0.75f, 1);
			// GameObject.Find returns null when no object has that name, which would make this
			// line throw.
			conProblem.transform.parent		= GameObject.Find("Maximize_Katalog").transform;
			conProblem.transform.localPosition	= new Vector3(25f, -30f, -5f);
		}
	}
	
	public override IEnumerator DownloadProductFile(string newHashCode)
	{	
		// When the base download finishes, step 70 lets Update load the product data.
		yield return StartCoroutine( base.DownloadProductFile(wwwReturnSQL.text) );
		urut	= 70;
	}
	
	/**
	 * Init the panel manager
	 *
	 */
	void initPanelManager()
	{
		scrollList = GameObject.Find("Maximize_Katalog/ScrollManager").GetComponent<UIScrollList>();
		// Empties the list before rows are added again.
		scrollList.ClearList(true);
		
		for (int jp=0; jp<Katalog_GameSaveLoad._StoreAppData.productList.Length; jp++)
		{
			if (Katalog_GameSaveLoad._StoreAppData.productList[jp].productNews == true)
			{
				dataProducts.Add(Katalog_GameSaveLoad._StoreAppData.productList[jp]);
				
				maxProduk++;
			}
		}
		
		// With no productNews entries, no rows are created; Update still moves on to steps 90 and
		// 100.
		if (maxProduk == 0) return;
		
		if (! showKatalog)
		{
			if (scrollManager.active)
			{
				scrollManager.SetActiveRecursively(false);
			}
		}
		
		for (int jp=0; jp<maxProduk; jp++)
		{
			// Each row is named product_jp so the GameObject.Find paths below, for example
			// "product_0/_TextField01", reach its children.
			bt_productLink.Add((UIListButton)Instantiate(Resources.Load(pathCommon + "Product", typeof(UIListButton))));
			
			bt_productLink[jp].name = "product_"+ jp.ToString();
			bt_productLink[jp].SetValueChangedDelegate(klikTombolLink);
			
			// textfield 01
			tx_textField01.Add(GameObject.Find(bt_productLink[jp].name + "/_TextField01").GetComponent<SpriteText>());
			// Each field starts with a two-character style prefix that is cut off for display; for
			// "B|Title" the text becomes "Title" and the bold font is applied, while any other
			// prefix keeps the default font. A field shorter than two characters makes Substring
			// throw.
			tx_textField01[jp].Text = dataProducts[jp].textField01.Substring("R|".Length);
			
			if ((dataProducts[jp].textField01.Substring(0, "R|".Length)) == "B|")
			{
				tx_textField01[jp].SetFont(boldTextAsset, boldMaterial);
			}
			
			// textfield 02	
			tx_textField02.Add(GameObject.Find(bt_productLink[jp].name + "/_TextField02").GetComponent<SpriteText>());
			tx_textField02[jp].Text = dataProducts[jp].textField02.Substring("R|".Length);
			
			if ((dataProducts[jp].textField02.Substring(0, "R|".Length)) == "B|")
			{
				tx_textField02[jp].SetFont(boldTextAsset, boldMaterial);
			}
			
			// textfield 03
			tx_textField03.Add(GameObject.Find(bt_productLink[jp].name + "/_TextField03").GetComponent<SpriteText>());
			tx_textField03[jp].Text = dataProducts[jp].textField03.Substring("R|".Length);
			
			if ((dataProducts[jp].textField03.Substring(0, "R|".Length)) == "B|")
			{
				tx_textField03[jp].SetFont(boldTextAsset, boldMaterial);
			}
			
			// When the second line has text, the three lines are spread out: the first moves up 5,
			// the second down 8.5 and the third down 6 in local units.
			if (tx_textField02[jp].Text != string.Empty)
			{
				tx_textField01[jp].transform.localPosition = new Vector3(tx_textField01[jp].transform.localPosition.x, tx_textField01[jp].transform.localPosition.y + 5f ,tx_textField01[jp].transform.localPosition.z);
				tx_textField02[jp].transform.localPosition = new Vector3(tx_textField02[jp].transform.localPosition.x, tx_textField02[jp].transform.localPosition.y - 8.5f ,tx_textField02[jp].transform.localPosition.z);
				tx_textField03[jp].transform.localPosition = new Vector3(tx_textField03[jp].transform.localPosition.x, tx_textField03[jp].transform.localPosition.y - 6f ,tx_textField03[jp].transform.localPosition.z);
			}
			

			products.Add(GameObject.Find(bt_productLink[jp].name + "/_ProductImage").GetComponent<exSprite>());
			// One "none" entry per row keeps judulGambar parallel to products.
			judulGambar.Add("none");
			
			scrollList.AddItem(bt_productLink[jp]);
		}
		
		CekGambarDlu();
	}
	
	private void init()
	{
		
	}
	
	// new changes
	void Update(){
		switch(urut)
		{
			case 0:
	
			init();
			// Step 50 moves on to 60 only once showKatalog is true; see the block at the end of
			// Update.
			urut = 50;
			
			break;
			
			case 60:
			
				if (buildSaveStructure)
				{
					StartCoroutine(connectToSQL());
					
					// -1 matches no case, so Update waits here until DownloadProductFile sets step
					// 70.
					urut	= -1;
					
				}else{
					
					urut	= 80;
					
				}
			break;
			
			case 70: 
			
				loadDataProducts();
				urut = 71;
				
			break;
			
			case 71:
			// Polled every frame until the loaded data is ready.
			if (isLoadDone())
			{
				removeAllUnidentifiedData();
				
				buildSaveStructure = false;
				
				urut = 80;
			}
			break;
			
			case 80:
			
				initPanelManager();
				
				scrollList.ScrollListTo(0.8f);
			
				urut = 90;
			break;
			
			case 90:
			
				// The blocker's collider is as wide as the list's viewable area and 100 units
				// tall, placed at y -80.
				blockInput.GetComponent<BoxCollider>().size = new Vector3(scrollList.viewableArea.x, 100f,  0f);
				blockInput.transform.localPosition = new Vector3(0f, -80f, -5f);
			
				urut = 100;
			break;
		}
		
		if (urut == 50 || urut == 100)
		{
			if(showKatalog)
			{
				if (! scrollManager.active)
				{
					scrollManager.SetActiveRecursively(true);
					
					// At step 50 the list may not be built yet, so scrollList can still be null
					// here.
					if (scrollList)
					{
						scrollList.ScrollListTo(0.66f);
					}
				}
				
				if (urut == 50)
				{
					urut = 60;
				}
				
				
			}else{
				
				if (scrollManager.active)
				{
					scrollManager.SetActiveRecursively(false);
				}
				
			}
		}
	}

	void klikTombolLink(IUIObject obj){
		// Clicks are ignored before step 60 or while isEnableLink is false.
		if (urut >= 60 && isEnableLink)
		{
			audioSFX.Play();
			
			doKlikTombolLink(obj);
		}
	}
}
