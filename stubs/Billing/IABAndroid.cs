// Stand-in for the Android in-app billing plug-in: IABAndroid (the calls) and IABAndroidManager (the
// object that raises the plug-in's events, a frame after the call). This build is unpaid: init
// reports billing supported, every purchase fails with the product id, a restore restores nothing.
// Each call prints a line `billing: ...` to the host's output.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
    static bool running;

    public static void init(string publicKey)
    {
        running = true;
        Print("init");
        IABAndroidManager.Post(() => IABAndroidManager.RaiseBillingSupported(true));
    }

    public static void purchaseProduct(string productId)
    {
        Print("purchaseProduct " + productId + (running ? ": not paid" : ": billing service not running"));
        IABAndroidManager.Post(() => IABAndroidManager.RaisePurchaseFailed(productId));
    }

    public static void testPurchaseProduct() { purchaseProduct("android.test.purchased"); }

    public static void restoreTransactions()
    {
        Print("restoreTransactions" + (running ? ": nothing to restore" : ": billing service not running"));
        if (running) IABAndroidManager.Post(IABAndroidManager.RaiseTransactionsRestored);
        else IABAndroidManager.Post(() => IABAndroidManager.RaiseTransactionRestoreFailed("billing service not running"));
    }

    public static void stopBillingService()
    {
        running = false;
        Print("stopBillingService");
    }

    static void Print(string line) { Engine.Print("billing: " + line); }
}

public class IABAndroidManager : MonoBehaviour
{
#pragma warning disable 67
    public static event Action<bool> billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent, purchaseCancelledEvent, purchaseFailedEvent, transactionRestoreFailedEvent;
    public static event Action transactionsRestoredEvent;
#pragma warning restore 67

    static IABAndroidManager s_instance;
    readonly List<Action> pending = new List<Action>();

    /// <summary>Raises an event on the next frame, as the plug-in's answers arrive.</summary>
    internal static void Post(Action raise)
    {
        if (s_instance == null)
        {
            GameObject go = new GameObject("IABAndroidManager");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<IABAndroidManager>();
        }
        s_instance.pending.Add(raise);
    }

    void Update()
    {
        List<Action> due = new List<Action>(pending);
        pending.Clear();
        foreach (Action raise in due)
        {
            try { raise(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal static void RaiseBillingSupported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }
    internal static void RaisePurchaseFailed(string productId) { if (purchaseFailedEvent != null) purchaseFailedEvent(productId); }
    internal static void RaiseTransactionsRestored() { if (transactionsRestoredEvent != null) transactionsRestoredEvent(); }
    internal static void RaiseTransactionRestoreFailed(string error) { if (transactionRestoreFailedEvent != null) transactionRestoreFailedEvent(error); }
}
