/*
 * Checks saving and loading of user data through GlobalSetting.core. Each test starts at the
 * title, changes GlobalData or the account, and saves. It then reloads, or reads the XML files
 * under Stage.SavedFile directly with GT's deserializers. The tests cover a round trip, room data
 * taken from the account file, filling in an old save, the reset by CleanUserData, the text speed
 * and the rule strings of CheckActFlag.
 */
using System.IO;
using System.Linq;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveAndLoad_RoundTripThroughTheXmlFiles()
    {
        Stage.ToTitle();
        GlobalData gd = GlobalSetting.core.GD;
        gd.AddItem("301");
        gd.Flag[gd.FindFlag("Game004")].ST = 1;
        gd.AddNote("clue", "2476");
        gd.TextDspSpeed = 2;
        GlobalSetting.core.SaveUserData();
        // A fresh GlobalData makes sure the values checked below come from the files, not from
        // memory.
        GlobalSetting.core.GD = new GlobalData();

        GlobalSetting.core.LoadUserData();
        gd = GlobalSetting.core.GD;
        // Item 200 is held from the start, so the added item 301 comes after it.
        Assert.Equal(new[] { "200", "301" }, gd.ItemFlag.Select(f => f.ID));
        Assert.Equal(1, gd.Flag[gd.FindFlag("Game004")].ST);
        // AddNote gets only the label and the data; noteAt is filled in by the game and comes back
        // with this value.
        Assert.Equal("309號房", gd.Notebook[0].noteAt);
        Assert.Equal("2476", gd.Notebook[0].noteData);
        Assert.Equal(2, gd.TextDspSpeed);
    }

    [Fact]
    public void Load_TakesTheRoomFromTheAccount_AndARoomOfZeroBecomesOne()
    {
        Stage.ToTitle();
        GlobalSetting core = GlobalSetting.core;
        // GD saves room 4, but account.xml is then rewritten with RoomID 0 and RoomST 3.
        core.GD.RoomID = 4;
        core.SaveUserData();
        core.account.RoomID = 0;
        core.account.RoomST = 3;
        // This writes the account file directly, so only account.xml differs from what
        // SaveUserData wrote.
        GT.Seialize_a(Stage.SavedFile("account.xml"), core.account);

        core.LoadUserData();
        // Load takes the room from the account, not from GlobalData.xml, and turns room 0 into
        // room 1. RoomST 3 is kept as it is.
        Assert.Equal(1, core.GD.RoomID);
        Assert.Equal(3, core.GD.RoomST);
    }

    [Fact]
    public void Load_AddsTheFlagsAnOldSaveLacks_AndWritesMissingAccountFiles()
    {
        Stage.ToTitle();
        GlobalSetting core = GlobalSetting.core;
        // Removing Room17Game before saving leaves a save without that flag.
        core.GD.Flag.RemoveAll(f => f.ID == "Room17Game");
        core.SaveUserData();
        File.Delete(Stage.SavedFile("account.xml"));
        File.Delete(Stage.SavedFile("account_orders.xml"));

        core.LoadUserData();
        // Load adds the missing flag back at 0 and writes both deleted account files again.
        Assert.Equal(0, core.GD.Flag[core.GD.FindFlag("Room17Game")].ST);
        Assert.True(File.Exists(Stage.SavedFile("account.xml")));
        Assert.True(File.Exists(Stage.SavedFile("account_orders.xml")));
    }

    [Fact]
    public void CleanUserData_LeavesFreshFiles()
    {
        Stage.ToTitle();
        GlobalSetting core = GlobalSetting.core;
        core.GD.RoomID = 5;
        core.GD.AddItem("301");
        core.SaveUserData();

        // CleanUserData rewrites the files: GlobalData at room 1 with only item 200, an account at
        // room 1, no orders, and isNewGame set.
        core.CleanUserData();
        GlobalData saved = GT.Deserialize<GlobalData>(Stage.SavedFile("GlobalData.xml"));
        Assert.Equal(1, saved.RoomID);
        Assert.Equal(new[] { "200" }, saved.ItemFlag.Select(f => f.ID));
        Assert.Equal(1, GT.Deserialize_a<Account>(Stage.SavedFile("account.xml")).RoomID);
        Assert.Empty(GT.Deserialize<Account_Orders>(Stage.SavedFile("account_orders.xml")).Orders);
        Assert.True(core.isNewGame);
    }

    [Fact]
    public void TextSpeed_IsSaved_AndGivesTheTypingDelay()
    {
        Stage.ToTitle();
        GlobalSetting core = GlobalSetting.core;
        // SetTextSpeed saves at once. GetTextSpeedCDN maps speed 0 to 10, 1 to 6 and 2 to 0, and
        // an out-of-range 9 also gives 0.
        core.SetTextSpeed(0);
        Assert.Equal(0, GT.Deserialize<GlobalData>(Stage.SavedFile("GlobalData.xml")).TextDspSpeed);
        Assert.Equal(10, core.GetTextSpeedCDN());
        core.SetTextSpeed(1);
        Assert.Equal(6, core.GetTextSpeedCDN());
        core.SetTextSpeed(2);
        Assert.Equal(0, core.GetTextSpeedCDN());
        core.SetTextSpeed(9);
        Assert.Equal(0, core.GetTextSpeedCDN());
    }

    [Fact]
    public void CheckActFlag_AppliesEachRule()
    {
        Stage.ToTitle();
        GlobalSetting core = GlobalSetting.core;
        core.GD.Flag[core.GD.FindFlag("Game004")].ST = 2;
        // A rule has the form ID_op_value, with op as =, > or <, compared against the flag's ST.
        // With ST 2: 2>1 passes, 2>2 fails and 2<3 passes.
        Assert.True(core.CheckActFlag("Game004_=_2"));
        Assert.False(core.CheckActFlag("Game004_=_1"));
        Assert.True(core.CheckActFlag("Game004_>_1"));
        Assert.False(core.CheckActFlag("Game004_>_2"));
        Assert.True(core.CheckActFlag("Game004_<_3"));
        Assert.False(core.CheckActFlag("Game004_<_2"));
        // An empty rule is false, but a rule on a flag ID that does not exist is true.
        Assert.False(core.CheckActFlag(""));
        Assert.True(core.CheckActFlag("Unknown_=_1"));
    }
}
