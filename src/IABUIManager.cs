using UnityEngine;

public class IABUIManager : MonoBehaviour {
	
	// put your public key here
	private bool isNotPurchased = false;
	string key = "YOUR_PUBLIC_KEY";
	
	// Use this for initialization
	void Start () {
		
		if (!isNotPurchased)
		{
			// start the billing service using the constructor
			IABAndroid.init( key );
		
			// listen for purchase events
			IABAndroidManager.purchaseSucceededEvent += successPurchased;
			IABAndroidManager.purchaseFailedEvent += successFailed;

			// listen for restored transactions event
			IABAndroidManager.transactionsRestoredEvent += restoredEvent;
			IABAndroidManager.transactionRestoreFailedEvent += failedRestoredEvt;

			// listen for billing supported event
			IABAndroidManager.billingSupportedEvent += TestService;
		}
	}
	
	void TestService( bool isEnable )
	{
	}
	
	void failedRestoredEvt( string err )
	{
	}
	
	private void successFailed( string error )
	{
	}
	
	private void restoredEvent()
	{
	}
	
	void successPurchased( string str )
	{
	}
	
	private void OnGUI()
	{
			
		// shift down for buttons on left
		float left = 5f;
		float top = 5f;

		// button size depends on the screen size
		float bw = Screen.width >= 800 || Screen.height >= 800 ? 320 : 160;
		float bh = Screen.width >= 800 || Screen.height >= 800 ? 80 : 40;
		float space = bh + 5f;

		// add a top space
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Start Billing Services" ) )
		{

			IABAndroid.init( key );
		}
			
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Transaction Test" ) )
		{
			IABAndroid.restoreTransactions();
		}
			
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Purchase Full Product" ) )
		{
			IABAndroid.purchaseProduct( "test_buy_full" );
		}
			
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Purchase 10 Coins" ) )
		{
			IABAndroid.purchaseProduct( "test_buy_10" );
		}
			
		left = Screen.width - bw - 5f;
		top = 5f;
		
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Test Purchase" ) )
		{
			IABAndroid.testPurchaseProduct();
		}
			
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Test Refund" ) )
		{
		}
		
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Restore Transactions" ) )
		{
			IABAndroid.restoreTransactions();
		}
			
		if( GUI.Button( new Rect( left, top += space, bw, bh ), "Stop Billing Service" ) )
		{
			IABAndroid.stopBillingService();
		}
	}
}
