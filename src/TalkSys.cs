/*
 * Runs a scene script one step at a time from Update. Each loaded line is a string array whose
 * first field names a command, such as character, talk, choice, mini-game, flag, sound, light,
 * background or image steps; a line with an unrecognised first field is shown as narration.
 * SetTalk fills sData, rewinds iPo to 0 and enters PROC. In PROC, Update executes the line at iPo,
 * picks the next state and advances iPo. WAIT holds until a click reaches ClickBoard, EFFECT until
 * a LeanTween completion callback fires, GAME until SetGame reports a result, and CHECKEND returns
 * to PROC or ends the talk when no lines remain; hand-offs to the scene controller go through
 * SendMSG2Ctrl, which also sets the next state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TalkSys : MonoBehaviour
{
    /// <summary>
    /// Values stored in the int field state. Update's switch handles only PROC, GAME, WAIT and
    /// CHECKEND; in CLOSE, EFFECT, FADEIN or MAX it does nothing. Leaving EFFECT therefore depends
    /// on a tween callback or EffectEnd setting CHECKEND.
    /// </summary>
    private enum STATE
    {
        CLOSE = 0,
        PROC = 1,
        WAIT,
        GAME,
        CHECKEND,
        EFFECT,
        FADEIN,
        MAX
    }

    /// <summary>
    /// Overlay driven by LIGHT lines: hidden for -1, otherwise shown with its CanvasGroup alpha set
    /// to the given value.
    /// </summary>
    public GameObject PanelLightMask;

    public GameObject gClickTalkHistory;
    /// <summary>
    /// Hidden at Start and again each time SetTalk loads a new script.
    /// </summary>
    public GameObject gClickTalkPoint;

    /// <summary>
    /// Image objects created by IMG_PROCESS, keyed by image name, so later commands for the same
    /// name reuse one object; only DELETE removes an entry.
    /// </summary>
    private Dictionary<string, GameObject> imgDictionary = new Dictionary<string, GameObject>();
    /// <summary>
    /// Image targeted by the most recent IMG_PROCESS line. setSpriteAlpha and the OFF completion
    /// callback read this field when they run, so they act on whatever image it points to at that
    /// moment.
    /// </summary>
    private GameObject oImgObject;

    public GameObject gBG;
    public Transform tGame;
    public CharaTalkBalance cCharaBalance;
    public TalkBoard cTalkBoard;
    public TalkBoard_Choice cTalkBoard_Choice;
    public BG2 cBG2;

    /// <summary>
    /// Current STATE value, kept as an int and compared through casts.
    /// </summary>
    private int state;

    /// <summary>
    /// Index into sData of the next line Update will execute; a value equal to sData.Count ends the
    /// talk.
    /// </summary>
    public int iPo;

    /// <summary>
    /// Loaded script: one string array per line, where field 0 is the command name or, for
    /// narration, the text itself.
    /// </summary>
    private List<string[]> sData = new List<string[]>();

    private GameObject gGame;
    private GameObject gEffect;

    /// <summary>
    /// While true, Update returns at once and the script does not advance.
    /// </summary>
    private bool bWait;
    /// <summary>
    /// Target set by a NEXT line for ClickTalkSkip: "SEEK" jumps to the last line, and anything
    /// else is read as a script file. Every SetTalk clears it.
    /// </summary>
    private string sSkipToNext = string.Empty;
    /// <summary>
    /// Script files that ClickChoice_A and ClickChoice_B load, taken from fields 4 and 5 of the
    /// last CHOICE line.
    /// </summary>
    private string sChoice_A_Event = string.Empty;
    private string sChoice_B_Event = string.Empty;

    /// <summary>
    /// GAMERESULT value polled in the GAME state; set to PLAY when a game starts and changed from
    /// outside through SetGame.
    /// </summary>
    private int iGameResult;

    public Camera cCamera;

    /// <summary>
    /// Resources folder prefix for sprites loaded by IMG_PROCESS.
    /// </summary>
    private string IMG_PATH = "Pic/Img";

    /// <summary>
    /// Outcome codes passed to SetGame as ints. In the GAME state, COMP resumes the script and
    /// CANCEL ends the talk, while PLAY and FAIL keep it waiting.
    /// </summary>
    public enum GAMERESULT
    {
        CLOSE = 0,
        PLAY,
        COMP,
        FAIL,
        CANCEL
    }

    /// <summary>
    /// Maps a state int to its name for log output; any value outside the enum gives "NONE".
    /// </summary>
    public string STATE_DSP(int st)
    {

        switch (st)
        {
            case (int)STATE.CLOSE: return "CLOSE";
            case (int)STATE.PROC: return "PROC";
            case (int)STATE.WAIT: return "WAIT";
            case (int)STATE.GAME: return "GAME";
            case (int)STATE.CHECKEND: return "CHECKEND";
            case (int)STATE.EFFECT: return "EFFECT";
            case (int)STATE.FADEIN: return "FADEIN";
            case (int)STATE.MAX: return "MAX";
            default: break;
        }
        return "NONE";
    }

    public void SkipToNext()
    {
        // "SEEK" moves iPo to the last line and then clicks. If the board accepts the click and
        // the state is WAIT, CHECKEND follows; because iPo (Count - 1) is still below Count, the
        // final line runs next. For example, with 12 lines iPo becomes 11.
        if (string.Compare("SEEK", sSkipToNext) == 0)
        {
            iPo = sData.Count - 1;
            ClickTalk();
        }
        else
        {
            // Any other value is a script path. The new script replaces the current one, and the
            // characters and text board are reset, which SetTalk alone does not do.
            MTextReader m = GT.ReadFile(sSkipToNext);
            SetTalk(m.Array);
            cCharaBalance.Reset();
            cTalkBoard.Reset();
            sSkipToNext = string.Empty;
        }
    }

    // Use this for initialization
    void Start()
    {
        gClickTalkPoint.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Both checks run before the state switch, so nothing advances while bWait is set or a
        // character animation is still playing.
        if(bWait)
        {
            return;
        }

        if (cCharaBalance.IsAnimWorking())
        {
            return;
        }

        switch (state)
        {
            case (int)STATE.PROC:
            {
                // Out of lines, so the talk ends; an empty script ends here on its first PROC
                // frame.
                if (iPo >= sData.Count)
                {
                    SendMSG2Ctrl("Talk_Compleate" , (int)STATE.CLOSE);
                }
                else
                {
                    switch (sData[iPo][0])
                    {
                        case "CLOSE_LOADING":
                            {
                                 // Returning skips iPo++, so this line is retried every frame
                                 // until GT.CompTime(0, fLoadingSec) reports true; only then is
                                 // the controller told to close the loading screen.
                                 if (!GT.CompTime(0, GlobalSetting.core.fLoadingSec))
                                {
                                    return;
                                }

                                SendMSG2Ctrl("CLOSE_LOADING", (int)STATE.CHECKEND);
                                break;
                            }

                        case "C_R":
                            {
                                state = (int)STATE.CHECKEND;

                                // int.Parse throws on a non-numeric field, which ends this Update
                                // before iPo++ is reached.
                                cCharaBalance.RotateChara(int.Parse(sData[iPo][1]));
                                break;
                            }

                        case "C_I":
                            {
                                // While the text board is fully transparent, its fade-in starts
                                // and the method returns without advancing. When the fade ends,
                                // CHECKEND sends Update back to PROC and this same line runs again
                                // with the board visible. TALK, CHOICE and the default case follow
                                // the same pattern.
                                if (gBG.GetComponent<CanvasGroup>().alpha == 0)
                                {
                                    SetEffect("TEXTBOARD_FADEIN");
                                    return;
                                }

                                state = (int)STATE.CHECKEND;

                                // C_I adds the character with 0 as the first argument and C_IR
                                // with 180; both pass fields 1 and 2.
                                cCharaBalance.AddChara(0, sData[iPo][1], sData[iPo][2]);
                            }
                            break;

                        case "C_IR":
                            {
                                state = (int)STATE.CHECKEND;

                                cCharaBalance.AddChara(180, sData[iPo][1], sData[iPo][2]);
                            }
                            break;

                        case "C_O":
                            {
                                state = (int)STATE.CHECKEND;

                                cCharaBalance.DelChara(sData[iPo][1], sData[iPo][2]);
                                break;
                            }
                        case "C_OA":
                            {
                                state = (int)STATE.CHECKEND;

                                cCharaBalance.DelChara();
                                break;
                            }
                        case "C_P":
                            {
                                state = (int)STATE.CHECKEND;

                                cCharaBalance.SetCharaPosition();
                                break;
                            }
                        // SetEffect handles only TEXTBOARD_FADEIN. For any other name the state
                        // stays PROC, and the following line runs on the next frame.
                        case "EFFECT":
                            {
                                SetEffect(sData[iPo][1]);
                                break;
                            }

                        case "TALK":
                            {
                                if (gBG.GetComponent<CanvasGroup>().alpha == 0)
                                {
                                    SetEffect("TEXTBOARD_FADEIN");
                                    return;
                                }

                                // WAIT is set before the field count is checked, so a short TALK
                                // line is skipped at the next click.
                                state = (int)STATE.WAIT;

                                // TALK needs at least four fields: field 1 is the shown name,
                                // field 2 the character id passed to cCharaBalance.Talk, and field
                                // 3 the text.
                                if (sData[iPo].Length < 4)
                                {
                                    dumpPrint("Update", " GState.m_State : " + STATE_DSP(state) + " , iPo( " + iPo + " ) , Error: TALK Format Error ");
                                    break;
                                }
                                cTalkBoard.SetData(sData[iPo][3]);
                                cCharaBalance.Talk(sData[iPo][2]);
                                cTalkBoard.SetCharaName(sData[iPo][1]);
                                // 会話履歴
                                if (((GameCtrl)GlobalSetting.core.GetController()).IsGameCtrlStateInSINARIO1())
                                {
                                    // History receives fields 2, 1 and 3 in that order, and only
                                    // while the controller reports the SINARIO1 state.
                                    GlobalSetting.core.addTalk(sData[iPo][2], sData[iPo][1], sData[iPo][3]);
                                }

                                break;
                            }

                        case "CHOICE":
                            {
                                if (gBG.GetComponent<CanvasGroup>().alpha == 0)
                                {
                                    SetEffect("TEXTBOARD_FADEIN");
                                    return;
                                }

                                state = (int)STATE.WAIT;

                                // CHOICE needs exactly six fields: fields 1 to 3 go to the choice
                                // board, and fields 4 and 5 name the scripts for each answer. The
                                // state stays WAIT, and ClickChoice_A or ClickChoice_B replaces
                                // the script with the chosen file.
                                if (sData[iPo].Length != 6)
                                {
                                    dumpPrint("Update", " GState.m_State : " + STATE_DSP(state) + " , iPo( " + iPo + " ) , Error: CHOICE Format Error ");
                                    break;
                                }
                                sChoice_A_Event = sData[iPo][4];
                                sChoice_B_Event = sData[iPo][5];

                                cTalkBoard_Choice.SetData(sData[iPo][1], sData[iPo][2], sData[iPo][3]);
                                Debug.Log("Choice :   " + sData[iPo][0] + "  ,   " + sData[iPo][1] + "  ,   " + sData[iPo][2] + "  ,   " + sData[iPo][3] + "  ,   " + sData[iPo][4] + "  ,   " + sData[iPo][5] + "  , ");

                                cTalkBoard.Reset();
                                cTalkBoard.SetVisible(false);
                                cTalkBoard_Choice.SetVisible(true);
                            }
                            break;

                        case "SETFACE":
                            {
                                state = (int)STATE.CHECKEND;

                                cCharaBalance.SetFace(sData[iPo][1], sData[iPo][2]);
                                break;
                            }

                        case "GAME":
                            {

                                // Only one game instance exists at a time: any previous one is
                                // destroyed before the prefab named by field 1 is instantiated
                                // under tGame from Prefab/Game/.
                                if (gGame != null)
                                    Destroy(gGame);

                                gGame = GT.Instantiate("Prefab/Game/" + sData[iPo][1], sData[iPo][1], tGame);

                                iGameResult = (int)GAMERESULT.PLAY;
                                cCharaBalance.gameObject.SetActive(false);
                                cTalkBoard.Reset();
                                cTalkBoard.gameObject.SetActive(false);
                                // The state becomes GAME, so from the next frame Update polls
                                // iGameResult instead of reading lines.
                                SendMSG2Ctrl("CallGame", (int)STATE.GAME);
                            }
                            break;

                        case "IF":
                            {
                                state = (int)STATE.CHECKEND;

                                // Every field after the command is a flag that must pass
                                // CheckActFlag, and the first one that fails ends the talk. A line
                                // with no flags passes and continues.
                                for (int i = 1; i < sData[iPo].Length; i++)
                                {
                                    if (GlobalSetting.core.CheckActFlag(sData[iPo][i]) == false)
                                    {
                                        SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                                        return;
                                    }
                                }
                            }
                            break;

                        case "SETF":
                            {
                                state = (int)STATE.CHECKEND;

                                // Every flag entry whose ID matches field 1 gets field 2 as its ST
                                // value. If none matches, nothing changes, but the save and the
                                // ResetRoomItem message still follow.
                                for (int i = 0; i < GlobalSetting.core.GD.Flag.Count; i++)
                                {
                                    if (GlobalSetting.core.GD.Flag[i].ID == sData[iPo][1])
                                    {
                                        GlobalSetting.core.GD.Flag[i].ST = int.Parse(sData[iPo][2]);
                                    }
                                }

                                GlobalSetting.core.SaveUserData();

                                SendMSG2Ctrl("ResetRoomItem", (int)STATE.CHECKEND);

                            }
                            break;
                        case "SAVE":
                            {

                                state = (int)STATE.CHECKEND;
                                GlobalSetting.core.SaveUserData();
                                break;
                            }
                        case "GETITEM":
                            {

                                // The controller handles the item message first, and SendMSG2Ctrl
                                // sets CHECKEND; user data is saved afterwards and the sound
                                // effect plays.
                                SendMSG2Ctrl("GETITEM_" + sData[iPo][1], (int)STATE.CHECKEND);

                                GlobalSetting.core.SaveUserData();


                                GlobalSetting.core.aAudio.PlaySE("12", 4.0f);
                                break;
                            }

                        case "DELITEM":
                            {
                                SendMSG2Ctrl("DELITEM_" + sData[iPo][1], (int)STATE.CHECKEND);

                                GlobalSetting.core.SaveUserData();
                                break;
                            }

                        case "MUSIC":
                            {
                                state = (int)STATE.CHECKEND;

                                // float.Parse follows the current culture's number format, and it
                                // throws on text it cannot read.
                                GlobalSetting.core.aAudio.FadeIn(sData[iPo][1], float.Parse(sData[iPo][2]));
                                break;
                            }

                        case "MUSICSTOP":
                            {
                                state = (int)STATE.CHECKEND;
                                GlobalSetting.core.aAudio.StopMU();
                                break;
                            }

                        case "SE":
                            {
                                state = (int)STATE.CHECKEND;
                                GlobalSetting.core.aAudio.PlaySE(sData[iPo][1], float.Parse(sData[iPo][2]));
                                break;
                            }

                        case "LIGHTOFF":
                            {
                                state = (int)STATE.CHECKEND;
                                GlobalSetting.core.GD.isRoomLightOn = false;
                                SendMSG2Ctrl("LIGHTOFF", (int)STATE.CHECKEND);
                                break;
                            }

                        case "LIGHTON":
                            {
                                state = (int)STATE.CHECKEND;
                                GlobalSetting.core.GD.isRoomLightOn = true;
                                SendMSG2Ctrl("LIGHTON", (int)STATE.CHECKEND);
                                break;
                            }

                        case "LIGHT":
                            {
                                state = (int)STATE.CHECKEND;
                                float alpha = 0f;
                                Debug.Log("LIGHT : " + sData[iPo][1]);
                                try
                                {
                                    alpha = float.Parse(sData[iPo][1]);
                                    // Field 1 is an alpha. A value of -1 hides the mask, and 0 to
                                    // 1 shows it at that opacity, so "0.5" gives a
                                    // half-transparent mask; any other value is only logged. Parse
                                    // failures are caught and logged. In every case the state is
                                    // already CHECKEND, so the script moves on.
                                    if (alpha == -1)
                                    {
                                        PanelLightMask.SetActive(false);
                                    }
                                    else if (alpha < 0 || alpha > 1)
                                    {
                                        Debug.Log("LIGHT alpha error : " + sData[iPo][1]);
                                    }
                                    else
                                    {
                                        PanelLightMask.SetActive(true);
                                        PanelLightMask.GetComponent<CanvasGroup>().alpha = alpha;
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    Debug.Log("LIGHT alpha error : " + sData[iPo][1] + "   , excception : " + e.Message);
                                }

                                break;
                            }

                        case "BGIN0":
                            {
                                state = (int)STATE.CHECKEND;

                                // BG_BLACK makes the black layer fully opaque without loading an
                                // image. Any other name is loaded and shown at full strength at
                                // once, with no tween.
                                if (sData[iPo][1] == "BG_BLACK")
                                {
                                    cBG2.SetBlackAlpha(1.0f);
                                }
                                else
                                {
                                    cBG2.SetBG(sData[iPo][1]);
                                    cBG2.Fade(1.0f);
                                }

                                SetBG2Active(true);

                                cTalkBoard.Reset();
                                cTalkBoard.SetVisible(false);
                                break;
                            }

                        case "IMG_PROCESS":
                            {
                                // For the commands it handles, SetImageProcess sets CHECKEND
                                // either at once or in a tween completion callback; until then
                                // Update stays idle in EFFECT.
                                state = (int)STATE.EFFECT;

                                SetImageProcess(sData[iPo]);

                                break;
                            }


                        case "BGIN":
                            {
                                state = (int)STATE.EFFECT;

                                cBG2.gameObject.SetActive(true);
                                cBG2.SetBG(sData[iPo][1]);

                                // Fades BG2 in from 0 to 1 over GlobalSetting.Config.BG2FadeIn
                                // seconds. Only the completion callback moves to CHECKEND, so the
                                // script pauses for the whole fade.
                                LeanTween.value(gameObject, updateBG2FadeIn, 0, 1, GlobalSetting.Config.BG2FadeIn).
                                    setEase(LeanTweenType.linear).
                                    setOnComplete(() =>
                                    {
                                        state = (int)STATE.CHECKEND;
                                        cBG2.SetBlackAlpha(1.0f);
                                        SetBG2Active(true);
                                    });

                                cTalkBoard.Reset();
                                cTalkBoard.SetVisible(false);
                                break;
                            }

                        case "BGOUT":
                            {
                                state = (int)STATE.EFFECT;

                                // Fades BG2 from 1 to 0 over a fixed 2 seconds. The text board is
                                // hidden but not reset, unlike BGIN and BG_NONE.
                                LeanTween.value(gameObject, updateBG2FadeIn, 1, 0, 2.0f).
                                    setEase(LeanTweenType.linear).
                                    setOnComplete(() =>
                                    {
                                        state = (int)STATE.CHECKEND;
                                    });

                                cTalkBoard.SetVisible(false);
                                break;
                            }


                        case "BG_NONE":
                            {
                                state = (int)STATE.EFFECT;

                                // The black layer is cleared first, and then the same 2-second
                                // fade-out as BGOUT runs.
                                cBG2.SetBlackAlpha(0);

                                LeanTween.value(gameObject, updateBG2FadeIn, 1, 0, 2.0f).
                                    setEase(LeanTweenType.linear).
                                    setOnComplete(() =>
                                    {
                                        state = (int)STATE.CHECKEND;
                                    });

                                cTalkBoard.Reset();
                                cTalkBoard.SetVisible(false);

                                break;
                            }


                        case "NEXT":
                            {
                                // Only records the skip target. The state stays PROC, so the next
                                // line runs on the next frame.
                                sSkipToNext = sData[iPo][1];
                            }
                            break;

                        case "NOTE":
                            {
                                GlobalSetting.core.GD.AddNote(sData[iPo][1], sData[iPo][2]);
                                GlobalSetting.core.SaveUserData();
                                break;
                            }

                        case "EVENT":
                            {
                                // SetTalk loads the new script and sets iPo to 0. Returning here
                                // skips the iPo++ below, which would otherwise skip the new
                                // script's first line.
                                MTextReader m = GT.ReadFile(sData[iPo][1]);
                                SetTalk(m.Array);
                                cCharaBalance.Reset();
                                cTalkBoard.Reset();
                                return;
                            }
                        case "TO_SEEK":
                            {

                                // Returns before iPo++, so iPo still points at this line after the
                                // talk ends.
                                SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                                return;
                            }

                        case "RESETROOMITEM":
                            {
                                SendMSG2Ctrl("ResetRoomItem", (int)STATE.CHECKEND);
                                break;
                            }
                        case "CHANGEROOM":
                            {
                                // Moves to the room given in field 1: GT.SetTime(0) is called,
                                // TimePo goes up by one, SubRoomID and RoomST go back to 0, and
                                // the controller receives ChangeRoom with the state set to CLOSE.
                                GT.SetTime(0);
                                GlobalSetting.core.GD.RoomID = int.Parse(sData[iPo][1]);
                                GlobalSetting.core.GD.TimePo++;
                                GlobalSetting.core.GD.SubRoomID = 0;
                                GlobalSetting.core.GD.RoomST = 0;

                                SendMSG2Ctrl("ChangeRoom", (int)STATE.CLOSE);
                            }
                            break;

                        case "END":
                            {
                                SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                                break;
                            }

                        case "GAMEOVER":
                            {
                                SendMSG2Ctrl("Game_Over", (int)STATE.CLOSE);
                                break;
                            }

                        default:
                            {
                                // Any unrecognised first field is narration: field 0 is shown as
                                // text with a blank name. SetTalk(string) relies on this for
                                // one-line scripts.
                                if (gBG.GetComponent<CanvasGroup>().alpha == 0)
                                {
                                    SetEffect("TEXTBOARD_FADEIN");
                                    return;
                                }

                                state = (int)STATE.WAIT;

                                cTalkBoard.SetData(sData[iPo][0]);
                                cTalkBoard.SetCharaName(" ");
                            }
                            break;
                    }

                    // Reached by every case that breaks rather than returns, including cases that
                    // handed off to the controller or left the state at PROC.
                    iPo++;
                }
                break;
            }

            case (int)STATE.GAME:
                {
                    switch (iGameResult)
                    {
                        // COMP destroys the game and restores the characters and text board;
                        // CHECKEND then continues with the line after GAME.
                        case (int)GAMERESULT.COMP:
                            state = (int)STATE.CHECKEND;

                            Destroy(gGame);
                            cCharaBalance.gameObject.SetActive(true);
                            cTalkBoard.gameObject.SetActive(true);
                            break;

                        // Like PLAY, FAIL keeps the state at GAME, so the script waits until
                        // SetGame sends COMP or CANCEL.
                        case (int)GAMERESULT.FAIL:
                            break;

                        case (int)GAMERESULT.CANCEL:
                            SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                            break;
                    }

                }
                break;

            // Waits for ClickBoard to switch the state to CHECKEND.
            case (int)STATE.WAIT:
                break;

            // Hands control back to PROC for the next line, or ends the talk once iPo has passed
            // the last line.
            case (int)STATE.CHECKEND:
                if (iPo >= sData.Count)
                    SendMSG2Ctrl("Talk_Compleate", (int)STATE.CLOSE);
                else
                    state = (int)STATE.PROC;
                break;
        }
    }

    /// <summary>
    /// LeanTween value callback for image fades: copies the colour of the Image on oImgObject and
    /// changes only its alpha. Does nothing when no image is selected.
    /// </summary>
    public void setSpriteAlpha(float val)
    {
        if (oImgObject == null)
            return;

        var tempColor = oImgObject.GetComponent<Image>().color;
        tempColor.a = val;
        oImgObject.GetComponent<Image>().color = tempColor;
    }

    /// <summary>
    /// Runs one IMG_PROCESS line. Field 1 is the command, field 2 is the image name, and the
    /// remaining fields depend on the command. The image object is fetched from imgDictionary or
    /// created, and then the command either places it or starts a tween.
    /// </summary>
    public void SetImageProcess(string[] sProcess)
    {
        bool isNew = true;

        // Lines that are too short or have no name are skipped.
        if (sProcess.Length < 3)
        {
            state = (int)STATE.CHECKEND;
            return;
        }

        string sCommand = sProcess[1];
        Debug.Log("IMG_PROCESS  :" + sCommand);
        if (sCommand == null || sCommand.Length < 2)
        {
            state = (int)STATE.CHECKEND;
            return;
        }


        string sImgName = sProcess[2];
        if (sImgName == null || sImgName.Length < 1)
        {
            state = (int)STATE.CHECKEND;
            return;
        }
        Debug.Log("IMG_PROCESS sImgName  :" + sImgName);


        int ix      = 0, iy      = 0;
        int iWidth  = 0, iHeight = 0;
        float alphaFrom = 0;
        float alphaTo   = 0;
        float scaleFrom = 1;
        float scaleTo   = 1;
        float fTime = 1;





        if (imgDictionary.ContainsKey(sImgName))
        {
            oImgObject = imgDictionary[sImgName];

            // A cached image is reparented under cBG2 and reactivated, because OFF deactivates it.
            // Setting isNew to false tells ON to keep the image's placement and lets MOVE and
            // SCALE run.
            oImgObject.transform.SetParent(cBG2.transform);

            oImgObject.SetActive(true);

            isNew = false;
        }
        else
        {
            // A new image becomes a UI-layer object under cBG2, with an Image showing the sprite
            // at IMG_PATH/name, and is cached for later lines.
            Sprite oSprite = ResourceTool.ImgPrefab.loadSprite(IMG_PATH + "/" + sImgName);
            Debug.Log("IMG_PROCESS oSprite :" + oSprite);

            oImgObject = new GameObject();
            oImgObject.layer = 5; // UI
            oImgObject.name = sImgName;
            oImgObject.transform.SetParent(cBG2.transform);
            Image oImage = oImgObject.AddComponent<Image>();
            oImage.overrideSprite = oSprite;

            imgDictionary.Add(sImgName, oImgObject);
        }
        Debug.Log("IMG_PROCESS isNew  :" + isNew);
        Debug.Log("IMG_PROCESS oImgObject  :" + oImgObject);
        if (oImgObject == null)
            return;



        switch (sCommand)
        {
            case "ON":
                // ON needs exactly 10 fields: x, y, width, height, alpha from, alpha to and
                // seconds. For example,
                // ["IMG_PROCESS","ON","a","0","100","200","300","0","1","0.5"] places a new image
                // at (0,100) with size 200 by 300 and fades it from 0 to 1 in 0.5 s.
                if (sProcess.Length != 10)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }

                try
                {
                    ix = int.Parse(sProcess[3]);
                    iy = int.Parse(sProcess[4]);
                    iWidth = int.Parse(sProcess[5]);
                    iHeight = int.Parse(sProcess[6]);
                    alphaFrom = float.Parse(sProcess[7]);
                    alphaTo = float.Parse(sProcess[8]);
                    fTime = float.Parse(sProcess[9]);
                }
                catch (System.Exception)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }

                Debug.Log("IMG_PROCESS ON --> iX :" + ix + ", iY :" + iy + ", iWidth :" + iWidth + ", iHeight :" + iHeight + ", alphaFrom :" + alphaFrom + ", alphaTo :" + alphaTo + ", fTime :" + fTime);

                // Placement applies only to a new image. An image shown again after OFF keeps its
                // earlier position, scale and size, and only the alpha tween uses the new values.
                if (isNew)
                {
                    oImgObject.transform.localPosition = new Vector3(ix, iy, 0f);
                    oImgObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    (oImgObject.transform as RectTransform).sizeDelta = new Vector2(iWidth, iHeight);
                }


                LeanTween.value(oImgObject.gameObject, setSpriteAlpha, alphaFrom, alphaTo, fTime).
                                setEase(LeanTweenType.linear).
                                setOnComplete(() =>
                                {
                                    state = (int)STATE.CHECKEND;
                                });
                break;

            case "OFF":
                // OFF needs exactly 6 fields: alpha from, alpha to and seconds. After the fade the
                // image is deactivated but stays cached, so a later ON reuses it.
                if (sProcess.Length != 6)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }
               
                try
                {
                    alphaFrom = float.Parse(sProcess[3]);
                    alphaTo = float.Parse(sProcess[4]);
                    fTime = float.Parse(sProcess[5]);

                    Debug.Log("IMG_PROCESS OFF --> , alphaFrom :" + alphaFrom + ", alphaTo :" + alphaTo  + ", fTime :" + fTime);
                }
                catch (System.Exception)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }


                LeanTween.value(oImgObject.gameObject, setSpriteAlpha, alphaFrom, alphaTo, fTime).
                                setEase(LeanTweenType.linear).
                                setOnComplete(() =>
                                {
                                    state = (int)STATE.CHECKEND;
                                    oImgObject.SetActive(false);
                                });
                break;

            case "DELETE":
                // DELETE accepts any field count. The image is removed from the cache and
                // destroyed, so the next line with this name creates a fresh object.
                oImgObject.SetActive(false);
                imgDictionary.Remove(sImgName);
                Destroy(oImgObject);
                state = (int)STATE.CHECKEND;
                break;

            case "MOVE":
                // MOVE needs exactly 8 fields: fields 3 and 4 are the target local x and y, and
                // field 7 gives the seconds.
                if (sProcess.Length != 8)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }
                try
                {

                    ix = int.Parse(sProcess[3]);
                    iy = int.Parse(sProcess[4]);
                    scaleFrom = float.Parse(sProcess[5]);
                    scaleTo = float.Parse(sProcess[6]);
                    fTime = float.Parse(sProcess[7]);

                }
                catch (System.Exception)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }
                Debug.Log("IMG_PROCESS MOVE 22--> , iXTo :" + ix + ", iYTo :" + iy + ", fxScale :" + scaleFrom + ", fyScale :" + scaleTo + ", fTime :" + fTime);

                // A newly created image is not moved; the line ends without a tween.
                if (isNew)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }

                Vector3 vec = new Vector3(ix, iy, 0f);

                LeanTween.moveLocal(oImgObject.gameObject, vec, fTime)
                    .setEase(LeanTweenType.linear)
                    .setOnComplete(() =>
                    {
                        state = (int)STATE.CHECKEND;
                        Debug.Log("IMG_PROCESS MOVE -->  end " + oImgObject.gameObject.transform.localPosition);
                    });
                break;

            case "SCALE":
                {
                    if (sProcess.Length != 6)
                    {
                        state = (int)STATE.CHECKEND;
                        return;
                    }
                    try
                    {
                        scaleFrom = float.Parse(sProcess[3]);
                        scaleTo = float.Parse(sProcess[4]);
                        fTime = float.Parse(sProcess[5]);
                    }
                    catch (System.Exception)
                    {
                        state = (int)STATE.CHECKEND;
                        return;
                    }
                    Debug.Log("IMG_PROCESS SCALE --> , fxScale :" + scaleFrom + ", fyScale :" + scaleTo + ", fTime :" + fTime);

                    if (isNew)
                    {
                        state = (int)STATE.CHECKEND;
                        return;
                    }

                    // Fields 3 and 4 become the target x and y scale, with z staying 1, and the
                    // tween starts from the current scale. As with MOVE, a new image is left
                    // alone.
                    LeanTween.scale(oImgObject.gameObject, new Vector3(scaleFrom, scaleTo, 1), fTime)
                .setEase(LeanTweenType.linear)
                .setOnComplete(() =>
                {
                    state = (int)STATE.CHECKEND;
                });
                }
                break;


            case "ZOOM_FADE":
                // ZOOM_FADE needs exactly 12 fields: x, y, width, height, alpha from, alpha to,
                // scale from, scale to and seconds.
                if (sProcess.Length != 12)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }

                try
                {
                    ix = int.Parse(sProcess[3]);
                    iy = int.Parse(sProcess[4]);
                    iWidth = int.Parse(sProcess[5]);
                    iHeight = int.Parse(sProcess[6]);
                    alphaFrom = float.Parse(sProcess[7]);
                    alphaTo = float.Parse(sProcess[8]);
                    scaleFrom = float.Parse(sProcess[9]);
                    scaleTo = float.Parse(sProcess[10]);
                    fTime = float.Parse(sProcess[11]);
                }
                catch (System.Exception)
                {
                    state = (int)STATE.CHECKEND;
                    return;
                }
                Debug.Log("alpha From :" + alphaFrom + "   ,  To :" + alphaTo);
                Debug.Log("scale From :" + scaleFrom + "   ,  To :" + scaleTo);
                Debug.Log("fTime :" + fTime);

                // Position, size and a uniform starting scale are always applied, whether the
                // image is new or cached.
                oImgObject.transform.localPosition = new Vector3(ix, iy, 0f);
                oImgObject.transform.localScale = new Vector3(scaleFrom, scaleFrom, scaleFrom);
                (oImgObject.transform as RectTransform).sizeDelta = new Vector2(iWidth, iHeight);

                // The scale and alpha tweens share one duration, and only the alpha tween's
                // completion sets CHECKEND.
                LeanTween.scale(oImgObject.gameObject, new Vector3(scaleTo, scaleTo, scaleTo), fTime)
            .setEase(LeanTweenType.linear);

                LeanTween.value(oImgObject.gameObject, setSpriteAlpha, alphaFrom, alphaTo, fTime).
                                setEase(LeanTweenType.linear).
                                setOnComplete(() =>
                                {
                                    state = (int)STATE.CHECKEND;
                                });

                break;

            case "STOP":
                // Stops every running LeanTween tween, not just this image's, including background
                // and text-board fades, and then continues the script at once.
                LeanTween.pauseAll();
                LeanTween.reset();
                state = (int)STATE.CHECKEND;
                break;

        }

    }

    //ゲーム成功失敗
    public void SetGame(int st)
    {
        // Called from outside with a GAMERESULT value; it takes effect on the next Update in the
        // GAME state.
        iGameResult = st;
    }

    private void SendMSG2Ctrl(string msg, int st)
    {
        // The controller's BTNProc receives a temporary object as if it were a clicked button. The
        // object's name, overwritten to msg, carries the message.
        GameObject gameObj = new GameObject("SendMSG2Ctrl.." + msg + ".." + st);
        gameObj.name = msg;
        GlobalSetting.core.GetController().BTNProc(gameObj);
        // state is set after BTNProc returns, so st replaces any state the controller's handler
        // sets on this object.
        state = st;
        Destroy(gameObj);
    }

    /// <summary>
    /// Loads an event script from TextFile/Text/Event/. If the file cannot be read, the error is
    /// logged and the current script and state stay as they are.
    /// </summary>
    public void SetEvent(string eventID)
    {
        MTextReader m = GT.ReadFile("TextFile/Text/Event/" + eventID);
        if (m == null)
        {
            dumpPrint("Update", " GState.m_State : " + STATE_DSP(state) + " , iPo( " + iPo + " ) ,  Error : ReadFile :  SetEvent File Not Found :TextFile/Text/Event/" + eventID);
            return;
        }
        SetTalk(m.Array);
    }

    /// <summary>
    /// Only TEXTBOARD_FADEIN is known. It enters EFFECT and fades the text board's CanvasGroup from
    /// 0 to 1 over 0.3 s, then calls EffectEnd and shows the board. Any other command changes
    /// nothing.
    /// </summary>
    public void SetEffect(string command)
    {
        switch (command)
        {
            case "TEXTBOARD_FADEIN":
                state = (int)STATE.EFFECT;

                LeanTween.value(gameObject, updateBGFadeIn, 0, 1, 0.3f).
                                setEase(LeanTweenType.linear).
                                setOnComplete(() =>
                                {
                                    EffectEnd();
                                    cTalkBoard.SetVisible(true);
                                });
                break;
        }
    }

    /// <summary>
    /// LeanTween callback that passes the fade value straight to cBG2.Fade.
    /// </summary>
    void updateBG2FadeIn(float val)
    {
        cBG2.Fade(val);
    }

    /// <summary>
    /// Tween callback for the text board background. The PROC cases test this same alpha against 0
    /// to decide whether to fade in first.
    /// </summary>
    public void updateBGFadeIn(float val)
    {
        gBG.GetComponent<CanvasGroup>().alpha = val;
    }

    /// <summary>
    /// Ends an EFFECT wait; on the next frame CHECKEND resumes the script or ends it.
    /// </summary>
    public void EffectEnd()
    {
        state = (int)STATE.CHECKEND;
    }

    //バックグランド表示ON/OFF
    public void SetBG2Active(bool set)
    {
        cBG2.gameObject.SetActive(set);
    }

    /// <summary>
    /// Replaces the script with the given lines, storing the row arrays themselves. It also clears
    /// any NEXT target, rewinds to the first line and enters PROC. Characters and the text board
    /// are not reset here; callers such as EVENT and the choice handlers do that.
    /// </summary>
    public void SetTalk(string[][] data)
    {
        sSkipToNext = string.Empty;
        sData.Clear();
        for (int i = 0; i < data.Length; i++)
        {
            string[] s = data[i];
            sData.Add(s);
        }
        iPo = 0;
        state = (int)STATE.PROC;

        gClickTalkPoint.SetActive(false);
    }

    /// <summary>
    /// Builds a one-line script whose only field is the text. Update shows it through the default
    /// narration case unless the text equals a command name.
    /// </summary>
    public void SetTalk(string data)
    {
        gClickTalkPoint.SetActive(false);
        sSkipToNext = string.Empty;
        sData.Clear();
        string[] s = new string[1];
        s[0] = data;
        sData.Add(s);
        iPo = 0;
        state = (int)STATE.PROC;
    }

    /// <summary>
    /// Replaces the script with the file named by field 4 of the CHOICE line, resets the characters
    /// and text board, and hides the choice board. ClickChoice_B does the same with field 5.
    /// </summary>
    public void ClickChoice_A()
    {
        MTextReader m = GT.ReadFile(sChoice_A_Event);
        SetTalk(m.Array);

        cCharaBalance.Reset();
        cTalkBoard.Reset();
        cTalkBoard_Choice.SetVisible(false);
        cTalkBoard_Choice.gameObject.SetActive(false);

        GlobalSetting.core.aAudio.PlaySE("1" , 1);
    }
    public void ClickChoice_B()
    {
        MTextReader m = GT.ReadFile(sChoice_B_Event);
        SetTalk(m.Array);

        cCharaBalance.Reset();
        cTalkBoard.Reset();
        cTalkBoard_Choice.SetVisible(false);
        cTalkBoard_Choice.gameObject.SetActive(false);

        GlobalSetting.core.aAudio.PlaySE("1", 1);
    }

    //タップして次へ
    public void ClickTalk()
    {
        // While loading, clicks are ignored entirely, including the click sound.
        if (GlobalSetting.core.isLoading)
            return;
        
        // The text board decides whether a click counts, and ClickBoard then advances only from
        // WAIT. The click sound plays either way.
        if (IsAcseptClick())
        {
            ClickBoard();
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1);
    }
    //スキップの場合 別の処理をおこなう
    public void ClickTalkSkip()
    {
        // Unlike ClickTalk, this does not check isLoading. When the NEXT target has more than one
        // character, the skip jumps or loads a new script; otherwise it acts as a normal click.
        if (IsAcseptClick())
        {
            if (sSkipToNext.Length > 1)
            {
                SkipToNext();
            }
            else
            {
                ClickBoard();
            }
        }
        GlobalSetting.core.aAudio.PlaySE("1", 1);
    }


    //ダイアログをクリックした
    public void ClickBoard()
    {
        // Clicks advance only from WAIT; in any other state they are ignored.
        if (state == (int)STATE.WAIT)
        {
            state = (int)STATE.CHECKEND;
        }
    }

    //ダイアログをクリックした
    public bool IsAcseptClick()
    {
        return cTalkBoard.GetClick();
    }

    #region debug

    /// <summary>
    /// Logs through the core printer, prefixed with the tag and the current room and sub-room IDs.
    /// </summary>
    private void dumpPrint(string sTag, string slog)
    {
        GlobalSetting.core.Print("########> TalkSys [" + sTag + "]  , Room( " + GlobalSetting.core.GD.RoomID + " _ " + GlobalSetting.core.GD.SubRoomID + " )" + slog);
    }

    #endregion
}
