/*
 * A persistent singleton for Android in-app billing, created on first access to Instance. Awake
 * hooks checkService to the billing-supported event and then starts the service. checkService
 * records whether billing is supported, subscribes the purchase handlers only when it is, and then
 * sets _isCheckingServiceFinished. The UI callbacks buyInApp and restoreInApp start coroutines
 * that wait for that flag before buying ProductNameFullVersion or restoring transactions.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using SimpleJSON;

public class MainScript_IAB : MonoBehaviour {
	
	// in-app - androidmarket
	protected bool						_isCheckingServiceFinished = false;
	/// <summary>
	/// Static, so it is shared by all instances and exposed read-only through isStartedServiceIAB.
	/// </summary>
	protected static bool				_isStartedServiceIAB = false;
	protected string					PublicKey	= "YOUR_PUBLIC_KEY";
	// I have an unique product name for in-app billing
	protected string						ProductNameFullVersion = "android.test.purchased";
	
	
	protected static MainScript_IAB		instance		= null;
	
	public static MainScript_IAB 	Instance
	{
		get
		{
			if(instance == null)
			{
				// Loads the prefab "IAB/#InAppObj" from Resources and uses its MainScript_IAB
				// component as the singleton.
				GameObject go	= Instantiate( Resources.Load("IAB/#InAppObj") ) as GameObject;
				go.name			= "#InAppObj";
				instance		= go.GetComponent<MainScript_IAB>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}
	
	public static bool					isStartedServiceIAB
	{
		get{ return _isStartedServiceIAB; }
	}
	
	//----------
	
	public void Init()
	{}
	
	public void killMe()
	{
		IABAndroid.stopBillingService();
		
		instance = null;
		Destroy(gameObject);
	}
	
	private void Awake()
	{
        try
        {

            // start the billing service using the constructor

            IABAndroidManager.billingSupportedEvent += checkService;

            // The handler is attached before init is called, so the support result raised in
            // response is received.
            IABAndroid.init(PublicKey);

        }
        catch (System.Exception)
        {

            _isStartedServiceIAB = false;

        }
	}
	
	private void OnDestroy()
	{
		// Destroying the object also stops billing and clears instance, so the next access to
		// Instance creates a new object.
		killMe();
	}
	
	private void checkService( bool isEnable )
	{
		_isStartedServiceIAB	= isEnable;
		
		if( isEnable ){

			// listen for purchase events
			IABAndroidManager.purchaseSucceededEvent += successPurchased;
			IABAndroidManager.purchaseCancelledEvent += cancelPurchased;
			// The string overload of cancelPurchased handles cancel, failure and restore failure;
			// the transactions-restored event below binds to the parameterless overload.
			IABAndroidManager.purchaseFailedEvent += cancelPurchased;

			// listen for restored transactions event
			IABAndroidManager.transactionRestoreFailedEvent += cancelPurchased;
			IABAndroidManager.transactionsRestoredEvent += cancelPurchased;
		}
		
		_isCheckingServiceFinished	= true;
	}

	public void buyInApp(IUIObject obj) 
	{
		StartCoroutine( IBuyInApp() );
	}
	
	private IEnumerator IBuyInApp()
	{
		// Yields one frame at a time until checkService has run.
		while( !_isCheckingServiceFinished )
		{
			yield return null;
		}
		
		IABAndroid.purchaseProduct( ProductNameFullVersion );
	}
	
	public void restoreInApp(IUIObject obj) 
	{
		StartCoroutine( IRestoreInApp() );
	}
	
	private IEnumerator IRestoreInApp()
	{
		while( !_isCheckingServiceFinished )
		{
			yield return null;
		}
		
		IABAndroid.restoreTransactions();
	}

	void successPurchased( string msg )
	{
		// Only a message equal to ProductNameFullVersion is logged as a success.
		if( msg == ProductNameFullVersion ){

			print ("sukess In App Billing");
		}else{
		}
	}
	
	void cancelPurchased( string msg )
	{
		print("cancelPurchased");
	}
	
	void cancelPurchased()
	{
	}
    
	private void createBlurObj()
	{
	}
	
	void setTimeScale(EZAnimation anim)
	{
	}
	
	void clearBlurobj()
	{
	}
}
