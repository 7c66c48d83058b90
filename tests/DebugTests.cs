/*
 * Tests two on-screen debug panels and a polygon triangulator. DebugLogAdv and MaxiDebugger are
 * driven through Play's gui commands and checked by the text that show prints. Triangulate is
 * checked by cutting an eight-point concave outline into triangles in both windings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugTests
{
    /// <summary>
    /// An exception thrown from Start reaches the log as an Exception entry whose stack trace names
    /// this method.
    /// </summary>
    class Thrower : MonoBehaviour { void Start() => throw new InvalidOperationException("bang"); }

    [Fact]
    public void LogPanelKeepsTheNewestEntriesBehindShowHideClearAcrossALoad()
    {
        var play = new Play("Logo");
        DebugLogAdv.Instance.Init(4);
        string shown = play.Run("wait 0.1", "show");
        Assert.Contains("gui button: Show", shown);
        Assert.DoesNotContain("gui text", shown);
        play.Run("gui Show", "gui Clear");
        Debug.Log("one");
        DebugLogAdv.Instance.enabled = false;
        Debug.Log("off");
        DebugLogAdv.Instance.enabled = true;
        Debug.Log("two");
        Debug.LogError("three");
        new GameObject("boom").AddComponent<Thrower>();
        // The level reload shows that the entries and the shown state survive a scene load.
        Application.LoadLevel("Logo");
        shown = play.Run("wait 0.1", "show");
        Assert.Contains("scene Logo", shown);
        Assert.Contains("gui text: \n [Log] : two\n [Error] : three\n [Exception] : InvalidOperationException: bang\n   at DebugTests.Thrower.Start()", shown);
        Assert.DoesNotContain("[Log] : o", shown);
        Assert.Contains("gui text: \ngui button: Hide\ngui button: Clear", play.Run("gui Clear", "wait 0.1", "show"));
        shown = play.Run("gui Hide", "wait 0.1", "show");
        Assert.Contains("gui button: Show", shown);
        Assert.DoesNotContain("gui text", shown);
    }

    [Fact]
    public void MessagesGoOnOwnLinesTheOldestGivingWayFrom35()
    {
        var play = new Play("Logo");
        // There are 36 messages, so m1 gives way and m2 to m36 remain as 35 lines.
        for (int i = 1; i <= 36; i++) MaxiDebugger.instance.MsgOut("m" + i);
        string lines = string.Join("\n", Enumerable.Range(2, 35).Select(i => "m" + i));
        Assert.Contains("gui label: " + lines + "\ngui button: ClrScr", play.Run("wait 0.1", "show"));
        Assert.Contains("gui label: \ngui button: ClrScr", play.Run("gui ClrScr", "wait 0.1", "show"));
    }

    [Fact]
    public void ConcavePolygonEitherWayRoundIsCutIntoEars()
    {
        // A U shape: the 4 by 4 square has area 16, and the 2 by 3 notch cut from its top leaves
        // 10.
        var u = new List<Vector2> { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(3, 4),
            new Vector2(3, 1), new Vector2(1, 1), new Vector2(1, 4), new Vector2(0, 4) };
        foreach (bool reversed in new[] { false, true })
        {
            var contour = reversed ? Enumerable.Reverse(u).ToList() : u.ToList();
            // The list starts with 7, so Process has to append its indices after it rather than
            // clear it, which is why the triangles below are read with Skip(1).
            var result = new List<int> { 7 };
            Assert.True(Triangulate.Process(ref contour, ref result, out bool ccw));
            Assert.Equal(!reversed, ccw);
            Assert.Equal(reversed ? -10 : 10, Triangulate.Area(ref contour));
            // Eight vertices give six triangles, so 18 indices follow the leading 7.
            Assert.Equal(1 + 3 * 6, result.Count);
            var areas = Enumerable.Range(0, 6).Select(t => result.Skip(1 + 3 * t).Take(3).Select(i => contour[i]).ToList())
                .Select(tri => Triangulate.Area(ref tri)).ToList();
            // Every triangle has the same sign of area, so all keep one winding.
            Assert.Single(areas.Select(Math.Sign).Distinct());
            // The absolute triangle areas add up to the polygon's 10, to four decimal places.
            Assert.Equal(10, areas.Sum(Math.Abs), 4);
        }
        var two = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 1) };
        var none = new List<int>();
        // Two points cannot form a triangle, so Process fails and adds nothing.
        Assert.False(Triangulate.Process(ref two, ref none, out _));
        Assert.Empty(none);
    }
}
