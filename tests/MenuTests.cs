/*
 * Runs the menu scenes end to end. Each test builds a Play at a starting scene and feeds it wait,
 * tap, key and show commands, then checks the printed text and the GlobalDefines singleton.
 * Building a Play resets the scripts' static fields and empties the save folder, so a new Play in
 * mid-test starts clean unless keepFiles carries the saved preferences over. Run returns only what
 * its own commands printed, while All holds everything printed since the Play was built.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Counts literal matches; Regex.Escape keeps the parentheses in text such as "User0(Clone)
    /// pos=(0," from being read as pattern syntax.
    /// </summary>
    static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    [Fact]
    public void TheWholeFlowRunsFromTheLogoToAClassicGameAgainstTheComputer()
    {
        var play = new Play("Logo");
        Assert.Contains("scene MenuUtama", play.Run("wait 7"));
        Assert.Contains("Tips", play.Run("show Maximize_Tips"));
        // "nothing at" means the closed tips dialog no longer exists 1.1 s later, not that it is
        // only hidden.
        Assert.Contains("nothing at", play.Run("tap Maximize_Tips/Background/Close", "wait 1.1", "show Maximize_Tips"));
        play.Run("tap User0/Tombol/sfTblPlay", "wait 0.2");
        Assert.Contains("scene SelectType", play.Run("tap SelectMatch/tblClassic", "wait 0.2"));
        // The player option's index is not stored as it is: optPlayer1 stores JENISPLAYER 0 here,
        // and optPlayer0 stores 1 in the type selection test.
        Assert.Contains("scene Loading", play.Run("tap optJlhKartu1", "tap optPlayer1", "wait 0.2"));
        Assert.Equal(1, GlobalDefines.Instance.JENISJUMLAHKARTU);
        Assert.Equal(0, GlobalDefines.Instance.JENISPLAYER);
        // Checks All rather than one Run result, so an exception printed at any point in the flow
        // so far fails the test.
        Assert.DoesNotContain("exception", play.All);
        // Loading hands over to GClassic between 5 and 5.5 s, which matches the timing checked in
        // the loading test.
        Assert.Contains("scene GClassic", play.Run("wait 5.5"));
    }

    [Fact]
    public void EachPlayersButtonsOpenTheirScreenOnceAndEscapeQuits()
    {
        var play = new Play("MenuUtama");
        // Player 1 presses Play before player 0 presses Options in the same batch, so only match
        // selection may open and USERAKTIF records player 1.
        play.Run("wait 0.2", "tap User1/Tombol/sfTblPlay", "tap User0/Tombol/sfTblOptions", "wait 1.2");
        string shown = play.Run("show");
        Assert.Contains("SelectMatch", shown);
        Assert.DoesNotContain("Options", shown);
        Assert.DoesNotContain("sfTblPlay", shown);
        Assert.Equal(1, GlobalDefines.Instance.USERAKTIF);
        // No scene loads, because match selection opens over the main menu scene.
        Assert.DoesNotContain("scene", play.Run("wait 1"));

        play = new Play("MenuUtama");
        play.Run("wait 0.2", "tap User0/Tombol/sfTblOptions", "wait 1.2");
        Assert.Contains("tblSound", play.Run("show Options"));
        Assert.Equal(0, GlobalDefines.Instance.USERAKTIF);

        play = new Play("MenuUtama");
        Assert.Contains("quit", play.Run("wait 0.2", "key Escape"));
        Assert.True(play.Host.Quit);
    }

    [Fact]
    public void MatchSelectionLeadsToTypesOrBackToTheMenuOnce()
    {
        var play = new Play("SelectMatch");
        Assert.Contains("scene SelectType", play.Run("wait 0.1", "tap tblClassic", "wait 0.2"));
        Assert.Equal("GClassic", GlobalDefines.Instance.CURRENTGAME);

        play = new Play("SelectMatch");
        // The second back tap must not start a second return: exactly one copy of each player
        // panel and one MenuUtama load are expected below.
        play.Run("wait 0.1", "tap tblBack", "tap tblBack", "wait 0.6");
        string shown = play.Run("show");
        Assert.Equal(1, Count(shown, "User0(Clone) pos=(0,-"));
        Assert.Equal(1, Count(shown, "User1(Clone) pos=(0,"));
        string after = play.Run("wait 0.6");
        // The menu scene loads once, between 0.6 and 1.2 s after the taps.
        Assert.Equal(1, Count(after, "scene MenuUtama"));
        Assert.Equal("MenuUtama", GlobalDefines.Instance.CURRENTGAME);
    }

    [Fact]
    public void MonsterBattleIsLockedWhileUnpaid()
    {
        var play = new Play("SelectMatch");
        // Btn_Lock marks the locked match. The buy button appears only after the locked match is
        // tapped, and even then no scene loads.
        Assert.Contains("Btn_Lock", play.Run("wait 0.1", "show SelectMatch"));
        Assert.DoesNotContain("BtnBuy", play.Run("show SelectMatch"));
        Assert.DoesNotContain("scene", play.Run("tap tblMonsterBattle", "wait 1"));
        string shown = play.Run("show SelectMatch");
        Assert.Contains("BgInApp", shown);
        Assert.Contains("BtnBuy", shown);
        // While the purchase panel is up, the Classic button does nothing either.
        Assert.DoesNotContain("scene", play.Run("tap tblClassic", "wait 1"));
        Assert.False(GlobalDefines.fullVersion);
    }

    [Fact]
    public void TypeSelectionHidesTheOpponentsUntilACountIsChosen()
    {
        var play = new Play("SelectType");
        Assert.Contains("optPlayer0 hidden", play.Run("wait 0.1", "show SelectType"));
        // optPlayer0 stays hidden until a card count is chosen, so tapping it before then leaves
        // JENISPLAYER at -1.
        Assert.DoesNotContain("scene", play.Run("tap optPlayer0", "wait 0.5"));
        Assert.Equal(-1, GlobalDefines.Instance.JENISPLAYER);
        Assert.DoesNotContain("hidden", play.Run("tap optJlhKartu3", "show SelectType"));
        Assert.Contains("scene Loading", play.Run("tap optPlayer0", "wait 0.2"));
        Assert.Equal(3, GlobalDefines.Instance.JENISJUMLAHKARTU);
        Assert.Equal(1, GlobalDefines.Instance.JENISPLAYER);

        play = new Play("SelectType");
        Assert.Contains("scene SelectMatch", play.Run("wait 0.1", "tap tblBack", "wait 0.2"));
    }

    [Fact]
    public void LoadingAddsTwoDotsASecondThenLoadsTheGame()
    {
        var play = new Play("Loading");
        // No dots appear in the first 1.5 s, then two a second: 2 at 2.5 s, 4 at 3.5 s, 6 at 4.5
        // s. The game scene is not loaded at 5.0 s and is loaded at 5.5 s.
        Assert.Equal(0, Count(play.Run("wait 1.5", "show"), "spBulat"));
        Assert.Equal(2, Count(play.Run("wait 1", "show"), "spBulat"));
        Assert.Equal(4, Count(play.Run("wait 1", "show"), "spBulat"));
        Assert.Equal(6, Count(play.Run("wait 1", "show"), "spBulat"));
        Assert.DoesNotContain("scene", play.Run("wait 0.5"));
        Assert.Contains("scene GClassic", play.Run("wait 0.5"));
    }

    [Fact]
    public void OptionsToggleAndKeepTheSoundsShowCreditsAndGoBackOnce()
    {
        var play = new Play("Options");
        play.Run("wait 0.2", "tap tblSound", "tap tblMusik", "wait 0.1");
        string shown = play.Run("show");
        Assert.Contains("tblSound frame=1", shown);
        // A sound that is off is shown by moving its audio object to z=999. A sound that is on
        // sits at z=-1.
        Assert.Contains("SFX pos=(0,0,999)", shown);
        Assert.Contains("BGMUmum pos=(0,0,999)", shown);

        // keepFiles keeps the stored preferences, so the off states must be read back on a fresh
        // start.
        var again = new Play("Options", keepFiles: true);
        string kept = again.Run("wait 0.2", "show");
        Assert.Contains("tblSound frame=1", kept);
        Assert.Contains("tblMusik frame=1", kept);
        Assert.Contains("SFX pos=(0,0,999)", kept);
        string toggled = again.Run("tap tblSound", "tap tblMusik", "show");
        Assert.Contains("tblSound frame=0", toggled);
        Assert.Contains("SFX pos=(0,0,-1)", toggled);
        Assert.Contains("BGMUmum pos=(0,0,-1)", toggled);

        play = new Play("MenuUtama");
        // Twenty seconds into the credits they are still shown and Options stays hidden.
        play.Run("wait 0.2", "tap User0/Tombol/sfTblOptions", "wait 1.2", "tap tblCredits", "wait 20");
        Assert.Contains("Credits pos", play.Run("show"));
        Assert.DoesNotContain("Options", play.Run("show"));
        // A Mouse0 press closes the credits and brings Options back.
        play.Run("key Mouse0", "wait 0.1");
        Assert.Contains("tblBack", play.Run("show Options"));
        Assert.DoesNotContain("Credits pos", play.Run("show"));
        // Two back taps again give a single set of player panels and a single menu load.
        play.Run("tap tblBack", "tap tblBack", "wait 0.5");
        Assert.Equal(1, Count(play.Run("show"), "User0(Clone)"));
        Assert.Contains("scene MenuUtama", play.Run("wait 1"));
        Assert.DoesNotContain("exception", play.All);
    }
}
