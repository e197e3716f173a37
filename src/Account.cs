/// <summary>
/// The player's account, saved as account.xml: the room reached and what was bought.
/// </summary>
[System.Serializable]
public class Account
{
    public int RoomID = 1;
    public int SubRoomID = 0;
    public int RoomST = 0;

    public int buy_1_cafe = 0;
    public int buy_team_cafe = 0;
    public int buy_like_game = 0;
    public int buy_no_ads = 0;

    public void newUser()
    {
        RoomID = 1;
        SubRoomID = 0;
        RoomST = 0;
        buy_1_cafe = 0;
        buy_team_cafe = 0;
        buy_like_game = 0;
        buy_no_ads = 0;
    }
}
