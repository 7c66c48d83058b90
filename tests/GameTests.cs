/*
 * Plays the card games through their scenes and checks the table by the text that show prints.
 * Table.Start loads a game, stores the settings that SelectType would, then skips the help slides
 * and the Ready-Go. Cards, Same, Open and Take read cards off that text and tap them for one side
 * of the table, and PlayOut repeats this until a round dialog appears. Each GameTests case builds
 * on these helpers to check scores, round and ending dialogs, pause and options, and the rules of
 * each game.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>A game as SelectType starts it, and a player who reads the cards off `show`.</summary>
static class Table
{
    /// <summary>Loads the game's scene with the card count (0-3) and opponent (0 the computer)
    /// stored, then skips HowToPlay and waits out Ready-Go.</summary>
    public static Play Start(string game, int jumlahKartu = 0, int player = 1, bool skip = true)
    {
        var play = new Play(game);
        // The settings are written after the scene is created and before any frame is run.
        GlobalDefines.lockGame = GlobalDefines.lockBabak = false;
        GlobalDefines.Instance.CURRENTGAME = game;
        GlobalDefines.Instance.JENISJUMLAHKARTU = jumlahKartu;
        GlobalDefines.Instance.JENISPLAYER = player;
        GlobalDefines.Instance.USERAKTIF = 0;
        if (skip) play.Run("wait 0.2", "tap HowToPlay/tblSkip", "wait 3.5");
        return play;
    }

    /// <summary>The cards on the table: name, picture, whether it lies closed, and the player it
    /// lies open for (-1 none).</summary>
    public static List<(string name, int pic, bool closed, int side)> Cards(Play play) =>
        Regex.Matches(play.Run("show"), @"(Kartu\d+) pos.*\n\s*Belakang frame=\d+ alpha=(\S+) .*\n\s*Depan frame=(\d+) alpha=(\S+) .*\n\s*Gambar frame=(\d+) alpha=(\S+)")
            .Select(m => (m.Groups[1].Value, int.Parse(m.Groups[5].Value), m.Groups[2].Value == "1" && m.Groups[6].Value == "0",
                m.Groups[4].Value == "1" ? int.Parse(m.Groups[3].Value) : -1)).ToList();

    /// <summary>n closed cards showing the same picture (pic, if given).</summary>
    public static string[] Same(Play play, int n, int pic = -1) =>
        Cards(play).Where(c => c.closed && (pic < 0 || c.pic == pic)).GroupBy(c => c.pic)
            .FirstOrDefault(g => g.Count() >= n)?.Take(n).Select(c => c.name).ToArray();

    /// <summary>Opens the cards for player 0 (tapped below their centre) or 1 (above).</summary>
    public static void Open(Play play, int player, params string[] cards)
    {
        // Every card is tapped first, and only then does a single 0.7-second wait follow, not one
        // wait per card.
        foreach (string c in cards) play.Run($"tap {c}/Belakang {(player == 0 ? -10 : 10)}");
        play.Run("wait 0.7");
    }

    public static void Take(Play play, int player, int sets, int n = 2)
    {
        for (int i = 0; i < sets; i++) Open(play, player, Same(play, n));
    }

    /// <summary>
    /// Gives the first quoted text in the shown subtree, or an empty string when there is none,
    /// because a failed match yields an empty group.
    /// </summary>
    public static string Text(Play play, string path) => Regex.Match(play.Run("show " + path), "text=\"(.*?)\"").Groups[1].Value;

    /// <summary>Player takes pairs of a Classic table until the round ends: the partner of a card
    /// left open for them first, then any pair; of the last two cards one.</summary>
    public static void PlayOut(Play play, int player)
    {
        // At most 100 turns; the loop stops once sfBabak or sfEnding appears at the start of a
        // line.
        for (int i = 0; i < 100 && !Regex.IsMatch(play.Run("show"), @"\n(sfBabak|sfEnding) "); i++)
        {
            var cards = Cards(play);
            // A closed card is preferred when its picture matches a card already open for this
            // player.
            string[] pick = cards.Where(c => c.closed && cards.Any(o => o.side == player && o.pic == c.pic)).Select(c => c.name).Take(1).ToArray();
            if (pick.Length == 0) pick = Same(play, 2)?.Take(cards.Count == 2 ? 1 : 2).ToArray();
            // When no pair is left to open, the loop waits 0.3 seconds and looks again.
            if (pick != null) Open(play, player, pick); else play.Run("wait 0.3");
        }
    }
}

public class GameTests
{
    [Fact]
    public void HowToPlayPagesThroughTheSlidesAndPlayStartsTheRound()
    {
        var play = Table.Start("GBlackCard", skip: false);
        // Prev on the first slide leaves slide 0, whose Prev button shows at half alpha.
        play.Run("wait 0.2", "tap HowToPlay/tblPrev", "wait 0.3");
        Assert.Matches(@"Slide texture=0 [^\n]*\n[^\n]*\n\s*tblNext frame[^\n]*\n\s*tblPrev frame=0 alpha=0.5 [^\n]*\n\s*tblPlay hidden", play.Run("show HowToPlay"));
        play.Run("tap HowToPlay/tblNext", "wait 0.3");
        Assert.Contains("tblPrev frame=0 alpha=1 ", play.Run("show HowToPlay"));
        play.Run("tap HowToPlay/tblNext", "wait 0.3");
        // The last slide hides Next and shows Play.
        Assert.Matches(@"Slide texture=2 [^\n]*\n[^\n]*\n\s*tblNext hidden[^\n]*\n[^\n]*\n\s*tblPlay frame", play.Run("show HowToPlay"));
        play.Run("tap HowToPlay/tblPrev", "wait 0.3");
        Assert.Matches(@"Slide texture=1 [^\n]*\n[^\n]*\n\s*tblNext frame[^\n]*\n[^\n]*\n\s*tblPlay hidden", play.Run("show HowToPlay"));
        play.Run("tap HowToPlay/tblNext", "wait 0.3", "tap HowToPlay/tblPlay", "wait 0.3");
        Assert.Contains("nothing at HowToPlay", play.Run("show HowToPlay"));
        // After Play the cards sit stacked at the origin behind the Ready-Go.
        Assert.Matches(@"Kartu0 pos=\(0,0,0\)(.|\n)*\nsfReadyGo", play.Run("show"));
        play.Run("wait 3.2");
        // 3.2 seconds later the cards have been dealt to their places, and the Ready-Go is gone.
        Assert.Matches(@"Kartu0 pos=\(-156,-246,0\)", play.Run("show"));
        Assert.DoesNotContain("sfReadyGo", play.Run("show"));
        // The default card count, 0, gives 16 closed cards, that is 8 pairs.
        Assert.Equal(16, Table.Cards(play).Count(c => c.closed));
    }

    [Fact]
    public void ClassicCountsPairsAndTheLastCardsGoToWhoeverOpensOne()
    {
        var play = Table.Start("GClassic");
        Table.Take(play, 0, 6);
        Table.Take(play, 1, 1);
        // Player 0 has taken 6 pairs and player 1 has taken 1, leaving 1 pair.
        Assert.Equal(("6", "1"), (Table.Text(play, "txtPlayer1"), Table.Text(play, "txtPlayer2")));
        // Opening one of the last two cards gives player 1 the final pair, 6 to 2, and an empty
        // table; player 0 wins the round.
        Table.Open(play, 1, Table.Same(play, 2)[0]);
        play.Run("wait 0.5");
        Assert.Empty(Table.Cards(play));
        Assert.Equal(("6", "2"), (Table.Text(play, "txtPlayer1"), Table.Text(play, "txtPlayer2")));
        Assert.Equal(("1", "0"), (Table.Text(play, "txtBabak0"), Table.Text(play, "txtBabak1")));
        Assert.Matches(@"sfBabak pos.*\n\s*Latar frame=0 .*\n\s*txtSkor text=""1""", play.Run("show sfBabak"));
    }

    [Fact]
    public void VsTheComputerItOpensCardsOnItsSideAndTheRoundIsPlayedOut()
    {
        // Card count 3 gives 28 cards, and opponent 0 is the computer.
        var play = Table.Start("GClassic", jumlahKartu: 3, player: 0);
        Assert.Equal(28, Table.Cards(play).Count);
        play.Run("wait 2");
        // The computer's 2 seconds leave a card open on side 1.
        Assert.Matches(@"Depan frame=1 ", play.Run("show"));
        Table.PlayOut(play, 0);
        play.Run("wait 0.5");
        // 28 cards make 14 pairs, and between them the two scores account for every one.
        Assert.Equal(14, int.Parse(Table.Text(play, "txtPlayer1")) + int.Parse(Table.Text(play, "txtPlayer2")));
        Assert.Contains("sfBabak", play.Run("show"));
    }

    [Fact]
    public void Match3TakesTriplesDealsTheTakenAgainAndEndsWhenTheTimeRunsOut()
    {
        // Card count 2 gives 24 cards.
        var play = Table.Start("GMatch3", jumlahKartu: 2);
        Assert.Equal(24, Table.Cards(play).Count);
        Table.Take(play, 0, 2, 3);
        // Two triples taken leave 18 closed cards.
        Assert.Equal(18, Table.Cards(play).Count(c => c.closed));
        Table.Take(play, 1, 1, 3);
        Assert.Equal(("2", "1"), (Table.Text(play, "txtPlayer1"), Table.Text(play, "txtPlayer2")));
        // The count is back to 24 closed cards, so the taken cards have been dealt again.
        Assert.Equal(24, Table.Cards(play).Count(c => c.closed));
        play.Run("wait 27");
        // A bar at 0.5 with 30 seconds left shows that the timer runs from 60.
        Assert.Matches(@"spWaktu0 value=0.5 [^\n]*\n[^\n]*\n\s*txtWaktu0 text=""30""", play.Run("show"));
        // 31 more seconds end the time, clear the table, and give player 0 the round at 2 to 1.
        string end = play.Run("wait 31", "show");
        Assert.Contains("txtWaktu0 text=\"0\"", end);
        Assert.Contains("txtWaktu1 text=\"0\"", end);
        Assert.Empty(Table.Cards(play));
        Assert.Equal(("1", "0"), (Table.Text(play, "txtBabak0"), Table.Text(play, "txtBabak1")));
        Assert.Matches(@"Latar frame=0 .*\n\s*txtSkor text=""1""", play.Run("show sfBabak"));
        // The last round is judged by its own scores: after three more won rounds a tie gives
        // another round, not the ending.
        for (int round = 2; round <= 5; round++)
        {
            // Each round starts from the dialog; 6 seconds cover the deal and the Ready-Go, and 61
            // seconds use up the timer.
            play.Run("tap sfBabak/Bawah/tblPlay", "wait 6");
            // Rounds 2 to 4 are won by player 0, for four in all; in round 5 nobody takes
            // anything, so it ends level.
            if (round < 5) Table.Take(play, 0, 1, 3);
            play.Run("wait 61");
        }
        Assert.Matches(@"\nsfBabak pos", play.Run("show"));
        Assert.DoesNotContain("exception", play.All);
    }

    [Fact]
    public void AlphabeticSpellsTheWordInOrderOnThePlayersBoard()
    {
        var play = Table.Start("GAlphabetic", jumlahKartu: 3);
        Assert.Equal(28, Table.Cards(play).Count);
        play.Run("wait 0.5");
        string board = play.Run("show");
        // The word is read from the black letters with a negative x, which are on player 0's side.
        string word = string.Concat(Regex.Matches(board, @"txtSoal text=""RGBA\(0.00, 0.00, 0.00, 1.00\)(\w)"" pos=\(-").Select(m => m.Groups[1].Value));
        Assert.Matches("^[A-Z]{3}$", word);
        for (int i = 0; i < word.Length; i++)
        {
            Assert.Equal(word[i].ToString(), Table.Text(play, "txtHuruf0"));
            // The picture number is the letter's code plus 18; for example, A (65) is picture 83.
            Table.Open(play, 0, Table.Same(play, 1, word[i] + 18));
            if (i < word.Length - 1)
                Assert.Equal(i + 1, Regex.Matches(play.Run("show"), @"txtSoal text=""RGBA\(1.00, 0.00, 0.00, 1.00\).*pos=\(-").Count);
        }
        play.Run("wait 0.5");
        Assert.Equal(("1", "0"), (Table.Text(play, "txtPlayer1"), Table.Text(play, "txtPlayer2")));
        Assert.Contains("Latar frame=0 ", play.Run("show sfBabak"));
    }

    [Fact]
    public void BlackCardFillsASlotForEachPairOfAcesAndThreeEndTheRound()
    {
        var play = Table.Start("GBlackCard", jumlahKartu: 1);
        Assert.Equal(20, Table.Cards(play).Count);
        // The loop stops after three pairs of aces, or after 200 turns at most.
        for (int aces = 0, i = 0; aces < 3 && i < 200; i++)
        {
            // Picture 113 is the ace; when no pair of aces is closed, any pair is opened instead.
            string[] pair = Table.Same(play, 2, 113);
            if (pair != null) aces++;
            Table.Open(play, 0, pair ?? Table.Same(play, 2));
            // Each pair of aces adds one sfWadah clone at x = 460.
            Assert.Equal(aces, Regex.Matches(play.Run("show"), @"sfWadah\(Clone\) .*pos=\(460,").Count);
        }
        play.Run("wait 2");
        Assert.Equal(("1", "0"), (Table.Text(play, "txtPlayer1"), Table.Text(play, "txtPlayer2")));
        Assert.Contains("Latar frame=0 ", play.Run("show sfBabak"));
        Assert.DoesNotContain("sfWadah", play.Run("show"));
    }

    [Fact]
    public void RoundDialogOptionsBackReturnsWithTheMusicAndMenuLeaves()
    {
        var play = Table.Start("GClassic");
        Table.PlayOut(play, 1);
        play.Run("wait 0.5");
        // Latar frame 1 marks player 1's win.
        Assert.Contains("Latar frame=1 ", play.Run("show sfBabak"));
        play.Run("tap sfBabak/Atas/tblOptions", "wait 0.2");
        // Options moves the game up to y = 1000 and stops the music.
        Assert.Matches(@"GClassic pos=\(0,1000,0\)(.|\n)*Options pos", play.Run("show"));
        Assert.False(GameObject.Find("BGMGame").GetComponent<AudioSource>().isPlaying);
        play.Run("tap Options/tblBack", "wait 1.2");
        Assert.Matches(@"GClassic pos=\(0,0,0\)(.|\n)*sfBabak pos=\(2000,0,0\)", play.Run("show"));
        Assert.DoesNotContain("\nOptions", play.Run("show"));
        Assert.True(GameObject.Find("BGMGame").GetComponent<AudioSource>().isPlaying);
        // Menu has not left after 1 second, but has after another 0.3.
        Assert.DoesNotContain("scene MenuUtama", play.Run("tap sfBabak/Atas/tblMenu", "wait 1"));
        Assert.Contains("scene MenuUtama", play.Run("wait 0.3"));
    }

    /// <summary>
    /// Joins the frame and alpha of every face and picture, so that any card turning over changes
    /// the string.
    /// </summary>
    static string Faces(Play play) => string.Join(" ", Regex.Matches(play.Run("show GClassic"), @"(Depan|Gambar) frame=\d+ alpha=\S+").Select(m => m.Value));

    [Fact]
    public void PauseStopsTimeAndTheComputerUntilResumeAndOptionsBackRestartsIt()
    {
        var play = Table.Start("GClassic", player: 0);
        play.Run("tap tblPause0", "wait 0.1");
        string still = Faces(play);
        // Taps on the other side's pause and options while paused open nothing more, so only one
        // overlay shows.
        play.Run("tap tblPause1", "tap tblOptions0", "wait 3");
        Assert.Equal(still, Faces(play));
        Assert.Single(Regex.Matches(play.Run("show"), @"\n(PAUSE|Options) pos"));
        play.Run("tap PAUSE/tblPlaySimbol1", "wait 3");
        // Resuming lets the computer turn cards again.
        Assert.NotEqual(still, Faces(play));

        // Opening Options on side 1 also stops the computer until Back is tapped.
        play.Run("tap tblOptions1", "wait 1");
        still = Faces(play);
        play.Run("wait 2");
        Assert.Equal(still, Faces(play));
        play.Run("tap Options/tblBack", "wait 3");
        Assert.NotEqual(still, Faces(play));

        play.Run("tap tblPause0", "wait 0.1", "tap PAUSE/tblMenu0");
        Assert.Contains("scene MenuUtama", play.Run("wait 1.3"));
    }

    [Fact]
    public void AfterFiveWonRoundsTheEndingShowsTheWinnerAndPlayStartsANewMatch()
    {
        var play = Table.Start("GClassic");
        for (int round = 1; round < 5; round++)
        {
            Table.PlayOut(play, 1);
            play.Run("wait 0.5");
            Assert.Equal(round.ToString(), Table.Text(play, "txtBabak1"));
            play.Run("tap sfBabak/Atas/tblPlay", "wait 3.5");
        }
        Table.PlayOut(play, 1);
        play.Run("wait 0.5");
        // After five rounds won by player 1, the ending shows texture 2 and a score of 0 to 5.
        Assert.Matches(@"sfEnding pos.*\n\s*Latar texture=2 .*\n\s*txtSkor0 text=""0"".*\n\s*txtSkor1 text=""5""", play.Run("show sfEnding"));
        play.Run("tap sfEnding/Atas/tblPlay", "wait 0.5");
        // Play on the ending starts a new match: round wins reset to 0 to 0 and the Ready-Go
        // returns.
        Assert.Equal(("0", "0"), (Table.Text(play, "txtBabak0"), Table.Text(play, "txtBabak1")));
        Assert.Contains("sfReadyGo", play.Run("show"));
    }

    [Fact]
    public void UnequalCardsStayOpenUntilTheNextOneThenTurnBack()
    {
        var play = Table.Start("GClassic");
        var cards = Table.Cards(play);
        var a = cards[0];
        // a, b and c3 have three different pictures, so neither opening can make a pair.
        var b = cards.First(c => c.pic != a.pic);
        var c3 = cards.First(c => c.pic != a.pic && c.pic != b.pic);
        Table.Open(play, 0, a.name, b.name);
        // The two unequal cards stay open, leaving 14 of the 16 closed.
        Assert.Equal(14, Table.Cards(play).Count(c => c.closed));
        Table.Open(play, 0, c3.name);
        var now = Table.Cards(play);
        // Opening c3 turns a and b back over while c3 stays open, and no score is given.
        Assert.Equal(new[] { true, true, false }, new[] { a.name, b.name, c3.name }.Select(n => now.Single(c => c.name == n).closed));
        Assert.Equal("0", Table.Text(play, "txtPlayer1"));
    }
}
