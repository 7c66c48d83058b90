/*
 * Builds the catalog of stored products that are not flagged productNews, skipping any entry whose
 * textField01 equals _Product_Name, with the same urut-driven steps as the prefab version but
 * without waiting on a visibility flag. After the rows are built, step 100 counts rows whose image
 * has been moved to z -5 by setKlikTombolLink and plays a loading animation on the others. Once
 * all rows are ready the step becomes 110, which matches no case. If brokenImage is set first,
 * step 120 shows the last frame on the rows that are not ready.
 */
using UnityEngine;
using System.Collections;		
				
public class KatalogScene : Katalog_Base {
	
	public static bool showKatalog = false;
	
	public AudioSource audioSFX;
	
	public GameObject scrollManager;
	
	private Katalog_UIMenu uiMenu;
	
	private int urut = 0;
	private int maxProduk = 0;
	
	//GUI
	private UIScrollList scrollList;
	
	private System.Collections.Generic.List<UIListButton> bt_productLink = new System.Collections.Generic.List<UIListButton>();
	private string pathCommon = "Maximize_Katalog/KatalogScene/";
	
	/*new changes..*/
	public override IEnumerator connectToSQL()
	{
		yield return StartCoroutine( base.connectToSQL() );
		
		// PROBLEM WITH CONNECTIVITY : 1 = CANT CONNECT
		//							   2 = NO CONNECTION
		int isConnectionProblem	= 0;
		if (wwwReturnSQL != null)
		{
			if (wwwReturnSQL.error == null)
			{
				StartCoroutine(DownloadProductFile(wwwReturnSQL.text));
			}else{
				isConnectionProblem	= 2;
			}
			
		}else{
			isConnectionProblem	= 1;
		}
		
		// Unlike the prefab version, the message is always shown here.
		if (isConnectionProblem > 0 && conProblem == null)
		{
			conProblem = (SpriteText)Instantiate(Resources.Load("Maximize_Katalog/ConnectionProblem", typeof(SpriteText)));
			
			conProblem.name	= "ConnectionProblem";
			conProblem.Text	= Katalog_Base.getErrorStatus(isConnectionProblem);
			conProblem.transform.parent		= GameObject.Find("Maximize_Katalog").transform;
			conProblem.transform.localPosition	= new Vector3(0f, 0f, -5f);
			
			conProblem.Hide(false);
		}
	}
	
	public override IEnumerator DownloadProductFile(string newHashCode)
	{	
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
		scrollList.ClearList(true);
		
		for (int jp=0; jp<Katalog_GameSaveLoad._StoreAppData.productList.Length; jp++)
		{
			// LINK tidak tampil
			if (Katalog_GameSaveLoad._StoreAppData.productList[jp].textField01 == _Product_Name) continue;
			
			if (Katalog_GameSaveLoad._StoreAppData.productList[jp].productNews == false)
			{
				dataProducts.Add(Katalog_GameSaveLoad._StoreAppData.productList[jp]);
				
				maxProduk++;
			}
		}
		
		if (maxProduk == 0) return;
		
		for (int jp=0; jp<maxProduk; jp++)
		{
			bt_productLink.Add((UIListButton)Instantiate(Resources.Load(pathCommon + "Product", typeof(UIListButton))));
			
			bt_productLink[jp].name = "product_"+ jp.ToString();
			products.Add(GameObject.Find(bt_productLink[jp].name + "/_ProductImage").GetComponent<exSprite>());
			judulGambar.Add("none");
			scrollList.AddItem(bt_productLink[jp]);
		}
		
		scrollList.touchScroll	= true;
		
		CekGambarDlu();
	}
	
	/// <summary>
	/// Wires the row's click handler and moves its image to z -5; step 100 reads that z value as
	/// the mark of a loaded row. An index out of range is swallowed by the empty catch.
	/// </summary>
	public void setKlikTombolLink(int index)
	{
		try
		{
			bt_productLink[index].SetValueChangedDelegate(klikTombolLink);
			products[index].transform.localPosition = new Vector3(products[index].transform.localPosition.x, products[index].transform.localPosition.y, -5f);
		}catch
		{
			
		}
	}
	
	private void init()
	{
		uiMenu = GameObject.Find("UIMenu/Controller").GetComponent<Katalog_UIMenu>();
		
		// new changes
		KatalogPrefab.showKatalog = false;
	}
	
	// new changes
	void Update(){
		
		switch(urut)
		{
			case 0:
	
				init();
				// Steps 50 and 55 each use one frame, so the fetch check at 60 runs on the fourth
				// Update.
				urut = 50;
				
			break;
			
			case 50:
			
				urut = 55;
			
			break;
			
			case 55:
				urut = 60;

			break;
			
			case 60:
				
				if (buildSaveStructure)
				{
					StartCoroutine(connectToSQL());
					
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
				if (isLoadDone())
				{
					removeAllUnidentifiedData();
					
					buildSaveStructure = false;
					
					urut = 80;
				}
			break;
			
			case 80:
				
				// Any exception while building is swallowed, and the step still moves on to 100.
				try
				{
					initPanelManager();
				}catch
				{
				
				}
				
				urut = 100;

			break;
			
			case 100:
			
				// The count restarts every frame, so rows marked ready later are picked up.
				int indexActive = 0;
				for (int jp=0; jp<maxProduk; jp++)
				{
					try
					{
						if (products[jp].transform.localPosition.z == -5f)
						{
							indexActive++;
						}else{
							// Called each frame for every row not yet ready; playLoading starts
							// the animation only when it is not already running.
							StartCoroutine(playLoading(GameObject.Find("Maximize_Katalog/ScrollManager/Mover/product_" + jp + "/_Loading").GetComponent<UIButtonMaxi>()));
						}
					}catch
					{
						
					}
				}
				
				// With zero products, indexActive and maxProduk are both 0, so the step goes
				// straight to 110.
				if(indexActive == maxProduk)
				{
					urut	= 110;

				}else if (brokenImage)
				{
					urut	= 120;
				}
			break;
			
			case 120:
				// This step has no exit, so it repeats every frame.
				for (int jp=0; jp<maxProduk; jp++)
				{
					try
					{
						if (products[jp].transform.localPosition.z == -5f)
						{
						}else{
							StartCoroutine(setAsBrokenImage(GameObject.Find("Maximize_Katalog/ScrollManager/Mover/product_" + jp + "/_Loading").GetComponent<UIButtonMaxi>()));
						}
					}catch
					{
						
					}
				}
			break;
		}
	}
	
	private IEnumerator playLoading(UIButtonMaxi loading)
	{
		yield return new WaitForEndOfFrame();
		
		// The animation starts only if the object still exists, is active and is not already
		// animating.
		if (loading && loading.gameObject.active && ! loading.IsAnimating())
		{
			loading.playAnimCode("main");
		}
		
	}
	
	private IEnumerator setAsBrokenImage(UIButtonMaxi brokenImage)
	{
		yield return new WaitForEndOfFrame();
		
		if (brokenImage && brokenImage.gameObject.active)
		{
			// Stops on frame getMaxFrame() - 1, the last frame counting from 0.
			brokenImage.gotoAndStop((brokenImage.getMaxFrame() - 1));
		}
	}
	
	void klikTombolLink(IUIObject obj){
		if (urut >= 60 && isEnableLink)
		{
			audioSFX.Play();
			
			doKlikTombolLink(obj);
		}
	}
}
