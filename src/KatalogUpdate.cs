/*
 * Refreshes the stored product data without building any UI. While buildSaveStructure is false,
 * step 0 checks it again every frame. Once it is set, connectToSQL runs, and a successful download
 * sets step 70, which loads the data. Step 71 then removes unidentified entries, clears the flag
 * and stops at -1.
 */
using UnityEngine;
using System.Collections;		
				
public class KatalogUpdate : Katalog_Base {
	
	private int urut = 0;
	

	
	/*new changes..*/
	public override IEnumerator connectToSQL()
	{
		yield return StartCoroutine( base.connectToSQL() );
		
		// If the request has no result or an error, no download starts and the step stays at -1.
		if (wwwReturnSQL != null)
		{
			if (wwwReturnSQL.error == null)
			{
				StartCoroutine(DownloadProductFile(wwwReturnSQL.text));
			}
		}
	}
	
	public override IEnumerator DownloadProductFile(string newHashCode)
	{	
		yield return StartCoroutine( base.DownloadProductFile(wwwReturnSQL.text) );
		urut	= 70;
	}

	
	// new changes
	void Update(){
		
		switch(urut)
		{
			case 0:
			
				if (buildSaveStructure)
				{
					StartCoroutine(connectToSQL());
					
					urut	= -1;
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
					
					urut = -1;
				}
			break;
		}
	}
}
