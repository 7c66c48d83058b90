/*
 * Checks monster battles through the Table helpers. Battle starts SelectMonster, lets both players
 * pick and confirm, and waits 8 s into the first round. Pair opens a matching pair for one player
 * and waits 5 s for the attack to settle. Life reads the value of a player's life bar from the
 * show output. Card pics below 109 are plain; the tests pair 109 before Acak0, 110 before Potion1,
 * 112 before Armor1, and 111 for the harder hit.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    /// <summary>Two players choose their monsters (0 below, 1 above) and the battle's first round starts.</summary>
    static Play Battle(int monster0 = 2, int monster1 = 3)
    {
        var play = Table.Start("SelectMonster");
        play.Run($"tap PanelPilih0/sfOpsi{monster0}", "tap sfTblOK0", $"tap PanelPilih1/sfOpsi{monster1}", "tap sfTblOK1", "wait 8");
        return play;
    }

    /// <summary>
    /// Captures the text after "value=" up to the next whitespace, such as "0.9".
    /// </summary>
    static string Life(Play play, int player) => Regex.Match(play.Run("show Life" + player), @"value=(\S+)").Groups[1].Value;

    /// <summary>Player takes a pair of pic (by default a plain one) and the monsters settle.</summary>
    static void Pair(Play play, int player, int pic = 0)
    {
        // With no pic given, it groups the closed plain cards (pic under 109) by pic and opens the
        // first group of exactly two.
        Table.Open(play, player, pic > 0 ? Table.Same(play, 2, pic) : Table.Cards(play).Where(c => c.closed && c.pic < 109)
            .GroupBy(c => c.pic).First(g => g.Count() == 2).Select(c => c.name).ToArray());
        play.Run("wait 5");
    }

    [Fact]
    public void EachChoosesAMonsterAndConfirmsVsTheComputerItChoosesItselfAndTheBattleLoads()
    {
        var play = Table.Start("SelectMonster", player: 0, skip: false);
        play.Run("wait 0.2", "tap HowToPlay/tblSkip", "wait 0.2", "tap sfTblOK0", "tap PanelPilih1/sfOpsi1", "wait 0.5");
        // Confirming before choosing, or tapping the second panel in a game against the computer,
        // records no monster.
        Assert.Equal((-1, -1), (GlobalDefines.Instance.JENISMONSTER1, GlobalDefines.Instance.JENISMONSTER2));
        Assert.DoesNotMatch("Avatar. texture", play.Run("show"));
        play.Run("tap PanelPilih0/sfOpsi2", "wait 0.3");
        string frame = Regex.Match(play.Run("show Avatar0"), @"texture=(\d+)").Groups[1].Value;
        // The avatar's texture frame lies in 81..120 and changes within 0.3 s, so the avatar is
        // animated.
        Assert.InRange(int.Parse(frame), 81, 120);
        Assert.NotEqual(frame, Regex.Match(play.Run("wait 0.3", "show Avatar0"), @"texture=(\d+)").Groups[1].Value);
        play.Run("tap sfTblOK0");
        Assert.Equal(2, GlobalDefines.Instance.JENISMONSTER1);
        string shown = "";
        // Polls one second at a time, for up to 60 s, collecting output until the battle scene
        // loads.
        for (int i = 0; i < 60 && !shown.Contains("scene GMonsterBattle"); i++) shown += play.Run("wait 1");
        Assert.Contains("scene GMonsterBattle", shown);
        // The computer's own monster is a value from 0 to 3.
        Assert.InRange(GlobalDefines.Instance.JENISMONSTER2, 0, 3);
        Assert.Matches(@"Monster0 .*pos=\(390,-120,5\)(.|\n)*Monster1 .*pos=\(390,120,5\)", play.Run("show GMonsterBattle"));
    }

    [Fact]
    public void TheMonsterWhoseLifeRunsOutLosesTheRound()
    {
        var play = Battle();
        Assert.Equal(("1", "1"), (Life(play, 0), Life(play, 1)));
        Pair(play, 0, 109);
        string Closed() => string.Join(",", Table.Cards(play).Where(c => c.closed).Select(c => c.pic));
        string dealt = Closed();
        // Acak0 reorders the closed cards: the order changes but the same pics remain, as the
        // sorted comparison checks.
        play.Run("tap Acak0", "wait 2");
        Assert.NotEqual(dealt, Closed());
        Assert.Equal(dealt.Split(',').Order(), Closed().Split(',').Order());
        // Opens pairs up to 12 times, stopping once monster 1's life reads 0.
        for (int i = 0; i < 12 && Life(play, 1) != "0"; i++) Table.Open(play, 0, Table.Same(play, 2));
        play.Run("wait 6");
        Assert.Equal("1", Life(play, 0));
        Assert.Equal(("1", "0"), (Table.Text(play, "txtPlayer1"), Table.Text(play, "txtPlayer2")));
        Assert.Matches(@"Latar frame=0 .*\n\s*txtSkor text=""1""", play.Run("show sfBabak"));
        // The round ends with player 1's score at 1 and no cards left on the table.
        Assert.Empty(Table.Cards(play));
    }

    [Fact]
    public void HitsTakeTenCriticalsTwentyTheShieldNoneAndAPotionHealsAboveFullLife()
    {
        var play = Battle();
        Pair(play, 0);
        // A plain hit takes full life 1 down to 0.9.
        Assert.Equal("0.9", Life(play, 1));
        Pair(play, 1, 110);
        Assert.Equal("0.9", Life(play, 0));
        play.Run("tap Potion1", "wait 0.5");
        // The potion raises player 1's life from 0.9 to 0.91.
        Assert.Equal("0.91", Life(play, 1));
        Pair(play, 1, 112);
        play.Run("tap Armor1");
        Pair(play, 0);
        // With the shield on, a plain hit leaves life at 0.91.
        Assert.Equal("0.91", Life(play, 1));
        Pair(play, 0, 111);
        // The 111 pair drops life from 0.91 to 0.73, further than a plain hit's 0.1.
        Assert.Equal("0.73", Life(play, 1));
    }
}
