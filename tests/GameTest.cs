using System;
using System.IO;
using System.Linq;
using fill;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine stand-in, cleared PlayerPrefs and a captured log, and goes
/// through the host's scenes as the program does.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        StandIn.Reset();
        StandInStore.Reset();
        AdMobModule.WatchRewardToEnd = true;
        Debug.isDebugBuild = false;
        Application.systemLanguage = SystemLanguage.English;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "fill-tests-" + Environment.ProcessId);
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log { get { return log.ToString(); } }

    protected int Count(string part)
    {
        return Log.Split(part).Length - 1;
    }

    /// <summary>Boots as the host does and runs until the scene Main has loaded.</summary>
    protected static void Boot()
    {
        Scenes.Boot();
        StandIn.Run(2f);
    }

    /// <summary>Host commands, one a line, as a player types them.</summary>
    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Program.Execute(line.Split(' '));
    }

    /// <summary>Boots, then plays a stage until it takes touches.</summary>
    protected static void Play(string mode, int level, int stage)
    {
        Boot();
        Do("play " + mode + " " + level + " " + stage, "wait 1");
    }

    protected static Panel PanelAt(int order)
    {
        return UnityEngine.Object.FindObjectsOfType<Panel>().Single(p => p.OrderNum == order);
    }

    /// <summary>Moves one finger over the panels in the given order, a frame each.</summary>
    protected static void Draw(params int[] orders)
    {
        foreach (var order in orders)
        {
            StandIn.Touch(Camera.main.WorldToScreenPoint(PanelAt(order).transform.position));
            StandIn.Frame();
        }
    }

    protected static int[] OnPath()
    {
        return UnityEngine.Object.FindObjectsOfType<Panel>().Where(p => p.IsOnPath).Select(p => p.OrderNum).OrderBy(o => o).ToArray();
    }

    protected static void ClearStage()
    {
        Draw(Enumerable.Range(1, GameController.Instance.CountPanel).ToArray());
        StandIn.Lift();
        StandIn.Run(2f);
    }
}
