/*
 * Covers start-up. Stage.Start loads the first scene over a fresh data folder, and the tests step
 * frames with Host. They check the files written on a first run, how long the logo shows, the
 * title music, and loading an existing save. They also check that only one GlobalSetting survives,
 * that the editor flag goes straight into the game, and when Escape opens the quit panel.
 */
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void WithoutASave_InitWritesTheFiles_TheLogoShowsForLogoSec_ThenTheTitleWithItsMusic()
    {
        Stage.Start();
        // One frame is enough for a first run to write all three save files and mark a new game.
        Host.Frame();
        Assert.True(File.Exists(Stage.SavedFile("GlobalData.xml")));
        Assert.True(File.Exists(Stage.SavedFile("account.xml")));
        Assert.True(File.Exists(Stage.SavedFile("account_orders.xml")));
        Assert.True(GlobalSetting.core.isNewGame);

        Stage.Until(() => Host.Find("LOGO"));
        // Time is taken when LOGO appears and again when it goes. The gap must lie between LogoSec
        // minus 0.01 and LogoSec plus 0.1 seconds.
        float shown = Time.time;
        Stage.Until(() => !Host.Find("LOGO"));
        Assert.InRange(Time.time - shown, GlobalSetting.Config.LogoSec - 0.01f, GlobalSetting.Config.LogoSec + 0.1f);
        Stage.Until(() => Host.Find("Title"));
        Assert.Equal("Sound/MU/Title", GlobalSetting.core.aAudio.MU.clip.name);
        Assert.True(GlobalSetting.core.aAudio.MU.isPlaying);
    }

    [Fact]
    public void WithASave_StartUpLoadsIt()
    {
        Stage.ToTitle();
        GlobalSetting.core.GD.RoomID = 7;
        GlobalSetting.core.GD.AddItem("301");
        GlobalSetting.core.SaveUserData();

        // Passing the same DataPath restarts over the files just saved instead of a new temporary
        // folder.
        Stage.ToTitle(Stage.DataPath);
        Assert.False(GlobalSetting.core.isNewGame);
        Assert.Equal(7, GlobalSetting.core.GD.RoomID);
        Assert.Contains(GlobalSetting.core.GD.ItemFlag, f => f.ID == "301");
    }

    [Fact]
    public void ASecondGlobalSetting_IsDestroyed()
    {
        Stage.ToTitle();
        GlobalSetting core = GlobalSetting.core;
        // A second GlobalSetting added after start-up is destroyed within a frame, and core keeps
        // pointing to the first one.
        GameObject second = new GameObject("GlobalSetting");
        second.AddComponent<GlobalSetting>();
        Host.Frame();
        Assert.True(second == null);
        Assert.Same(core, GlobalSetting.core);
    }

    [Fact]
    public void InTheEditor_StartUpGoesStraightToTheGame()
    {
        Stage.Start();
        // bEditer is set before the next frames, so start-up creates the game controller and the
        // talk with no logo.
        GlobalSetting.core.bEditer = true;
        Host.Frame();
        Host.Frame();
        Assert.NotNull(Host.Find<GameCtrl>());
        Assert.NotNull(Host.Find<TalkSys>());
        Assert.Null(Host.Find("LOGO"));
    }

    [Fact]
    public void Escape_OpensAppQuitUnderRoot_AndPausesTheStateMachine_OnlyOnceTheGameRuns()
    {
        Stage.ToTitle();
        // At the title Escape opens nothing. Once a game has started, it opens AppQuit as a child
        // of core.Root.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Null(Host.Find("AppQuit"));

        GlobalSetting.core.StartGame(1);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Same(GlobalSetting.core.Root, Host.Find("AppQuit").transform.parent);

        // With the quit panel open, a second after ReGotoGoTitle the title has still not appeared.
        GlobalSetting.core.ReGotoGoTitle();
        Host.Run(1f);
        Assert.Null(Host.Find("Title"));
    }
}
