/*
 * Two xUnit tests drive a scripted Play session. One checks the Logo scene's fade timeline and its
 * switch to MenuUtama. The other registers animation codes on a button through Module and steps
 * time to check frames, completion callbacks and labels.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoFadesInHoldsFadesOutThenLoadsTheMenu()
    {
        var play = new Play("Logo");
        Assert.StartsWith("scene Logo", play.All);
        // Waits add up, so the checks fall at 0.5, 1.5, 2.5, 5 and 6 seconds.
        Assert.Contains("Logo frame=0 alpha=0 ", play.Run("wait 0.5", "show Logo"));
        Assert.Contains("alpha=0.67", play.Run("wait 1", "show Logo"));
        Assert.Contains("alpha=1 ", play.Run("wait 1", "show Logo"));
        Assert.Contains("alpha=1 ", play.Run("wait 2.5", "show Logo"));
        Assert.Contains("alpha=0.33", play.Run("wait 1", "show Logo"));
        // At 6.4 seconds the menu has not loaded, and by 6.6 seconds it has.
        Assert.DoesNotContain("scene MenuUtama", play.Run("wait 0.4"));
        Assert.Contains("scene MenuUtama", play.Run("wait 0.2"));
    }
}

public class ButtonMaxiTests
{
    [Fact]
    public void AnimationCodesStepFramesThroughThePump()
    {
        var play = new Play("Logo");
        UIButtonMaxi btn = UIButtonMaxi.Create("btn", Vector3.zero);
        btn.frameCount = 10;
        var mdl = new Module();
        mdl.setAnimasi("jalan", btn, "1,2,3", false, 0.1f);
        mdl.setAnimasi("putar", btn, "5,6", true, 0.2f);
        int ended = 0;
        btn.SetAnimCompleteDelegateMaxi((sprite, data) => ended += data, 1);
        play.Run("wait 0.1");
        // The counter is reset after one tick, so only completions triggered below are counted.
        ended = 0;

        btn.playAnimCode("jalan");
        play.Run("wait 0.2");
        Assert.Equal(1, btn.GetCurrentFrame());
        Assert.Equal(0, ended);
        play.Run("wait 0.2");
        Assert.Equal(2, btn.GetCurrentFrame());
        Assert.Equal(1, ended);
        Assert.False(btn.IsAnimating());

        // Code 0 is "jalan", the first one registered.
        btn.playAnimCodeInReverse(0);
        play.Run("wait 0.1");
        Assert.Equal(2, btn.GetCurrentFrame());
        play.Run("wait 0.2");
        Assert.Equal(0, btn.GetCurrentFrame());
        Assert.Equal(2, ended);

        // Code 1 is the looping "putar", so ended stays at 2.
        btn.playAnimCode(1);
        play.Run("wait 0.6");
        Assert.Equal(4, btn.GetCurrentFrame());
        play.Run("wait 0.2");
        Assert.Equal(5, btn.GetCurrentFrame());
        Assert.Equal(2, ended);
        Assert.Equal("putar", btn.GetCurrentLabel());

        // gotoAndStop holds frame 7 while the following half second passes.
        btn.gotoAndStop(7);
        play.Run("wait 0.1");
        Assert.Equal(7, btn.GetCurrentFrame());
        Assert.Equal(7, btn.FrameIndex);
        play.Run("wait 0.5");
        Assert.Equal(7, btn.FrameIndex);
    }
}
