/*
 * Drives a full session through typed commands: boot, play Beginner 1-1, touch the nine panels in
 * path order, lift, then tap Next into stage 1-2.
 */
using System;
using System.IO;
using fill;
using Xunit;

public class HostTests : GameTest
{
    [Fact]
    public void TypedCommandsBootPlayAndClearTheFirstStage()
    {
        Scenes.Boot();
        Do("wait 3", "play Beginner 1 1", "wait 2", "screen");
        Assert.Contains("Mode: Beginner  Stage: Level 1 - 1", Log);
        Assert.Contains("panel 9 at ", Log);
        Assert.Contains("[Ad] Boot closed", Log);
        Assert.Contains("Scene loaded: Main", Log);
        for (var order = 1; order <= 9; order++)
        {
            // Touch commands take screen points, so each panel's world position goes through the
            // main camera first.
            var p = UnityEngine.Camera.main.WorldToScreenPoint(PanelAt(order).transform.position);
            Do("touch " + p.x + " " + p.y);
        }
        Do("up", "wait 2", "screen", "tap Next", "wait 1", "screen");
        Assert.Contains("panel 9 at 560 440 on path", Log);
        Assert.Contains("[Next]", Log);
        Assert.Contains("Stage: Level 1 - 2", Log);
    }
}
