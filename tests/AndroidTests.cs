/*
 * Checks two NativePlugin bridge calls: the display scale read from Screen.dpi, and the text of
 * the share intent that PostShare logs.
 */
using fill;
using UnityEngine;
using Xunit;

public class AndroidTests : GameTest
{
    [Fact]
    public void DisplayScaleIsTheDensityTheBridgeReports()
    {
        Screen.dpi = 480;
        Assert.Equal(3f, NativePlugin.GetDisplayResolutionScale());
        // Puts dpi back so later tests don't start at 480.
        Screen.dpi = 320;
    }

    [Fact]
    public void PostShareStartsASendIntentWithMessageAndUrl()
    {
        NativePlugin.PostShare("I cleared it!", "file:///shot.png");
        Assert.Contains("startActivity: android.content.Intent { action=android.intent.action.SEND, type=text/plain, android.intent.extra.TEXT=I cleared it! file:///shot.png }", Log);
    }
}
