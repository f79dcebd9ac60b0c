using System;
using System.Globalization;
using fill;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: boots the game on the engine stand-in, runs frames and takes a player's typed commands
/// on standard input until it ends. What the game logs is printed as it happens.
/// </summary>
public static class Program
{
    const string Help = "commands: play MODE LEVEL STAGE | touch X Y | up | tap NAME | wait SECONDS | pause | resume | screen | quit";

    public static void Main()
    {
        Scenes.Boot();
        StandIn.Frame();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Execute(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message + "\n" + Help);
            }
        }
        StandIn.Quit();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static void Execute(string[] words)
    {
        if (words.Length == 0) return;
        Console.WriteLine("> " + string.Join(" ", words));
        switch (words[0])
        {
            case "play":
                var gameManager = GameManager.Instance;
                gameManager.PlayStageMode = (StageMode)Enum.Parse(typeof(StageMode), words[1], true);
                gameManager.PlayStageLevel = int.Parse(words[2]);
                gameManager.PlayStageNumber = int.Parse(words[3]);
                SceneManager.LoadScene(SceneName.Game);
                break;
            case "touch":
                StandIn.Touch(new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "up":
                StandIn.Lift();
                break;
            case "tap":
                if (!Scenes.Tap(words[1])) Console.WriteLine("? no active button " + words[1]);
                break;
            case "wait":
                StandIn.Run(Number(words[1]));
                return;
            case "pause":
            case "resume":
                StandIn.Pause(words[0] == "pause");
                break;
            case "screen":
                foreach (var shown in Scenes.Screen()) Console.WriteLine(shown);
                return;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        StandIn.Frame();
    }
}
