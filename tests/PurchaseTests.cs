/*
 * Checks purchases and ads by matching the "billing:" and "ads:" lines the plug-ins print. Paid
 * reads the billing manager's private static purchaseSucceededEvent by reflection and invokes it
 * with a product id, as a paid answer would. MatchSelection opens match selection over the main
 * menu for player 0. ToGame carries on through type selection into a game.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    /// <summary>
    /// The ads plug-in's Java class name, which prefixes the ads lines and whose static field is
    /// set in the interstitial test.
    /// </summary>
    const string Plugin = "com.Maximize.admobmaxi.ModulMaxiAds";

    static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    /// <summary>The billing service answers paid: the plug-in raises its purchase-succeeded event.</summary>
    static void Paid(string productId) =>
        ((Action<string>)typeof(IABAndroidManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))(productId);

    /// <summary>The main menu with match selection opened over it by player 0.</summary>
    static Play MatchSelection(bool keepFiles = false)
    {
        var play = new Play("MenuUtama", keepFiles);
        play.Run("wait 0.2", "tap User0/Tombol/sfTblPlay", "wait 1.2");
        return play;
    }

    /// <summary>From the main menu through match and type selection (two players) into a game.</summary>
    static Play ToGame(string button)
    {
        var play = MatchSelection();
        // Picks the first card-count and first player options, then waits 6 s so loading can
        // finish.
        play.Run("tap SelectMatch/" + button, "wait 0.2", "tap optJlhKartu0", "tap optPlayer0", "wait 6");
        return play;
    }

    [Fact]
    public void UnpaidThePanelLeavesMonsterBattleLockedForAnotherTryAndLaterBringsTheAdsBack()
    {
        var play = MatchSelection();
        // Opening the purchase panel hides the banner.
        Assert.Contains("HideAds", play.Run("tap SelectMatch/tblMonsterBattle", "wait 0.2"));
        Assert.Contains("BtnBuy", play.Run("show SelectMatch"));
        // An unpaid answer leaves the panel up; buying twice checks that another try is still
        // possible.
        Assert.Contains("billing: purchaseProduct fcb_full_version: not paid", play.Run("tap BtnBuy", "wait 0.2"));
        Assert.Contains("billing: purchaseProduct fcb_full_version: not paid", play.Run("tap BtnBuy", "wait 0.2"));
        Assert.Contains("billing: restoreTransactions: nothing to restore", play.Run("tap BtnRestore", "wait 0.2"));
        string shown = play.Run("show SelectMatch");
        Assert.Contains("Btn_Lock", shown);
        Assert.Contains("BgInApp", shown);
        // Nothing is unlocked: the isAH preference stays 0 and fullVersion stays false.
        Assert.Equal(0, PlayerPrefs.GetInt("isAH"));
        Assert.False(GlobalDefines.fullVersion);
        // Later closes the panel and shows the banner again, and the match stays locked.
        Assert.Contains("ShowAds", play.Run("tap BtnLater", "wait 0.1"));
        Assert.DoesNotContain("BgInApp", play.Run("show SelectMatch"));
        Assert.DoesNotContain("scene", play.Run("tap tblMonsterBattle", "wait 1"));
        Assert.DoesNotContain("exception", play.All);
    }

    [Fact]
    public void EveryFifthVisitThePanelShowsByItselfAndTheGamesWaitUntilLater()
    {
        var play = new Play("MenuUtama");
        play.Run("wait 0.2");
        // Four visits show no panel; the fifth opens it by itself and hides the ads.
        for (int visit = 1; visit < 5; visit++)
        {
            Assert.DoesNotContain("BgInApp", play.Run("tap User0/Tombol/sfTblPlay", "wait 1.2", "show SelectMatch"));
            Assert.Contains("scene MenuUtama", play.Run("tap SelectMatch/tblBack", "wait 1.3"));
        }
        Assert.Contains("HideAds", play.Run("tap User0/Tombol/sfTblPlay", "wait 1.2"));
        Assert.Contains("BgInApp", play.Run("show SelectMatch"));
        // While that panel is up, Classic is ignored until Later closes the panel.
        Assert.DoesNotContain("scene", play.Run("tap SelectMatch/tblClassic", "wait 1"));
        play.Run("tap BtnLater", "wait 0.1");
        Assert.Contains("scene SelectType", play.Run("tap SelectMatch/tblClassic", "wait 0.5"));
    }

    [Fact]
    public void PaidBuyUnlocksMonsterBattleAndTheFullVersionHoldsWithoutAds()
    {
        var play = MatchSelection();
        play.Run("tap SelectMatch/tblMonsterBattle");
        Assert.Contains("billing: purchaseProduct fcb_full_version", play.Run("tap BtnBuy", "wait 0.1"));
        // After the purchase-succeeded event, 1.2 s are enough for isAH to be set to 1 and the
        // lock to go.
        Paid("fcb_full_version");
        play.Run("wait 1.2");
        Assert.Equal(1, PlayerPrefs.GetInt("isAH"));
        string shown = play.Run("show SelectMatch");
        Assert.DoesNotContain("Btn_Lock", shown);
        Assert.DoesNotContain("BgInApp", shown);
        Assert.Contains("scene SelectType", play.Run("tap SelectMatch/tblMonsterBattle", "wait 0.5"));
        Assert.Equal("SelectMonster", GlobalDefines.Instance.CURRENTGAME);

        // A restart that keeps the files reads the full version back from the preferences, and the
        // new run prints no ads or billing line at all.
        play = MatchSelection(keepFiles: true);
        Assert.True(GlobalDefines.fullVersion);
        Assert.DoesNotContain("Btn_Lock", play.Run("show SelectMatch"));
        Assert.DoesNotContain("ads:", play.All);
        Assert.DoesNotContain("billing:", play.All);
    }

    [Fact]
    public void TheInAppObjectBuysAndRestoresUnpaidAndKillMeStopsTheService()
    {
        var play = new Play("SelectType");
        // Instance returns the same object each time, named "#InAppObj".
        MainScript_IAB iab = MainScript_IAB.Instance;
        Assert.Same(iab, MainScript_IAB.Instance);
        Assert.Equal("#InAppObj", iab.name);
        // buyInApp buys android.test.purchased; the unpaid answer leads to cancelPurchased while
        // the service stays started.
        iab.buyInApp(null);
        string bought = play.Run("wait 0.1");
        Assert.Contains("billing: purchaseProduct android.test.purchased: not paid", bought);
        Assert.Contains("cancelPurchased", bought);
        Assert.True(MainScript_IAB.isStartedServiceIAB);
        iab.restoreInApp(null);
        // killMe runs after the restore and stops the billing service. Unity's null comparison
        // then shows the object destroyed, and Instance makes a new one.
        iab.killMe();
        play.Run("wait 0.1");
        Assert.Contains("billing: restoreTransactions: nothing to restore\nbilling: stopBillingService", play.All);
        Assert.True(iab == null);
        Assert.NotSame(iab, MainScript_IAB.Instance);
    }

    [Fact]
    public void EachButtonOfTheBillingTestScreenReachesTheService()
    {
        var play = new Play("IABUIManager");
        Assert.Contains("billing: init", play.Run("wait 0.1"));
        // Each on-screen label must start exactly its billing call; Test Refund makes none.
        foreach (var (label, call) in new[] {
            ("Start Billing Services", "init"), ("Transaction Test", "restoreTransactions"),
            ("Purchase Full Product", "purchaseProduct test_buy_full"), ("Purchase 10 Coins", "purchaseProduct test_buy_10"),
            ("Test Purchase", "purchaseProduct android.test.purchased"), ("Restore Transactions", "restoreTransactions"),
            ("Stop Billing Service", "stopBillingService") })
            Assert.StartsWith("billing: " + call, play.Run("gui " + label));
        Assert.DoesNotContain("billing", play.Run("gui Test Refund"));
    }

    [Fact]
    public void TheMenuShowsTheBannerGamesHideItAndRequestInterstitialsUntilLockAds()
    {
        var play = ToGame("tblAlphabets");
        // The menu sets up the ads first, then the banner position, shows the banner and requests
        // an interstitial, in that order.
        Assert.Matches(@"setupAdsStatic\(\)(.|\n)*RightAds\(\)\n.*ShowAds\(\)\n.*RequestInterstitialAds\(\)", play.All);
        Assert.Contains("scene GAlphabetic\nads: " + Plugin + ".HideAds()", play.All);
        // In 20 s of play the game requests an interstitial twice.
        Assert.Equal(2, Count(play.Run("wait 20"), "RequestInterstitialAds"));
        Assert.Equal(0, MaxiAds.GetReadyInterstitialAds());
        // Readiness follows the plug-in's InterstitialAd_Ready field, but lockAds forces 0 and
        // stops any later ad call.
        new AndroidJavaClass(Plugin).SetStatic("InterstitialAd_Ready", 1);
        Assert.Equal(1, MaxiAds.GetReadyInterstitialAds());
        GlobalDefines.lockAds = true;
        Assert.Equal(0, MaxiAds.GetReadyInterstitialAds());
        Assert.DoesNotContain("ads:", play.Run("wait 20"));
    }

    [Fact]
    public void TheEndingShowsAnInterstitialASecondAfterItAppears()
    {
        var play = ToGame("tblClassic");
        play.Run("tap HowToPlay/tblSkip", "wait 3.5");
        // Four rounds are played out and replayed from the round panel; the fifth ends the game.
        for (int round = 1; round < 5; round++)
        {
            Table.PlayOut(play, 1);
            play.Run("wait 0.5", "tap sfBabak/Atas/tblPlay", "wait 3.5");
        }
        Table.PlayOut(play, 1);
        Assert.DoesNotContain("ShowInterstitialAds", play.All);
        // The interstitial is not shown when the ending appears, only within the second after it.
        Assert.Contains("ShowInterstitialAds", play.Run("wait 1"));
    }
}
