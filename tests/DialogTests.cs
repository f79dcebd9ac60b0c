/*
 * Plays stages through the shared GameTest helpers and checks the dialogs and ads around a stage
 * clear by the order of their lines in Log. Language, debug flag, network reachability and stored
 * counters are set before play, since each of them decides which dialogs show, what they say, and
 * whether a hint or bonus is granted.
 */
using fill;
using UniRx;
using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
    /// <summary>
    /// Fails with the searched text as message and returns the first match's index, so tests can
    /// assert which dialog or ad came first.
    /// </summary>
    int At(string s) { var i = Log.IndexOf(s); Assert.True(i >= 0, s); return i; }
    static int Hints => ItemInfoObject.Instance.HintItemCount;
    static void Jp() => Application.systemLanguage = SystemLanguage.Japanese;

    [Fact]
    public void AdsResultFollowsInterstitialAndNextPlaysOn()
    {
        Jp();
        PreferenceManager.StageCompleteCountOfAll = 2;
        Play("Beginner", 1, 1);
        Do("wait 30");
        ClearStage();
        Do("screen", "tap Next", "wait 1", "screen");
        // The NextGame interstitial opens before clear_stage is logged; the result screen, its
        // banner and the next stage follow.
        Assert.True(At("NextGame opens") < At("clear_stage"));
        At("[Next]"); At("Rectangle banner shown"); At("Level 1 - 2");
    }

    [Fact]
    public void EnglishDebugClearGivesOpenNoAdsResultOnly()
    {
        Debug.isDebugBuild = true;
        PreferenceManager.ReviewControlCount = 19;
        Play("Beginner", 1, 1);
        ClearStage();
        Do("screen");
        At("[Next]");
        Assert.Equal(0, Count("Rectangle banner shown") + Count("NextGame opens") + Count("ReviewDialog"));
        // The review counter still drops from 19 to 0 without any review dialog, and no bonus hint
        // is given.
        Assert.Equal(0, PreferenceManager.ReviewControlCount + Hints);
    }

    [Fact]
    public void BonusHintAndReviewLockResultTillLastCloses()
    {
        Jp();
        PreferenceManager.ReviewControlCount = 19;
        Play("Beginner", 1, 100);
        ClearStage();
        Do("screen", "tap OK", "screen", "tap Later", "screen");
        Assert.Equal(1, Hints);
        At("HintGetIconDialog: ヒントを1個ゲット！");
        var r = At("[Review]");
        // [Next locked] shows before [Review], and [Next] and the banner only after it, so the
        // result stays locked until the last dialog closes.
        Assert.True(At("[Next locked]") < r && r < At("[Next]") && r < At("Rectangle banner shown"));
        Assert.Equal(0, PreferenceManager.ReviewControlCount);
        // Clearing stage 100 a second time leaves Hints at 1, so the bonus hint comes once.
        Do("tap Next", "wait 1", "play Beginner 1 100", "wait 1");
        ClearStage();
        Assert.Equal(1, Hints);
    }

    [Fact]
    public void ReviewOpensStoreAndStopsAsking()
    {
        PreferenceManager.ReviewControlCount = 19;
        Play("Beginner", 1, 1);
        ClearStage();
        Do("tap Review", "tap Next", "wait 1");
        ClearStage();
        Do("screen");
        At("OpenURL: https://play.google.com/store/apps/details?id=");
        At("Level 1 - 2");
        // Tapping Review leaves the counter at -1, where tapping Later leaves 0 in the test above.
        Assert.Equal(-1, PreferenceManager.ReviewControlCount);
    }

    [Fact]
    public void VideoHintPausesThenHintsOrSaysWhyNot()
    {
        Play("Beginner", 5, 3);
        Do("tap FreeHint");
        Assert.False(GameController.Instance.IsEnableGUI());
        Do("tap Cancel");
        Assert.True(GameController.Instance.IsEnableGUI());
        Do("tap FreeHint", "tap Watch", "wait 2");
        // The first watch ran to the end and gave the one hint; the next fails because the video
        // is not finished, the last because nothing is reachable.
        AdMobModule.WatchRewardToEnd = false;
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("tap FreeHint", "tap Watch", "wait 2", "tap FreeHint", "tap Watch", "screen");
        foreach (var e in new[] { "begin", "watched" }) At("ad_" + e + "_reward_movie_hint mode=Beginner level=5 stage=3");
        Assert.Equal(1, Count("use_hint"));
        At("InfoDialog: The video was not");
        At("InfoDialog: No video");
    }

    [Fact]
    public void UpdateBonusOncePerVersionForPlayersWhoCleared()
    {
        var done = false;
        PreferenceManager.StageCompleteCountOfAll = 1;
        UpdateInfoCommand.OnCommandCompleteAsObservable().Subscribe(_ => { }, null, () => done = true);
        var before = done;
        Boot(); // the scene Main's start runs it
        Assert.Equal(before, done); // done only when the dialog closes
        Do("screen", "tap OK");
        Assert.True(done);
        Do("play Beginner 1 1", "tap Menu", "tap Top", "wait 1");
        Assert.Equal(5, Hints);
        // DeleteAll drops the five hints, yet the dialog does not come back on the next return to
        // Top.
        PlayerPrefs.DeleteAll();
        Do("play Beginner 1 1", "tap Menu", "tap Top", "wait 1", "screen");
        Assert.Equal(1, Count("UpdateInfoDialog:"));
        Assert.Equal(0, Hints);
    }

    [Fact]
    public void PurchaseAlertsSpeakThePlayersLanguage()
    {
        Jp();
        Application.internetReachability = NetworkReachability.NotReachable;
        Play("Beginner", 1, 1);
        Do("tap Hint", "tap Close", "wait 1");
        // Each alert uses the language set when it shows: the offline one is Japanese, the failed
        // purchase English.
        Application.systemLanguage = SystemLanguage.English;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Do("tap Hint", "tap hint_5");
        At("alert: 購入失敗 / ネットに繋がってない");
        At("alert: Purchase failed / The purchase could not");
        Assert.Equal(2, Count("alert:"));
    }
}
