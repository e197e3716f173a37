using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

// The tests share the engine's statics, GlobalSetting.core and IAPManager.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, through the example's builders, and plays it as the player.
/// </summary>
public static class Stage
{
    public static string DataPath;
    private static string read;

    public static string SavedFile(string name)
    {
        return Path.Combine(DataPath, name);
    }

    public static void Start(string dataPath = null)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-test").FullName;
        read = null;
        Host.OpenedURLs.Clear();
        Host.QuitRequested = false;
        Builders.Register(DataPath);
        Host.LoadScene(0);
    }

    public static void ToTitle(string dataPath = null)
    {
        Start(dataPath);
        Until(() => Host.Find("Title"));
    }

    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 5000 && !done(); i++)
        {
            Host.Frame();
        }
        Assert.True(done());
    }

    public static string Event(string name, params string[] lines)
    {
        File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "TextFile", "Text", "Event", name + ".txt"), lines);
        return "TextFile/Text/Event/" + name;
    }

    /// <summary>
    /// A game started from the title in room 1 with these lines as its event.
    /// </summary>
    public static TalkSys Play(params string[] lines)
    {
        ToTitle();
        Event("Room1_90", lines);
        GlobalSetting.core.StartGameWithChoiceRoom(1, 90);
        Host.Frame();
        return Host.Find<TalkSys>();
    }

    public static GameCtrl Controller
    {
        get { return (GameCtrl)GlobalSetting.core.GetController(); }
    }

    /// <summary>
    /// Waits for the next line, clicks once to finish it and once to move on: "name:text".
    /// </summary>
    public static string Read(TalkSys talk)
    {
        UnityEngine.UI.Text text = talk.cTalkBoard.tTalk;
        Until(() => text.text.Length > 0 && text.text != read);
        talk.ClickTalk();
        read = text.text;
        talk.ClickTalk();
        return talk.cTalkBoard.tName.text + ":" + read;
    }
}
