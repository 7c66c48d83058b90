/*
 * Checks name entry, the ending screen and the leaderboard against the save list kept in
 * _GameSaveLoad. Save appends an entry with scores per game and writes the list. Reload rereads
 * the list, so checks made after it see only what was written. Saved lists name=score for one game
 * index, and Texts collects the quoted text values from show output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ScoreTests
{
    // The save list and the settings are statics the game keeps for its whole run: point them at
    // this player's folder.
    static Play Fresh(string scene, int players)
    {
        var play = new Play(scene);
        Reload();
        GlobalDefines.Instance.JENISPLAYER = players;
        return play;
    }

    static void Reload()
    {
        // Clearing _GameData first makes startCheck read the list again from this run's folder
        // instead of keeping the earlier list.
        _GameSaveLoad._GameData = null;
        _GameSaveLoad.startCheck();
    }

    static void Save(string name, params int[] scores)
    {
        var item = new SimpanStruktur.GameItems { namaUser = name };
        // Scores are set by game index; games not given keep the item's default.
        for (int i = 0; i < scores.Length; i++) item.gameState[i].skor = scores[i];
        _GameSaveLoad._GameData.Add(item);
        _GameSaveLoad.Save();
    }

    static string Saved(int game) =>
        string.Join(",", _GameSaveLoad._GameData.Select(g => g.namaUser + "=" + g.gameState[game].skor));

    static string Texts(string shown) =>
        string.Join(",", Regex.Matches(shown, "text=\"([^\"]+)\"").Select(m => m.Groups[1].Value));

    [Fact]
    public void NameEntrySavesTheShownScoreUnderTheTypedName()
    {
        var play = Fresh("InputNama", 0);
        Save("Ani", 4, 9);
        Save("Budi", 5, 3);
        // Typing before the keyboard opens (about 2 s in) prints "no keyboard is open" and changes
        // nothing.
        Assert.Contains("no keyboard is open", play.Run("wait 1.9", "type Budi"));
        Assert.Contains("txtInput text=\"Budi\"", play.Run("wait 0.1", "type Budi", "wait 0.1", "show InputNama"));
        // The ending buttons stay transparent (alpha 0) until the name dialog closes.
        Assert.Contains("tblMenu1 frame=0 alpha=0 ", play.Run("show sfEnding"));
        string shown = play.Run("tap tblOK", "wait 0.6", "show");
        Assert.DoesNotContain("InputNama", shown);
        Assert.Contains("tblMenu1 frame=0 alpha=1 ", shown);
        Assert.Contains("tblReplay2 frame=0 alpha=1 ", shown);
        Reload();
        // Budi's game-1 score becomes the shown 12, the same score a closed dialog saves as
        // "Player 1" below, while game 0 keeps Budi's 5.
        Assert.Equal("Ani=9,Budi=12", Saved(1));
        Assert.Equal("Ani=4,Budi=5", Saved(0));
    }

    [Fact]
    public void TwoPlayersGetADialogEachThenTheEndingButtons()
    {
        var play = Fresh("InputNama", 1);
        // Closing the first dialog without a name saves the score as "Player 1", and the buttons
        // stay hidden until the second player's dialog is done.
        Assert.Contains("tblMenu1 frame=0 alpha=0 ", play.Run("wait 2", "tap tblClose", "wait 0.6", "show"));
        Assert.Equal("Player 1=12", Saved(1));
        play.Run("wait 1.5", "type Cici", "wait 0.1", "tap tblOK", "wait 0.6");
        Assert.Contains("tblMenu1 frame=0 alpha=1 ", play.Run("show"));
        Assert.Contains("nothing at InputNama", play.Run("wait 2", "show InputNama"));
        Reload();
        Assert.Equal("Player 1=12,Cici=7", Saved(1));
    }

    [Fact]
    public void EndingShowsTheResultAndItsButtonsLeave()
    {
        var play = Fresh("InputNama", 0);
        play.Run("wait 0.1");
        skEnding end = GameObject.Find("sfEnding").GetComponent<skEnding>();
        Assert.Contains("spWonLose1 hidden", play.Run("show sfEnding"));
        // Each tuple gives JENISPLAYER, the winner passed to setEnding, and the expected frames of
        // spWonLose1 and spWonLose2 as two digits.
        foreach (var (players, winner, frames) in new[] { (0, 0, "04"), (0, 1, "13"), (1, 0, "01"), (1, 1, "10"), (1, 2, "22") })
        {
            GlobalDefines.Instance.JENISPLAYER = players;
            end.setEnding("GClassic", winner);
            string shown = play.Run("wait 0.1", "show sfEnding");
            Assert.Contains("spWonLose1 frame=" + frames[0] + " ", shown);
            Assert.Contains("spWonLose2 frame=" + frames[1] + " ", shown);
        }
        // setEnding puts the ending texture named after the game it was given.
        Assert.Equal("GClassic", end.renderer.material.mainTexture.name);
        Assert.Contains("scene MenuUtama", play.Run("tap tblMenu2", "wait 0.1"));
        // Starts InputNama again on the same Host so each ending button can be tried from a fresh
        // ending.
        play.Host.Start("InputNama");
        Assert.Contains("scene SelectMatch", play.Run("wait 0.1", "tap tblSelectMatch1", "wait 0.1"));
        play.Host.Start("InputNama");
        string replay = play.Run("wait 0.1", "tap tblReplay1", "wait 0.1", "show sfEnding");
        // Replay removes the ending without loading any scene.
        Assert.Contains("nothing at sfEnding", replay);
        Assert.DoesNotContain("scene", replay);
    }

    [Fact]
    public void LeaderBoardListsEachGamesScoresAndItsTabsComeForward()
    {
        var play = Fresh("LeaderBoard", 0);
        // Scores of -1, and games left unset, are not listed, but a score of 0 is: Budi appears
        // only in game 2.
        Save("Ani", 5, -1, 2);
        Save("Budi", -1, -1, 0);
        Save("Cici", 7);
        play.Run("wait 0.1");
        Assert.Equal("Ani,Cici", Texts(play.Run("show tabGame0/scNama")));
        Assert.Equal("5,7", Texts(play.Run("show tabGame0/scSkor")));
        Assert.Equal("Ani,Budi", Texts(play.Run("show tabGame2/scNama")));
        Assert.Equal("", Texts(play.Run("show tabGame1")));
        // The tapped tab comes forward to z 300 and tab 0 goes back to 500.
        string shown = play.Run("tap tchTab3", "show");
        Assert.Contains("tabGame3 pos=(0,0,300)", shown);
        Assert.Contains("tabGame0 pos=(0,0,500)", shown);
        // Both the back button and Escape return to Options.
        Assert.Contains("scene Options", play.Run("tap tblBack", "wait 0.2"));
        play.Host.Start("LeaderBoard");
        Assert.Contains("scene Options", play.Run("wait 0.1", "key Escape"));
    }

    [Fact]
    public void SavedThenLoadedGivesTheSameList()
    {
        Fresh("LeaderBoard", 0);
        Save("Ani", 5, -1, 2, 8, 1);
        Save("Budi", 3);
        // Compares all five games' scores before and after a reload, so saving and loading must
        // give back the same list.
        string[] saved = Enumerable.Range(0, 5).Select(Saved).ToArray();
        Reload();
        Assert.Equal(saved, Enumerable.Range(0, 5).Select(Saved).ToArray());
    }
}
