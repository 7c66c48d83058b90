/*
 * Static wrapper that forwards banner and interstitial ad commands to one Android Java class
 * through AndroidJavaClass static calls. Init must run first: it creates the banner handle, sets
 * AdmobAvailable and then calls InitInterstitialAds. Every later command checks its availability
 * flag, the platform and GlobalDefines.lockAds, and does nothing unless all three allow it.
 * ShowBuyFullVersion touches no Java code and only counts calls.
 */
using UnityEngine;
using System.Runtime;
using System.Xml.Serialization;



public class MaxiAds
{
	public static AndroidJavaClass InterstitialJavaClass;
    public static AndroidJavaClass adMobJavaClass = null;
    /// <summary>
    /// Set to true once the Java handle exists and never reset, so setup runs at most once per
    /// process.
    /// </summary>
    static bool AdmobAvailable = false;
    static bool InterstitialAvailable = false;
    
	// Use this for initialization
    public static void Init()
    {
        if (AdmobAvailable == false)
        {

            if (IsAndroid())
            {
				// The lock is checked before the flag is set, so a locked Init leaves
				// AdmobAvailable false and a later call can still initialize.
				if (GlobalDefines.lockAds)
	            return;
				
                adMobJavaClass = new AndroidJavaClass("com.Maximize.admobmaxi.ModulMaxiAds");
                adMobJavaClass.CallStatic("setupAdsStatic");

                Resolution Screen = UnityEngine.Screen.currentResolution;
                // The screen height is written as a string into the Java static field before
                // ScalePhone is invoked.
                adMobJavaClass.SetStatic("BannerScale",Screen.height.ToString());
                adMobJavaClass.CallStatic("ScalePhone");
                AdmobAvailable = true;
				
				InitInterstitialAds();
            }
        }
    }
	
	/// <summary>
	/// Returns true on every fifth unlocked call: with cntBuyShow at 4 the call raises it to 5,
	/// resets it to 0 and returns true. Locked calls do not advance the counter.
	/// </summary>
	public static bool ShowBuyFullVersion()
	{
		if (GlobalDefines.lockAds)
            return false;
		
		GlobalDefines.cntBuyShow++;
		if(GlobalDefines.cntBuyShow >= 5)
		{
			GlobalDefines.cntBuyShow = 0;
			return true;
		}
		
		return false;
	}
	
	public static void InitInterstitialAds() {
        if (InterstitialAvailable == false) {
            if (IsAndroid()) {	
				if (GlobalDefines.lockAds)
	            return;
				
				// This is a separate handle to the same Java class name that Init uses for the
				// banner.
				InterstitialJavaClass = new AndroidJavaClass("com.Maximize.admobmaxi.ModulMaxiAds");
				InterstitialAvailable = true;
				InterstitialJavaClass.CallStatic("InitInterstitialAds");
			}
		}
	}
	
	public static void RequestInterstitialAds() {
		if (InterstitialAvailable && IsAndroid()) {	
			if (GlobalDefines.lockAds)
            	return;
			
			InterstitialJavaClass.CallStatic("RequestInterstitialAds");
		}
	}

	public static void ShowInterstitialAds() {
		if (InterstitialAvailable && IsAndroid()) {	
			if (GlobalDefines.lockAds)
            	return;
			
			InterstitialJavaClass.CallStatic("ShowInterstitialAds");
		}
            
	}

	/// <summary>
	/// Maps any positive Java value to 1 and everything else to 0. It also returns 0 when ads are
	/// unavailable, locked or not on Android.
	/// </summary>
	public static int GetReadyInterstitialAds() {
		
		if (!InterstitialAvailable || !IsAndroid() || GlobalDefines.lockAds)
            return 0;
		
		int state = InterstitialJavaClass.GetStatic<int>("InterstitialAd_Ready");
		
		if(state > 0)
			return 1;
		else
			return 0;
            
	}
	
    public static void setVisible(bool isVisible)
    {
        if (AdmobAvailable && IsAndroid())
        {
			if (GlobalDefines.lockAds)
            	return;
			
            if (isVisible)
            {
                adMobJavaClass.CallStatic("ShowAds");
            }
            else
            {
                adMobJavaClass.CallStatic("HideAds");
            }
        }
    }

    /// <summary>
    /// Codes: 0 is centre, 1 is left and 2 is right. Any other value is ignored.
    /// </summary>
    public static void SetAlligment(int mAlligment)
    {
 
         if (AdmobAvailable && IsAndroid())
        {
			if (GlobalDefines.lockAds)
            	return;
			
            if (mAlligment == 0)
            {
                adMobJavaClass.CallStatic("CenterAds");
            }
            else if (mAlligment == 1)
            {
                adMobJavaClass.CallStatic("LeftAds");
            }
            else if (mAlligment == 2)
            {
                adMobJavaClass.CallStatic("RightAds");
            }
        }
      
    }
	
    public static void SetGravityBottom(bool value)
    {
 
        if (AdmobAvailable && IsAndroid())
        {
			if (GlobalDefines.lockAds)
            	return;
			
            // True moves the banner to the bottom and false moves it to the top.
            if (value)
            {
                adMobJavaClass.CallStatic("BottomAds");
            }
            else
            {
                adMobJavaClass.CallStatic("TopAds");
            }
        }
    }
    
    public static bool IsAndroid()
    {
         if (Application.platform == RuntimePlatform.Android)
            return true;
         else
             return false;
    }
}
