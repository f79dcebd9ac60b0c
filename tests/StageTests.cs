/*
 * Plays stages through GameTest and checks drawing, clearing, hints, achievements and the menu by
 * panel positions, path order and Log text. Panels are named by order number, and Path compares
 * OnPath() with an exact sequence of them. Several tests mark stages complete with
 * UpdateCompleteStates to reach achievement thresholds without playing them.
 */
using System.Linq;
using Belravio;
using fill;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests : GameTest
{
    static int Hints => ItemInfoObject.Instance.HintItemCount;
    static void AtMain() => Assert.Equal("Main", SceneManager.GetActiveScene().name);
    /// <summary>
    /// Log text written since an earlier Log.Length, so a check sees only one step's output.
    /// </summary>
    string From(int at) => Log.Substring(at);
    static void Path(params int[] orders) => Assert.Equal(orders, OnPath());
    static Vector3 Position(int order) => PanelAt(order).transform.localPosition;
    static Vector2 ScreenPoint(int order) => Camera.main.WorldToScreenPoint(Position(order));
    /// <summary>
    /// Reads the GPGSIds field achievement_achievement_clear_ plus name by reflection; a name with
    /// no such static field makes the lookup throw.
    /// </summary>
    static string Achievement(string name) => "achievement " + typeof(GPGSIds).GetField("achievement_achievement_clear_" + name).GetValue(null);
    /// <summary>
    /// Expects exactly panels 2 to `to` to carry HintFrom, in order; Range(2, to - 1) for to = 6
    /// gives 2, 3, 4, 5, 6.
    /// </summary>
    static void Hinted(int to) => Assert.Equal(Enumerable.Range(2, to - 1), Object.FindObjectsOfType<Panel>().Where(p => p.HintFrom).Select(p => p.OrderNum).OrderBy(o => o));

    [Fact]
    public void StageStartsAsItsDataSays()
    {
        Boot();
        var at = Log.Length;
        // At 0.3 s drawing does nothing; after another second the same move extends the path.
        Do("play Beginner 1 2", "wait 0.3");
        Draw(2);
        Path(1);
        Do("wait 1");
        Draw(2);
        Path(1, 2);
        Assert.Equal(new Vector3(1, 1), Position(1));
        Assert.Equal(new Vector3(-1, 1), Position(5));
        // 1.5 times the screen gap from panel 5 to panel 9 must take 75 to 100 percent of the
        // width and fit within the height.
        Assert.InRange(1.5f * (ScreenPoint(9).x - ScreenPoint(5).x), .75f * Screen.width, Screen.width);
        Assert.InRange(1.5f * (ScreenPoint(5).y - ScreenPoint(9).y), 0, Screen.height);
        Assert.Matches(@"Audio: bgm_game_\d \(loop\)", From(at));
        Assert.Contains("Event play_stage mode=Beginner level=1 stage=2", From(at));
    }

    [Fact]
    public void FingerDrawsFromThePathEnd()
    {
        Play("Beginner", 1, 1);
        Draw(2, 3, 4);
        Path(1, 2, 3, 4);
        Assert.Equal(3, Count("se_color_fill"));
        // Drawing back onto 2 cuts the path there; 9 leaves it as is, and a touch starting at 3,
        // off the path end, changes nothing.
        Draw(2);
        Path(1, 2);
        Draw(9);
        Path(1, 2);
        StandIn.Touch(ScreenPoint(3), ScreenPoint(5));
        StandIn.Frame();
        Path(1, 2);
    }

    [Fact]
    public void AnyPathOfNeighboursClearsAfterACut()
    {
        Play("Beginner", 1, 1);
        Draw(5);
        Path(1);
        Draw(6, 7, 8, 5, 2);
        Path(1, 2, 5, 6, 7, 8);
        // Going back onto 6 cuts the path there, and the remaining panels still complete the
        // stage.
        Draw(6);
        Path(1, 6);
        Draw(7, 8, 5, 2, 3, 4, 9);
        Assert.True(StageMode.Beginner.GetCompleteState(1)[0]);
    }

    [Fact]
    public void PathOverEveryPanelClears()
    {
        Play("Beginner", 1, 1);
        var done = 0;
        GameController.Instance.OnStageComplete += () => done++;
        StandIn.Pause(true);
        // 30 s pass while paused; the play_time of 1 to 4 below shows they are not counted.
        StandIn.Run(30);
        StandIn.Pause(false);
        var at = Log.Length;
        Draw(Enumerable.Range(1, 9).ToArray());
        Assert.True(PanelAt(5).transform.localScale.x > 1);
        StandIn.Lift();
        Do("wait 2", "screen");
        var s = From(at);
        Assert.Equal(1, done);
        Assert.False(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("se_clear", s);
        Assert.True(StageMode.Beginner.GetCompleteState(1)[0]);
        Assert.Equal(1, PreferenceManager.StageCompleteCountOfAll);
        Assert.Contains("score 1 to " + GPGSIds.achievement_leaderboard_clear_stages, s);
        Assert.Contains(Achievement("beginnerlv1_first_stage"), s);
        // One clear earns the first-stage achievement but not the ten-stage one.
        Assert.DoesNotContain(Achievement("beginnerlv1_10_stages"), s);
        Assert.Contains("[Next]", s);
        Assert.Matches(@"Event clear_stage mode=Beginner level=1 stage=1 play_time=[1-4]\D", s);
    }

    [Fact]
    public void NextPlaysOnUntilStage100()
    {
        Play("Beginner", 1, 1);
        ClearStage();
        var at = Log.Length;
        Do("tap Next", "wait 1", "screen");
        Draw(2);
        var s = From(at);
        Assert.DoesNotContain("Scene loaded", s);
        Assert.Contains("Event play_stage mode=Beginner level=1 stage=2", s);
        Assert.Contains("Stage: Level 1 - 2", s);
        Assert.Equal(new Vector3(1, 1), Position(1));
        Path(1, 2);
        Do("play Expert 5 100", "wait 1");
        ClearStage();
        // After Expert level 5 stage 100, OK closes a dialog and Next returns to Main on the
        // Professional page.
        Do("tap OK", "tap Next", "wait 1");
        AtMain();
        Assert.Equal(StageMode.Professional.GetPageIndex(), GameManager.Instance.MainPageIndex);
    }

    [Fact]
    public void ClearedStageCountsNoMore()
    {
        Boot();
        StageMode.Beginner.UpdateCompleteStates(1, 100);
        Do("play Beginner 1 100", "wait 1");
        ClearStage();
        Do("screen");
        // Stage 100 was marked complete beforehand, so its clear ends with count 1 and no bonus
        // hint.
        Assert.Equal(1, PreferenceManager.StageCompleteCountOfAll);
        Assert.Equal(0, Hints);
        Assert.Contains("[Next]", Log);
    }

    static void Done(StageMode mode, int level, int to, int from = 1)
    {
        // Marks stages from through to, both inclusive, as complete without playing them.
        for (var stage = from; stage <= to; stage++) mode.UpdateCompleteStates(level, stage);
    }

    void Earns(string play, string earned, string notYet = null)
    {
        Do("play " + play, "wait 1");
        var at = Log.Length;
        ClearStage();
        Assert.Contains(Achievement(earned), From(at));
        if (notYet != null) Assert.DoesNotContain(Achievement(notYet), From(at));
    }

    [Fact]
    public void AchievementsAt1050AndAll()
    {
        Boot();
        var beginner = StageMode.Beginner;
        // Stages 4 to 12 are nine, so clearing stage 1 makes ten; 13 to 51 plus clearing stage 2
        // makes fifty.
        Done(beginner, 1, 12, 4);
        Earns("Beginner 1 1", "beginnerlv1_10_stages", "beginnerlv1_50_stages");
        Done(beginner, 1, 51, 13);
        Earns("Beginner 1 2", "beginnerlv1_50_stages", "all_beginnerlv1_stages");
        // Level 1 is done through 99 and level 5 stops at 99, so clearing Beginner 1 100 completes
        // level 1 only and Beginner 5 100 completes the mode.
        Done(beginner, 1, 99, 3);
        for (var level = 2; level <= 5; level++) Done(beginner, level, level < 5 ? 100 : 99);
        Earns("Beginner 1 100", "all_beginnerlv1_stages", "all_beginner_stages");
        Earns("Beginner 5 100", "all_beginner_stages", "all_stages");
        for (var mode = 1; mode < 4; mode++)
            for (var level = 1; level <= 5; level++) Done((StageMode)mode, level, mode * level == 15 ? 99 : 100);
        Earns("Master 5 100", "all_stages");
    }

    [Fact]
    public void HintShowsFivePanelsAtATime()
    {
        Play("Beginner", 1, 1);
        Draw(2, 3, 4);
        GameController.Instance.ShowHint();
        Do("wait 1");
        // ShowHint clears the drawn path back to panel 1 and shows up to five panels per call: 2
        // to 6, then 7 to 9.
        Path(1);
        Hinted(6);
        GameController.Instance.ShowHint();
        Do("wait 1");
        Hinted(9);
        // Each hinted panel records the panel before it, here 6 for 7.
        Assert.Equal(PanelAt(6), PanelAt(7).HintFrom);
        Assert.Contains("Event use_hint mode=Beginner level=1 stage=1", Log);
        Draw(2);
        Path(1, 2);
    }

    [Fact]
    public void HintButtonSpendsItemOrOpensShop()
    {
        Play("Beginner", 1, 1);
        Do("tap Hint");
        Draw(2);
        Path(1);
        // With no hints the button opens the shop, which blocks drawing until Close.
        Do("tap Close", "wait 1");
        Draw(2);
        Path(1, 2);
        ItemInfoObject.Instance.AddHintItem(3);
        Do("tap Hint", "wait 1.1", "tap Hint", "wait 1.1", "tap Hint");
        // Two taps hint panels 2 to 9 and spend two of the three items; the third tap spends none
        // and plays se_button_no_hint.
        Assert.Equal(1, Hints);
        Hinted(9);
        Assert.Contains("se_button_no_hint", Log);
    }

    [Fact]
    public void HintButtonBlinksUntilUsed()
    {
        Play("Beginner", 1, 1);
        var blink = Object.FindObjectOfType<Animator>();
        StandIn.Run(18);
        // The blink starts between 18 and 20 seconds of play.
        Assert.False(blink.enabled);
        StandIn.Run(2);
        Assert.True(blink.enabled);
        ItemInfoObject.Instance.AddHintItem(1);
        Do("tap Hint", "wait 21");
        Assert.False(blink.enabled);
        // Using a hint stops the blink and stores it as off, so 21 more seconds do not restart it.
        Assert.False(PreferenceManager.EnableHintBlink);
    }

    [Fact]
    public void MenuPausesAndLeaves()
    {
        Play("Expert", 5, 3);
        Do("tap Menu");
        Draw(2);
        Path(1);
        Do("tap Resume");
        Draw(2);
        Path(1, 2);
        StandIn.Run(60); // past the ReturnTop interval of an earlier test in this process
        Do("tap Menu", "tap SelectStage", "wait 1");
        AtMain();
        Assert.Equal(StageMode.Expert.GetPageIndex(), GameManager.Instance.MainPageIndex);
        Do("play Expert 5 3", "wait 1", "tap Menu", "tap Top", "wait 1");
        AtMain();
        Do("play Expert 5 3", "wait 1", "tap Menu", "tap Top", "wait 1");
        Assert.Equal(1, Count("ReturnTop opens")); // once within its interval
    }
}
