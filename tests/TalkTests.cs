/*
 * Plays event scripts through TalkSys and checks the effect of each command. Stage.Play and
 * Stage.Event write tab-separated lines as event files, and the game starts in room 1. Stage.Read
 * waits for a typed line, clicks past it and returns "name:text". The tests cover the opening
 * event, continuing and choosing rooms, typing and skipping, and choices. They also cover
 * characters, backgrounds and light, image tweens, saved data, IF, jumps, END, room changes and
 * sound.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TalkTests
{
    [Fact]
    public void ANewGame_RunsRoom1sEvent_OnTheBoard_AndTalkLinesGoToTheHistory()
    {
        Stage.ToTitle();
        // RoomID 5 is set before StartGame(1), which runs room 1's event and leaves RoomID at 1.
        GlobalSetting.core.GD.RoomID = 5;
        GlobalSetting.core.StartGame(1);
        Host.Frame();
        TalkSys talk = Host.Find<TalkSys>();
        // The talk is created as a child of the game controller.
        Assert.Same(Host.Find<GameCtrl>().transform, talk.transform.parent);

        Assert.Equal("陽介:……這裡是哪裡？", Stage.Read(talk));
        // A line with a blank name reads as a space before the colon.
        Assert.Equal(" :門上有一個四位數的密碼鎖。", Stage.Read(talk));
        Assert.Equal("梨乃:試試看解開密碼吧。", Stage.Read(talk));
        // The line with a blank name is not added to TalkHistory; the two named lines are.
        Assert.Equal(new[] { "……這裡是哪裡？", "試試看解開密碼吧。" }, GlobalSetting.core.TalkHistory.TalkItemList.Select(t => t.charTalk));
        Assert.Equal(1, GlobalSetting.core.GD.RoomID);
    }

    [Fact]
    public void Continue_RunsTheSavedRoom_AndAChosenRoomRunsThatOne()
    {
        // Room events are named Room<room>_<n>. Continuing with StartGame(2) runs the saved room's
        // event 0, while StartGameWithChoiceRoom(3, 1) runs Room3_1.
        Stage.Event("Room2_0", "TALK\tA\ta\tsaved room");
        Stage.Event("Room3_1", "TALK\tA\ta\tchosen room");
        Stage.ToTitle();
        GlobalSetting.core.GD.RoomID = 2;
        GlobalSetting.core.SaveUserData();
        // RoomID 9 is only in memory, and continuing uses the saved room 2.
        GlobalSetting.core.GD.RoomID = 9;

        GlobalSetting.core.StartGame(2);
        Host.Frame();
        TalkSys talk = Host.Find<TalkSys>();
        Assert.Equal("A:saved room", Stage.Read(talk));
        Stage.Until(() => talk == null);
        GlobalSetting.core.StartGameWithChoiceRoom(3, 1);
        Host.Frame();
        Assert.Equal("A:chosen room", Stage.Read(Host.Find<TalkSys>()));
    }

    [Fact]
    public void ALine_IsTypedAtTheTextSpeed_AndAClickWhileTypingFinishesIt()
    {
        // The \n written in the script becomes a real line break when the line is shown.
        TalkSys talk = Stage.Play("TALK\tA\ta\tab\\ncd", "TALK\tB\tb\tnext");
        Text text = talk.cTalkBoard.tTalk;
        Stage.Until(() => text.text == "a");
        // One character is typed every GetTextSpeedCDN fixed steps, so after that long "a" has
        // become "ab".
        Host.Run(GlobalSetting.core.GetTextSpeedCDN() * Time.fixedDeltaTime);
        Assert.Equal("ab", text.text);

        // A click while typing shows the whole line at once, and no more characters are added
        // afterwards. The next click starts the next line.
        talk.ClickTalk();
        Assert.Equal("ab\ncd", text.text);
        Host.Run(0.5f);
        Assert.Equal("ab\ncd", text.text);
        talk.ClickTalk();
        Stage.Until(() => text.text == "n");
    }

    [Fact]
    public void AChoice_ShowsItsBoard_AndRunsTheChosenBranch_EachTime()
    {
        string b = Stage.Event("ChoiceB", "TALK\tB\tb\tpicked B");
        // CHOICE takes a question, two labels and the event to run for each choice. ChoiceA ends
        // with another CHOICE, so the board comes back after the first branch.
        string a = Stage.Event("ChoiceA", "TALK\tA\ta\tpicked A", "CHOICE\tAgain?\tLeft\tRight\tnone\t" + b);
        TalkSys talk = Stage.Play("CHOICE\tWhich?\tLeft\tRight\t" + a + "\t" + b);
        TalkBoard_Choice choice = talk.cTalkBoard_Choice;
        Stage.Until(() => choice.gameObject.activeSelf);
        Assert.Equal("Which?|Left|Right", choice.tQuestion.text + "|" + choice.tChoiceA.text + "|" + choice.tChoiceB.text);

        // A choice click hides the board at once and runs that branch's event.
        talk.ClickChoice_A();
        Assert.False(choice.gameObject.activeSelf);
        Assert.Equal("A:picked A", Stage.Read(talk));
        Stage.Until(() => choice.gameObject.activeSelf);
        Assert.Equal("Again?", choice.tQuestion.text);
        talk.ClickChoice_B();
        Assert.Equal("B:picked B", Stage.Read(talk));
    }

    [Fact]
    public void Characters_AreAddedMirroredPlacedRefacedAndRemoved_WhileTheScriptWaits()
    {
        // The script adds a and b, changes a's face, then runs C_R and C_P before a speaks. The
        // checks show both characters mirrored at x -200 and 200, with the speaker a lighter than
        // b. C_O later removes a, and C_OA removes the rest.
        TalkSys talk = Stage.Play("C_I\ta\t1", "C_IR\tb\t1", "SETFACE\ta\t2", "C_R\t0", "C_P", "TALK\tA\ta\thi",
            "C_O\ta\t2", "TALK\tB\tb\tbye", "C_OA", "TALK\tC\tc\tgone");
        CharaTalkBalance chara = talk.cCharaBalance;
        // The script waits for each character's add animation, so b appears only after fAnimSec
        // has passed since a appeared.
        Stage.Until(() => chara.transform.childCount == 1);
        float added = Time.time;
        Assert.True(chara.IsAnimWorking());
        Stage.Until(() => chara.transform.childCount == 2);
        Assert.True(Time.time - added > chara.fAnimSec - 0.01f);

        Assert.Equal("A:hi", Stage.Read(talk));
        Image a = chara.transform.Find("a").GetComponent<Image>();
        Image b = chara.transform.Find("b").GetComponent<Image>();
        Assert.Equal("Pic/Chara/a_2", a.overrideSprite.name);
        Assert.Equal("Pic/Chara/b_1", b.overrideSprite.name);
        Assert.Equal(-1f, a.transform.localScale.x);
        Assert.Equal(-1f, b.transform.localScale.x);
        Assert.Equal(new Vector3(-200f, 0f, 0f), a.transform.localPosition);
        Assert.Equal(new Vector3(200f, 0f, 0f), b.transform.localPosition);
        Assert.True(a.color.r > b.color.r);

        Assert.Equal("B:bye", Stage.Read(talk));
        Assert.True(a == null);
        Assert.Equal(1, chara.transform.childCount);
        Assert.Equal("C:gone", Stage.Read(talk));
        Assert.Equal(0, chara.transform.childCount);
    }

    [Fact]
    public void BGIN_FadesTheBackgroundInOverTwoSeconds_BeforeTheScriptGoesOn()
    {
        // BGIN fades the background in over two seconds, about half opaque at one second, and no
        // text is typed until the fade ends. Afterwards the black layer is fully opaque.
        TalkSys talk = Stage.Play("BGIN\troom", "TALK\tA\ta\tafter");
        BG2 bg = talk.cBG2;
        Stage.Until(() => bg.oBG.overrideSprite != null);
        float start = Time.time;
        Assert.Equal("Pic/BG/room", bg.oBG.overrideSprite.name);
        Host.Run(1f);
        Assert.InRange(bg.oBG.color.a, 0.4f, 0.6f);
        Assert.Equal("", talk.cTalkBoard.tTalk.text);

        Stage.Until(() => talk.cTalkBoard.tTalk.text.Length > 0);
        Assert.True(Time.time - start > 1.99f);
        Assert.Equal(1f, bg.oBG.color.a);
        Assert.Equal(1f, bg.oBlack.color.a);
    }

    [Fact]
    public void BackgroundAndLightCommands_SetThePictureTheBlackLayerAndTheLight()
    {
        // BGIN0 shows a picture at full alpha at once, and BGOUT hides it. BGIN0 with BG_BLACK
        // shows the black layer, and BG_NONE clears it. LIGHT 0.5 and LIGHTOFF show the light mask
        // at alpha 0.5 and mark the room dark, and LIGHTON hides the mask again.
        TalkSys talk = Stage.Play("BGIN0\thall", "TALK\tA\ta\t1", "BGOUT", "TALK\tA\ta\t2", "BGIN0\tBG_BLACK", "TALK\tA\ta\t3",
            "BG_NONE", "LIGHT\t0.5", "LIGHTOFF", "TALK\tA\ta\t4", "LIGHT\t-1", "LIGHTON", "TALK\tA\ta\t5");
        BG2 bg = talk.cBG2;
        Stage.Read(talk);
        Assert.Equal("Pic/BG/hall", bg.oBG.overrideSprite.name);
        Assert.Equal(1f, bg.oBG.color.a);
        Stage.Read(talk);
        Assert.Equal(0f, bg.oBG.color.a);
        Stage.Read(talk);
        Assert.Equal(1f, bg.oBlack.color.a);
        Stage.Read(talk);
        Assert.Equal(0f, bg.oBlack.color.a);
        Assert.True(talk.PanelLightMask.activeSelf);
        Assert.Equal(0.5f, talk.PanelLightMask.GetComponent<CanvasGroup>().alpha);
        Assert.False(GlobalSetting.core.GD.isRoomLightOn);
        Stage.Read(talk);
        Assert.False(talk.PanelLightMask.activeSelf);
        Assert.True(GlobalSetting.core.GD.isRoomLightOn);
    }

    [Fact]
    public void ImageProcess_RunsItsTweens_AndTheScriptGoesOnWhenTheyEnd()
    {
        // The script waits for the image tweens, so "moved" appears only after about two seconds,
        // with key at 30,40 scaled 2 by 3. OFF hides the image, DELETE destroys it, and STOP
        // leaves the zoom image at scale 2 on each axis.
        TalkSys talk = Stage.Play("IMG_PROCESS\tON\tkey\t10\t20\t100\t50\t0\t1\t1", "IMG_PROCESS\tMOVE\tkey\t30\t40\t1\t1\t0.5",
            "IMG_PROCESS\tSCALE\tkey\t2\t3\t0.5", "TALK\tA\ta\tmoved", "IMG_PROCESS\tOFF\tkey\t1\t0\t0.5", "TALK\tA\ta\thidden",
            "IMG_PROCESS\tDELETE\tkey", "IMG_PROCESS\tZOOM_FADE\tzoom\t0\t0\t10\t10\t0\t1\t1\t2\t0.5", "IMG_PROCESS\tSTOP\tzoom",
            "TALK\tA\ta\tdeleted");
        Stage.Until(() => talk.cBG2.transform.Find("key") != null);
        float start = Time.time;
        Transform key = talk.cBG2.transform.Find("key");
        Image image = key.GetComponent<Image>();
        Assert.Equal("Pic/Img/key", image.overrideSprite.name);
        Assert.Equal(new Vector2(100f, 50f), ((RectTransform)key).sizeDelta);

        Assert.Equal("A:moved", Stage.Read(talk));
        Assert.True(Time.time - start > 1.99f);
        Assert.Equal(1f, image.color.a);
        Assert.Equal(new Vector3(30f, 40f, 0f), key.localPosition);
        Assert.Equal(new Vector3(2f, 3f, 1f), key.localScale);
        Assert.Equal("A:hidden", Stage.Read(talk));
        Assert.False(key.gameObject.activeSelf);
        Assert.Equal("A:deleted", Stage.Read(talk));
        Assert.True(key == null);
        Assert.Equal(new Vector3(2f, 2f, 2f), talk.cBG2.transform.Find("zoom").localScale);
    }

    [Fact]
    public void FlagsItemsAndNotes_ReachTheSavedXml()
    {
        // These commands reach GlobalData.xml before the line is read, and one of them plays
        // Sound/SE/12.
        TalkSys talk = Stage.Play("SETF\tGame004\t3", "GETITEM\t301", "GETITEM\t302", "DELITEM\t301", "NOTE\tclue\tthe code", "TALK\tA\ta\tdone");
        Stage.Read(talk);
        GlobalData saved = GT.Deserialize<GlobalData>(Stage.SavedFile("GlobalData.xml"));
        Assert.Equal(3, saved.Flag[saved.FindFlag("Game004")].ST);
        // Item 200 is held from the start; 301 was added and then deleted.
        Assert.Equal(new[] { "200", "302" }, saved.ItemFlag.Select(f => f.ID));
        Assert.Equal("clue|the code|309號房", saved.Notebook[0].noteLabel + "|" + saved.Notebook[0].noteData + "|" + saved.Notebook[0].noteAt);
        Assert.Contains(GlobalSetting.core.aAudio.SE.oneShots, c => c.name == "Sound/SE/12");
    }

    [Fact]
    public void IF_GoesOnWhenEveryFlagPasses_AndEndsTheTalkOnAFailedOne()
    {
        // IF takes rules in CheckActFlag's form. Both rules pass in the first IF on a new game.
        // Game203_>_0 fails in the second, so the talk ends before "not shown" and the text stays
        // "passed".
        TalkSys talk = Stage.Play("IF\tGame004_=_0\tGame203_<_1", "TALK\tA\ta\tpassed", "IF\tGame004_=_0\tGame203_>_0", "TALK\tA\ta\tnot shown");
        Text text = talk.cTalkBoard.tTalk;
        Assert.Equal("A:passed", Stage.Read(talk));
        Stage.Until(() => talk == null);
        Assert.Equal("passed", text.text);
        Assert.False(Stage.Controller.IsGameCtrlStateInSINARIO1());
    }

    [Fact]
    public void EVENT_AndNEXT_WithASkip_MoveToTheirScripts()
    {
        // A skip in Next jumps to its NEXT target, the Seek event. Seek's own NEXT is SEEK, and a
        // skip at its middle line lands on its last line.
        string seek = Stage.Event("Seek", "NEXT\tSEEK", "TALK\tB\tb\tjumped", "TALK\tB\tb\tmiddle", "TALK\tB\tb\tlast");
        string next = Stage.Event("Next", "NEXT\t" + seek, "TALK\tA\ta\tskip me", "TALK\tA\ta\tskipped");
        TalkSys talk = Stage.Play("EVENT\t" + next);
        Text text = talk.cTalkBoard.tTalk;
        Stage.Until(() => text.text.Length > 0);
        talk.ClickTalk();
        talk.ClickTalkSkip();
        Assert.Equal("B:jumped", Stage.Read(talk));

        Stage.Until(() => text.text == "m");
        talk.ClickTalk();
        talk.ClickTalkSkip();
        Stage.Until(() => text.text == "l");
        Assert.Equal("B:last", Stage.Read(talk));
        Stage.Until(() => talk == null);
    }

    [Fact]
    public void END_AndTO_SEEK_CloseTheTalk()
    {
        // END closes the talk before its next line and ends the SINARIO1 state. TO_SEEK closes the
        // talk before anything is typed.
        TalkSys talk = Stage.Play("TALK\tA\ta\tone", "END", "TALK\tA\ta\tnever");
        Stage.Read(talk);
        Stage.Until(() => talk == null);
        Assert.False(Stage.Controller.IsGameCtrlStateInSINARIO1());

        talk = Stage.Play("TO_SEEK", "TALK\tA\ta\tnever");
        Stage.Until(() => talk == null);
        Assert.Equal("", talk.cTalkBoard.tTalk.text);
    }

    [Fact]
    public void CHANGEROOM_SavesAndRunsTheNewRoomsEvent_WhoseCLOSE_LOADINGEndsTheLoading()
    {
        // CHANGEROOM 4 writes room 4 to account.xml, sets TimePo to 1 and shows loading. Loading
        // stays until room 4's CLOSE_LOADING, and the time it shows is checked against
        // fLoadingSec.
        Stage.Event("Room4_0", "CLOSE_LOADING", "TALK\tA\ta\tin room 4");
        TalkSys talk = Stage.Play("CHANGEROOM\t4", "TALK\tA\ta\tnever");
        Stage.Until(() => GlobalSetting.core.isLoading);
        float start = Time.time;
        Assert.Equal(4, GT.Deserialize_a<Account>(Stage.SavedFile("account.xml")).RoomID);
        Assert.Equal(1, GlobalSetting.core.GD.TimePo);
        Stage.Until(() => talk == null);

        TalkSys room4 = Host.Find<TalkSys>();
        Stage.Until(() => !GlobalSetting.core.isLoading);
        Assert.InRange(Time.time - start, GlobalSetting.core.fLoadingSec - 0.05f, GlobalSetting.core.fLoadingSec + 0.1f);
        Assert.Equal("A:in room 4", Stage.Read(room4));
    }

    [Fact]
    public void MusicAndSounds_FadeInStopAndPlay()
    {
        // MUSIC with 1 fades the track in: between 0.2 and 0.3 after half a second and at
        // AudioMaxVelume after 1.1 seconds. MUSIC with 0 starts at full volume. MUSICSTOP stops
        // the music and SE plays one shot.
        TalkSys talk = Stage.Play("MUSIC\tRoom\t1", "TALK\tA\ta\tplaying", "MUSICSTOP", "SE\t5\t1", "TALK\tA\ta\tstopped", "MUSIC\tStorm\t0", "TALK\tA\ta\tstorm");
        AudioSource mu = GlobalSetting.core.aAudio.MU;
        Stage.Until(() => mu.clip.name == "Sound/MU/Room");
        Host.Run(0.5f);
        Assert.InRange(mu.volume, 0.2f, 0.3f);
        Host.Run(0.6f);
        Assert.Equal(GlobalSetting.Config.AudioMaxVelume, mu.volume);
        Assert.True(mu.isPlaying);

        Stage.Read(talk);
        Stage.Read(talk);
        Assert.False(mu.isPlaying);
        Assert.Contains(GlobalSetting.core.aAudio.SE.oneShots, c => c.name == "Sound/SE/5");
        Stage.Until(() => mu.clip.name == "Sound/MU/Storm");
        Assert.Equal(GlobalSetting.Config.AudioMaxVelume, mu.volume);
    }
}
