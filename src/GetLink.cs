/*
 * Runs once at startup, one frame late: if the build is the free version and the purchase link is
 * not yet marked updated, it posts a request to GET_LINK_URL for the full version's purchase link;
 * otherwise the object just destroys itself. The form sends a fixed task, the product name and the
 * store name. A reply other than "none" or empty is stored in LINK_BUY_FULL. Every outcome of the
 * request sets UD_UPDATE_LINK_BUY to true and calls KillMe, so no retry follows while that flag
 * stays set.
 */
using UnityEngine;
using System.Collections;
		
public class GetLink : MonoBehaviour {

	private string linkValue = string.Empty;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("WaitAutorunAMoment");
		// Keeps the object alive across scene loads so the request coroutine can finish even if
		// the scene changes.
		DontDestroyOnLoad(this.gameObject);
	}
	
	private IEnumerator WaitAutorunAMoment()
	{
		// Waiting until the end of the first frame lets every other Start call of that frame run
		// before the global defines are read.
		yield return new WaitForEndOfFrame();
		
		if (Katalog_GlobalDefines.Instance.IS_FREE_VERSION
			&& Katalog_GlobalDefines.Instance.UD_UPDATE_LINK_BUY == false)
		{
			StartCoroutine( getLinkFullVersion() );
		}else if (! Katalog_GlobalDefines.Instance.IS_FREE_VERSION)
		{
			KillMe();
		}else if (Katalog_GlobalDefines.Instance.UD_UPDATE_LINK_BUY == true)
		{
			KillMe();
		}
	}
	
	private IEnumerator getLinkFullVersion()
	{
		
		WWWForm 		wwwSQL				= new WWWForm();
		
		wwwSQL.AddField("Task", "getLink");
		
		wwwSQL.AddField("KeyName", Katalog_GlobalDefines.Instance.PRODUCT_NAME);
		
		wwwSQL.AddField("Store", Katalog_GlobalDefines.Instance.STORE_NAME);
		
		WWW 			wwwReturnSQL		= new WWW(Katalog_GlobalDefines.Instance.GET_LINK_URL, wwwSQL);
		
		yield return wwwReturnSQL;
		
		if (wwwReturnSQL.error != null)
		{
			Katalog_GlobalDefines.Instance.UD_UPDATE_LINK_BUY = true;
			
			KillMe();
		}else{
			
			if (wwwReturnSQL.text == "none" || wwwReturnSQL.text == string.Empty)
			{
				Katalog_GlobalDefines.Instance.UD_UPDATE_LINK_BUY = true;
				
				KillMe();
			}else{
				linkValue = wwwReturnSQL.text;
				
				Katalog_GlobalDefines.Instance.LINK_BUY_FULL = linkValue;
				
				Katalog_GlobalDefines.Instance.UD_UPDATE_LINK_BUY = true;
				
				KillMe();
			}
			
		}

	}
	
	private void KillMe()
	{
		Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
