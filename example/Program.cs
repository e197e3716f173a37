// The example: the host's part of a short play. It builds the scene, runs frames and makes the
// player's clicks (new game on the title, room 1's talk and its puzzle), printing what the screen
// shows as it goes.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-example");
        Directory.CreateDirectory(dataPath);
        Builders.Register(dataPath);
        Host.LoadScene(0);

        Until(() => Host.Find("LOGO"));
        Console.WriteLine("[screen] LOGO");
        Until(() => Host.Find("Title"));
        Console.WriteLine("[screen] Title   [music] " + GlobalSetting.core.aAudio.MU.clip.name);

        Console.WriteLine("[click] New game");
        GlobalSetting.core.StartGame(1);
        Host.Frame();
        TalkSys talk;
        string shown = string.Empty;
        while ((talk = Host.Find<TalkSys>()) != null)
        {
            Host.Frame();
            Game003 game = Host.Find<Game003>();
            Text board = talk.cTalkBoard.tTalk;
            if (game != null)
            {
                SolveGame003(game);
            }
            else if (board.text.Length > 0 && board.text != shown)
            {
                // The first click finishes the line being typed, the second moves on.
                talk.ClickTalk();
                shown = board.text;
                Console.WriteLine("[talk] " + talk.cTalkBoard.tName.text + ": " + shown);
                talk.ClickTalk();
            }
        }
        Console.WriteLine("[screen] the talk is over; saved:");
        foreach (string file in Directory.GetFiles(dataPath, "*.xml"))
        {
            Console.WriteLine("  " + file);
        }
    }

    private static void SolveGame003(Game003 game)
    {
        Console.WriteLine("[puzzle] Game003, four wheels");
        Host.Run(GlobalSetting.Config.GameFadeIn);
        game.Check();
        Console.WriteLine("[click] Check at 0000   [message] " + Host.Find("SimpleMSG").GetComponent<Text>().text);
        int[] code = { 2, 4, 7, 6 };
        for (int i = 0; i < code.Length; i++)
        {
            for (int k = 0; k < code[i]; k++)
            {
                game.num[i].Click();
            }
        }
        game.Check();
        Host.Frame();
        Console.WriteLine("[click] Check at 2476   [puzzle] solved: " + !Host.Find<Game003>());
    }

    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 10000 && !done(); i++)
        {
            Host.Frame();
        }
    }
}
