/*
 * Drives each puzzle through reflection and the helpers below. StartGame plays a two-line talk
 * whose GAME line opens the puzzle, and hands back the puzzle once it exists. Each test then calls
 * the puzzle's public methods by name and reads its last Text for the result message. A solved or
 * cancelled puzzle must close and leave the talk board showing the line after GAME. The tile test
 * also reopens a puzzle to check that its board is kept.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests
{
    /// <summary>
    /// A talk whose GAME line starts the puzzle, with a line after it; the puzzle once it started.
    /// </summary>
    private static Game_Base StartGame(string name, out TalkSys talk)
    {
        // The TALK line after GAME is the line ReturnsToTheTalk expects to read as "A:after the
        // game", so these two lines must stay in this order.
        talk = Stage.Play("GAME\t" + name, "TALK\tA\ta\tafter the game");
        // Stage.Until steps frames until the puzzle object exists and fails the test if its frame
        // limit runs out first.
        Stage.Until(() => Host.Find<Game_Base>() != null);
        // Gives the new puzzle one more frame before its fields and children are read.
        Host.Frame();
        return Host.Find<Game_Base>();
    }

    /// <summary>
    /// Calls a public instance method by name, so any Game_Base subclass works here. GetMethod
    /// returns null for a missing or non-public name, and the Invoke call then throws.
    /// </summary>
    private static object Call(Game_Base game, string method, params object[] args)
    {
        return game.GetType().GetMethod(method).Invoke(game, args);
    }

    private static string Message(Game_Base game)
    {
        // GetComponentsInChildren without includeInactive skips inactive Texts, so this is the
        // last active Text in hierarchy order. Any Text placed after the message label would
        // change what is read.
        return game.GetComponentsInChildren<Text>().Last().text;
    }

    private static string Picture(Graphic graphic)
    {
        // A digit is read by its texture name if it is a RawImage and by its overrideSprite name
        // otherwise. Any Graphic that is neither makes the cast throw.
        return graphic is RawImage raw ? raw.texture.name : ((Image)graphic).overrideSprite.name;
    }

    private static void ReturnsToTheTalk(Game_Base game, TalkSys talk)
    {
        // Unity's overloaded == makes a destroyed object compare equal to null, so this waits
        // until the puzzle is destroyed.
        Stage.Until(() => game == null);
        Assert.True(talk.cTalkBoard.gameObject.activeSelf);
        // Reading the line queued after GAME shows that the script went on from where the puzzle
        // opened it.
        Assert.Equal("A:after the game", Stage.Read(talk));
    }

    /// <summary>
    /// Each case gives a puzzle and the value to set on each slot, in slot order. Slots beyond the
    /// listed values are never clicked.
    /// </summary>
    [Theory]
    [InlineData("Game001", "1,2,0,6,1,9,9,1")]
    [InlineData("Game003", "2,4,7,6")]
    [InlineData("Game005", "0,13,6,4,11")]
    [InlineData("Game006", "1,6,6,5")]
    [InlineData("Game007", "1,6,6,5,5")]
    [InlineData("Game009", "3,5,0,2,1,6,4")]
    [InlineData("Game014", "3,2,4,5")]
    [InlineData("Game016", "1,0,2,3")]
    [InlineData("Game019", "2,3,2,1,4,5,5,0")]
    [InlineData("Game020", "4,0,6,0,2,0")]
    [InlineData("Game201", "1,2,0,6,1,9,9,1")]
    [InlineData("Game202", "4,1,8,1")]
    [InlineData("Game204", "0,1,0,13,3,14,13")]
    [InlineData("Game205", "4,5,3,2,6")]
    [InlineData("Game207", "5,1,3,2,4")]
    [InlineData("Game208", "11,8,11,8")]
    [InlineData("Game209", "5,0,8,11,8,13,6")]
    [InlineData("Game210", "0,2,1,3")]
    [InlineData("Game211", "1,6,2,0,0")]
    [InlineData("Game213", "5,4,8,6")]
    [InlineData("Game214", "4,3,6,5,0,1")]
    [InlineData("Game215", "7,4,1,5,5,2,3,6")]
    [InlineData("Game216", "12,0,13,8,0")]
    [InlineData("Game217", "1,11,14,14,3")]
    [InlineData("Game218", "1,6,3,6,1,2,8,9")]
    [InlineData("Game219", "2,3,3,5")]
    [InlineData("Game220", "7,4,1,5,5,2,3,6")]
    [InlineData("Game221", "1,7,8,4,5,9,8,12")]
    public void SlotPuzzles_AWrongAnswerShowsSYS0000_TheRightOneGoesBackToTheTalk(string name, string answer)
    {
        Game_Base game = StartGame(name, out TalkSys talk);
        // The talk board is hidden while a puzzle is open.
        Assert.False(talk.cTalkBoard.gameObject.activeSelf);
        // Checking before any click, with every slot at its start value, must be a wrong answer
        // and show the common SYS0000 text.
        Call(game, "Check");
        Assert.Equal(GT.GetText("TextFile/Text/Common", "SYS0000"), Message(game));

        // Game_Base does not declare the slots, so they are read from each puzzle's public num
        // field by reflection.
        Slot[] slots = (Slot[])game.GetType().GetField("num").GetValue(game);
        int[] values = answer.Split(',').Select(int.Parse).ToArray();
        for (int i = 0; i < values.Length; i++)
        {
            // Each click moves a slot one step, so values[i] clicks from zero reach values[i]. For
            // example, six clicks give 6, and the assert checks the result.
            for (int k = 0; k < values[i]; k++)
            {
                slots[i].Click();
            }
            Assert.Equal(values[i], slots[i].GetNum());
        }
        Call(game, "Check");
        ReturnsToTheTalk(game, talk);
    }

    [Fact]
    public void ASlot_ShowsItsNextPicture_AndTurnsBackToZeroAfterTheLast()
    {
        Game_Base game = StartGame("Game016", out TalkSys talk);
        // The cast to Game016 reaches num without reflection.
        Slot slot = ((Game016)game).num[0];
        slot.Click();
        // The sprite checked is the one shown after the first click.
        Assert.Equal("Pic\\common\\d_samp_card3_01", slot.GetComponent<Image>().overrideSprite.name);
        slot.Click();
        slot.Click();
        slot.Click();
        // Three more clicks, four in all, bring this slot back to zero.
        Assert.Equal(0, slot.GetNum());
    }

    [Theory]
    [InlineData("Game002", "1856")]
    [InlineData("Game017", "9427")]
    [InlineData("Game212", "1856")]
    public void Keypads_ShowTheDigitsRightAligned_ClearThem_AndCheckTheCode(string name, string code)
    {
        Game_Base game = StartGame(name, out TalkSys talk);
        // num is read as a plain Array and each element is cast to Graphic, so it works with
        // whatever Graphic subtype the puzzle declares. Picture then handles both RawImage and
        // Image.
        Graphic[] digits = ((Array)game.GetType().GetField("num").GetValue(game)).Cast<Graphic>().ToArray();
        Call(game, "Input", code.Substring(0, 1));
        Call(game, "Input", code.Substring(1, 1));
        // Entries 4 to 7 form the display, and digits fill from the right. After two inputs only
        // the last two entries are active, with the first digit at index 6 and the second at 7.
        Assert.Equal(new[] { false, false, true, true }, digits.Skip(4).Select(d => d.gameObject.activeSelf));
        Assert.Equal("Pic/Common/e_num__" + code[0], Picture(digits[6]));
        Assert.Equal("Pic/Common/e_num__" + code[1], Picture(digits[7]));
        // Two digits are not the code, so Check gives SYS0000.
        Call(game, "Check");
        Assert.Equal(GT.GetText("TextFile/Text/Common", "SYS0000"), Message(game));

        Call(game, "Clear");
        Assert.All(digits.Skip(4), d => Assert.False(d.gameObject.activeSelf));
        // This types the four code digits and then an extra 0. Entry 7 still shows the code's last
        // digit (6 for 1856), so input past four digits neither shifts nor changes the display.
        // Check then accepts the code.
        foreach (char digit in code + "0")
        {
            Call(game, "Input", digit.ToString());
        }
        Assert.Equal("Pic/Common/e_num__" + code[3], Picture(digits[7]));
        Call(game, "Check");
        ReturnsToTheTalk(game, talk);
    }

    private static int[] Board(Game_Base game)
    {
        // GetAns returns the tiles as objects. Each tile's Num field is read by reflection, giving
        // the board as numbers in position order.
        object[] nods = (object[])Call(game, "GetAns");
        return nods.Select(n => (int)n.GetType().GetField("Num").GetValue(n)).ToArray();
    }

    [Theory]
    [InlineData("Game004", "Game004")]
    [InlineData("Game022", "Room17Game")]
    [InlineData("Game203", "Game203")]
    public void TilePuzzles_ComeBackAsLeft_AndSwappedIntoOrderSetTheirFlag(string name, string flag)
    {
        Game_Base game = StartGame(name, out TalkSys talk);
        int[] left = Board(game);
        // Cancel closes the talk together with the puzzle, and both objects are destroyed.
        game.Cancel();
        Stage.Until(() => talk == null);
        Assert.True(game == null);

        // Setting Room1_90 runs again the event that Stage.Play wrote, so the same puzzle opens a
        // second time.
        Stage.Controller.SetEvent("Room1_90");
        Stage.Until(() => Host.Find<Game_Base>() != null);
        Host.Frame();
        game = Host.Find<Game_Base>();
        talk = Host.Find<TalkSys>();
        // The reopened board must equal the board that was left.
        Assert.Equal(left, Board(game));

        // This sorts by swaps, re-reading the board each pass. For each position i, it finds where
        // tile i sits and clicks both tiles. For example, [2,0,1] becomes [0,2,1] at i=0 and
        // [0,1,2] at i=1.
        for (int i = 0; i < left.Length; i++)
        {
            int j = Array.IndexOf(Board(game), i);
            if (j != i)
            {
                Call(game, "Click", i.ToString());
                Call(game, "Click", j.ToString());
            }
        }
        GlobalData gd = GlobalSetting.core.GD;
        // Solving sets the puzzle's flag ST to 1 and shows SYS0001.
        Assert.Equal(1, gd.Flag[gd.FindFlag(flag)].ST);
        Assert.Equal(GT.GetText("TextFile/Text/Common", "SYS0001"), Message(game));
        // Game022 returns to the talk once solved. The other two stay open and answer a further
        // click with SYS0002.
        if (name == "Game022")
        {
            ReturnsToTheTalk(game, talk);
        }
        else
        {
            Call(game, "Click", "0");
            Assert.Equal(GT.GetText("TextFile/Text/Common", "SYS0002"), Message(game));
        }
    }

    [Fact]
    public void TheMelody_IsCheckedThenReplayed_BeforeTheGameEnds()
    {
        Game021 game = (Game021)StartGame("Game021", out TalkSys talk);
        AudioSource se = GlobalSetting.core.aAudio.SE;
        // The background music is stopped while this puzzle runs.
        Assert.False(GlobalSetting.core.aAudio.MU.isPlaying);
        // A single note, 8, is a wrong answer.
        game.Btn_no_click("8");
        game.Check();
        Assert.Equal(GT.GetText("TextFile/Text/Common", "SYS0000"), Message(game));

        // Btn_Clean empties the entered notes before the answer in sAns is typed note by note.
        game.Btn_Clean();
        foreach (string note in game.sAns.Split(','))
        {
            game.Btn_no_click(note);
        }
        // Counting the one-shot sounds played so far lets the replay be told apart from the sounds
        // made while typing.
        int typed = se.oneShots.Count;
        game.Check();
        // A right answer shows SYS9998 and keeps the puzzle open.
        Assert.Equal(GT.GetText("TextFile/Text/Common", "SYS9998"), Message(game));
        // Cancel does not close the puzzle at this point. The test waits for SYS9999, and a Check
        // and a Cancel after that still leave the puzzle open, as asserted below.
        game.Cancel();
        string over = GT.GetText("TextFile/Text/Common", "SYS9999");
        Stage.Until(() => Message(game) == over);
        game.Check();
        game.Cancel();
        // Keeps only sounds under Sound/SE/game21/ played after the count and cuts off that
        // 16-character prefix. What is left are the note names in play order, compared with sAns.
        string[] replayed = se.oneShots.Skip(typed).Where(c => c.name.StartsWith("Sound/SE/game21/")).Select(c => c.name.Substring(16)).ToArray();
        Assert.Equal(game.sAns.Split(','), replayed);
        Assert.True(game != null);

        // The puzzle then closes by itself, returns to the talk and starts the music again.
        ReturnsToTheTalk(game, talk);
        Assert.True(GlobalSetting.core.aAudio.MU.isPlaying);
    }

    [Fact]
    public void Cancel_ClosesTheTalkWithThePuzzle()
    {
        // Cancelling ends the talk, plays the music again and takes the controller out of its
        // SINARIO1 state.
        Game_Base game = StartGame("Game021", out TalkSys talk);
        game.Cancel();
        Stage.Until(() => talk == null);
        Assert.True(game == null);
        Assert.True(GlobalSetting.core.aAudio.MU.isPlaying);
        Assert.False(Stage.Controller.IsGameCtrlStateInSINARIO1());
    }
}
