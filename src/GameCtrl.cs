using UnityEngine;

/// <summary>
/// The controller of a game in play, on Prefab/GameCtrl. It runs each event in a TalkSys of its
/// own and takes the messages that the talk and the puzzles send.
/// </summary>
public class GameCtrl : Link_Base
{
    private enum STATE
    {
        INIT = 0,
        SINARIO1 = 1,
        ROOM = 2,
        GAMEOVER = 3,
    }

    private int state;
    private TalkSys cTalkSys;

    private void Start()
    {
        GlobalSetting.core.GetSaveData();
        SetRoomEvent();
    }

    public bool IsGameCtrlStateInSINARIO1()
    {
        return state == (int)STATE.SINARIO1;
    }

    public void SetEvent(string eventID)
    {
        cTalkSys = GT.Instantiate("Prefab/TalkSys", "TalkSys", transform).GetComponent<TalkSys>();
        cTalkSys.SetEvent(eventID);
        state = (int)STATE.SINARIO1;
    }

    private void SetRoomEvent()
    {
        SetEvent("Room" + GlobalSetting.core.GD.RoomID + "_" + GlobalSetting.core.GD.RoomST);
    }

    /// <summary>
    /// The TalkSys that sent the message sets its own state after this returns, so it is only
    /// destroyed here, never started again.
    /// </summary>
    private void CloseTalk()
    {
        Destroy(cTalkSys.gameObject);
        cTalkSys = null;
        state = (int)STATE.ROOM;
    }

    public override void BTNProc(GameObject obj)
    {
        string msg = obj.name;
        switch (msg)
        {
            case "Talk_Compleate":
                CloseTalk();
                break;
            case "Game_OK":
                cTalkSys.SetGame((int)TalkSys.GAMERESULT.COMP);
                break;
            case "Game_Cancel":
                cTalkSys.SetGame((int)TalkSys.GAMERESULT.CANCEL);
                break;
            case "ChangeRoom":
                GlobalSetting.core.SaveUserData();
                GlobalSetting.core.isLoading = true;
                CloseTalk();
                SetRoomEvent();
                break;
            case "CLOSE_LOADING":
                GlobalSetting.core.isLoading = false;
                break;
            case "Game_Over":
                CloseTalk();
                GT.Instantiate(GlobalSetting.isTrial ? "Prefab/GameOverTrial" : "Prefab/GameOver", "GameOver", transform);
                state = (int)STATE.GAMEOVER;
                break;
            default:
                // CallGame, ResetRoomItem, LIGHTON and LIGHTOFF concern the room view.
                if (msg.StartsWith("GETITEM_"))
                {
                    GlobalSetting.core.GD.AddItem(msg.Substring("GETITEM_".Length));
                }
                else if (msg.StartsWith("DELITEM_"))
                {
                    GlobalSetting.core.GD.DelItem(msg.Substring("DELITEM_".Length));
                }
                break;
        }
    }
}
