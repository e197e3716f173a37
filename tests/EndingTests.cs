/*
 * Checks the game's ending screens by driving frames through Host and reading the scene
 * afterwards. The screens covered are the ending's steps and music, the buttons that open URLs,
 * quit or go back to the title, the trial ending, and the ad buttons. PlayToTheEnding hands Stage
 * a TALK line and a GAMEOVER line and reads the talk. It then waits until a GameOver is in the
 * scene and runs one frame more, so the tests start from a GameOver that has already been sent
 * Start.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class EndingTests
{
    private static GameOver PlayToTheEnding(out TalkSys talk)
    {
        talk = Stage.Play("TALK\tA\ta\tthe end", "GAMEOVER");
        Stage.Read(talk);
        Stage.Until(() => Host.Find<GameOver>() != null);
        // Host.Frame sends Start at its top, so a GameOver made during an earlier frame's updates
        // has not started until a further frame runs; this frame makes sure it has.
        Host.Frame();
        return Host.Find<GameOver>();
    }

    [Fact]
    public void GAMEOVER_ShowsTheEndingsStepsOneAfterAnother_WithTheEndMusic()
    {
        GameOver over = PlayToTheEnding(out TalkSys talk);
        // talk still holds a reference; it equals null only because Object's == treats a destroyed
        // object as null, so this checks that the ending destroyed the talk.
        Assert.True(talk == null);
        Assert.Equal("Sound/MU/End", GlobalSetting.core.aAudio.MU.clip.name);
        CanvasGroup[] steps = over.EndSteps.Select(s => s.GetComponent<CanvasGroup>()).ToArray();

        // Counting from here, at 1 s the first step is about half faded in and is the only one
        // shown. At 2.2 s only the second is shown, at 4.2 s only the third, and at 8.2 s the
        // third still stays, at full alpha.
        Host.Run(1f);
        Assert.InRange(steps[0].alpha, 0.4f, 0.6f);
        Assert.Equal(new[] { true, false, false }, over.EndSteps.Select(s => s.activeSelf));
        Host.Run(1.2f);
        Assert.Equal(new[] { false, true, false }, over.EndSteps.Select(s => s.activeSelf));
        Host.Run(2f);
        Assert.Equal(new[] { false, false, true }, over.EndSteps.Select(s => s.activeSelf));
        Host.Run(4f);
        Assert.Equal(new[] { false, false, true }, over.EndSteps.Select(s => s.activeSelf));
        Assert.Equal(1f, steps[2].alpha);
    }

    [Fact]
    public void TheEndingsButtons_OpenTheURL_Quit_AndGoBackToTheTitle()
    {
        GameOver over = PlayToTheEnding(out TalkSys talk);
        GlobalSetting core = GlobalSetting.core;
        over.BtnFBClick();
        Assert.Equal(GlobalSetting.URL_FB, Host.OpenedURLs.Last());
        over.BtnCloseAppClick();
        Assert.True(Host.QuitRequested);

        over.BtnTitleClick();
        Host.Frame();
        // Both old references equal null once destroyed, and GlobalSetting.core must already hold
        // another instance, since the old one is destroyed.
        Assert.True(over == null && core == null);
        Assert.NotNull(GlobalSetting.core);
        Stage.Until(() => Host.Find("Title"));
    }

    [Fact]
    public void TheTrialEnding_PlaysMemory_ShowsItsPicture_AndItsButtonsWork()
    {
        Stage.ToTitle();
        GameOverTrial trial = GT.Instantiate("Prefab/GameOverTrial", "GameOverTrial").GetComponent<GameOverTrial>();
        // This frame sends Start to the new trial ending before its music and picture are checked.
        Host.Frame();
        Assert.Equal("Sound/MU/Memory", GlobalSetting.core.aAudio.MU.clip.name);
        Assert.Equal("Pic/Ending/googleplay", trial.DownAppImg.sprite.name);

        trial.GotoDownloadReleaseButtonClick();
        Assert.Equal(GlobalSetting.ReleaseURL, Host.OpenedURLs.Last());
        trial.BtnWEIBOClick();
        Assert.Equal(GlobalSetting.URL_WEIBO, Host.OpenedURLs.Last());
        trial.GameOverBtnClick();
        Assert.True(Host.QuitRequested);
        trial.GotoTitleMenuButtonClick();
        Stage.Until(() => Host.Find("LOGO"));
        Assert.True(trial == null);
    }

    [Fact]
    public void TheAdButtons_AskTheAdService_OnceADfCDHasPassed_AndNeverOnceBought()
    {
        GameOver over = PlayToTheEnding(out TalkSys talk);
        // Ads are counted from here on, so only the ones this test shows are compared.
        int shown = Advertisement.Shown.Count;
        over.BtnClickAD();
        Assert.Equal(shown, Advertisement.Shown.Count);
        Host.Run(GlobalSetting.core.ADfCD);
        // The first click after ADfCD seconds shows the "video" ad; the second comes straight
        // after and must show none, so exactly one ad is added.
        over.BtnClickAD();
        over.BtnClickAD();
        Assert.Equal(new[] { "video" }, Advertisement.Shown.Skip(shown));

        GT.Instantiate("Prefab/GameOverTrial", "GameOverTrial").GetComponent<GameOverTrial>().ShowAD();
        Assert.Equal("rewardedVideo", Advertisement.Shown.Last());

        // Once buy_team_cafe is set, a click even past the cooldown adds no ad, so the last ad is
        // still the trial ending's "rewardedVideo".
        GlobalSetting.core.account.buy_team_cafe = 1;
        Host.Run(GlobalSetting.core.ADfCD + 0.1f);
        over.BtnClickAD();
        Assert.Equal("rewardedVideo", Advertisement.Shown.Last());
    }
}
