/*
 * Persistent singleton that drives the app's startup flow and owns the player's save data. Awake
 * keeps the first instance in the static core and destroys later ones. Start allocates the object
 * slots and state table, and FixedUpdate then steps a small state machine: INIT loads or creates
 * save files, the logo shows, then the title, and the machine waits once StartGame hands control
 * to a GameCtrl prefab. GD, account and account_Orders are in-memory copies of three XML files
 * under the persistent data path, kept in step by SaveUserData and LoadUserData.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalSetting : Link_Base
{
    public TestLoadingADMode TestLoadingAD;
    public bool isDebugPrint;
    public bool bEditer;
    public bool bTestGame;
    /// <summary>
    /// Time.fixedTime recorded by SetADTime; CompADTime1 measures ADfCD seconds from this value.
    /// </summary>
    private float ADSaveTime;
    /// <summary>
    /// Awake checks iRePlay on core. Above zero, a new instance rebuilds the root and goes straight
    /// to the title instead of running the INIT load.
    /// </summary>
    public int iRePlay;
    /// <summary>
    /// Set when the quit popup opens. While it is true, Update_Game skips every state step and
    /// Escape does not open a second popup.
    /// </summary>
    public bool isShowApplicationWaitPopUp;
    public bool isLoading;
    public bool isCloseADLoading;

    /// <summary>
    /// Compile-time trial switches and the link targets used by the end screens.
    /// </summary>
    public const bool isTrial = false;
    public const int iTrialRoomID = 10000;
    public const int iTrialRoomST = 10000;
    public const string ReleaseURL = "fb://page/000000000000000";
    public const string URL_FB = "fb://page/000000000000000";
    public const string URL_WEIBO = "sinaweibo://userinfo?uid=0000000000";

    /// <summary>
    /// The single live instance, set by the first Awake. Game screens in these files reach audio,
    /// Print and save data through it.
    /// </summary>
    public static GlobalSetting core;
    /// <summary>
    /// Holds Application.persistentDataPath, set in Init or Editer before any file access; every
    /// save file path is built from it.
    /// </summary>
    private string sDataPath;
    /// <summary>
    /// Two slots indexed by OBJG: the scene root object and the current interface prefab (logo,
    /// title or game controller).
    /// </summary>
    protected GameObject[] GameOBJ;
    public Transform Root;
    public Audio aAudio;
    /// <summary>
    /// Logo countdown in seconds, loaded from Config.LogoSec.
    /// </summary>
    private float fTimeFlag;
    /// <summary>
    /// Start mode chosen by StartGame and read by GetSaveData.
    /// </summary>
    private int iSelect;
    public IAPManager oIAPManager;

    public int AD_NEED_RUN_AFFER_SKIP_TIMES = 2;
    public int AD_NEED_SHOW_WAIT_SECONDS = 2;
    public float fLoadingSec = 1f;
    private TalkListHistory m_TalkListHistory = new TalkListHistory();
    public bool isShowAd = true;
    public int iTestGameOverMoreThenRoomID = 10001;
    public string testGame = "Game203";
    private string AnalyticsWeaponID = "Weapon_1234";
    public bool isFirstLoadinfAD = true;
    public float ADfCD = 10f;
    public string ADGameID = "";
    public bool isNewGame = true;
    public bool isShowTitleAllBtn = true;

    /// <summary>
    /// Holds the current STATE_START value in m_State, plus a per-state step counter read through
    /// Content[state].ST.
    /// </summary>
    protected GameState GState = new GameState();
    public GlobalData GD = new GlobalData();
    public CommonData CD = new CommonData();
    public Account account = new Account();
    public Account_Orders account_Orders = new Account_Orders();

    /// <summary>
    /// Compile-time settings. The three TEXT_SPEED_ values are what GetTextSpeedCDN returns for
    /// each speed setting.
    /// </summary>
    public class Config
    {
        public const bool isShowClickPoint = false;
        public const string AhAppVersion = "1.3.17.1225.2";
        public const bool DebugWindow = false;
        public const float AudioMaxVelume = 0.5f;
        public const float LIGHT_MASK_ALPHA = 0.7f;
        public const string CHAR_SELF_DSP_TEXT_COLOR = "#E5D48F";
        public const int TEXT_SPEED_FAST = 0;
        public const int TEXT_SPEED_NORMAL = 6;
        public const int TEXT_SPEED_SLOW = 10;
        public const int NOTEBOOK_HEAD_FONT_SIZE = 28;
        public const string NOTEBOOK_HEAD_FONT_COLOR = "black";
        public const string NOTEBOOK_HEAD_NUM_FONT_COLOR = "red";
        public const int NOTEBOOK_CONTENT_FONT_SIZE = 24;
        public const string NOTEBOOK_CONTENT_FONT_COLOR = "black";
        public const int NOTEBOOK_FOOTER_FONT_SIZE = 24;
        public const string NOTEBOOK_FOOTER_FONT_COLOR = "#800000";
        public const bool GameDebug = false;
        public const float Min_LoadingSec = 1f;
        public const float LogoSec = 2.5f;
        public const float TitleSec = 1.5f;
        public const bool SaveActive = true;
        public const float BlankItem = 0f;
        public const float GameFadeIn = 3f;
        public const float BG2FadeIn = 2f;
    }

    public enum OBJG
    {
        Root = 0,
        Interface = 1,
        MAX = 2,
    }

    /// <summary>
    /// Startup states run by Update_Game. WAIT has no handler, so the machine idles there while the
    /// game controller runs.
    /// </summary>
    private enum STATE_START
    {
        INIT = 0,
        EDITER = 1,
        GOLOGO = 2,
        GOTITLE = 3,
        WAIT = 4,
        MAX = 5,
    }

    /// <summary>
    /// Stored in GD.TextDspSpeed; the numeric values match the comment on that field.
    /// </summary>
    public enum TEXT_SPEED
    {
        SLOW = 0,
        NORMAL = 1,
        FAST = 2,
    }

    // 對話紀錄 ==============================================================
    public TalkListHistory TalkHistory
    {
        get { return m_TalkListHistory; }
    }

    public void clearTalkHistory()
    {
        m_TalkListHistory.clear();
    }

    public void addTalk(string charid, string charName, string charTalk)
    {
        m_TalkListHistory.addTalkItem(charid, charName, charTalk);
    }

    // 廣告 ==============================================================
    public void SetADTime()
    {
        ADSaveTime = Time.fixedTime;
    }

    /// <summary>
    /// Returns true once ADfCD seconds of fixed time have passed since SetADTime. With ADfCD at 10
    /// and a save at 5.0, it turns true at 15.0.
    /// </summary>
    public bool CompADTime1()
    {
        float fTime = Time.fixedTime - ADSaveTime;
        if (fTime >= ADfCD)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first call after StartGame, which sets isFirstLoadinfAD, turns ads off and marks the ad
    /// loading as closed. Every later call turns ads back on.
    /// </summary>
    private void PrepareAD()
    {
        if (isFirstLoadinfAD)
        {
            isShowAd = false;
            isFirstLoadinfAD = false;
            isCloseADLoading = true;
        }
        else
        {
            isShowAd = true;
            isCloseADLoading = false;
        }
    }

    /// <summary>
    /// Maps core.GD.RoomID, not this object's GD, to the room name stored with notebook entries.
    /// IDs outside 1 to 28 give five dots plus the number; for example, 30 gives ".....30".
    /// </summary>
    public string getCurRoomForNotebook()
    {
        string sRoom = "";
        switch (core.GD.RoomID)
        {
            case 1: sRoom = "309號房"; break;
            case 2: sRoom = "飯店的圖書館"; break;
            case 3: sRoom = "陰森的圖書館"; break;
            case 4: sRoom = "飯店的辦公室"; break;
            case 5: sRoom = "宿舍門外"; break;
            case 6: sRoom = "宿舍"; break;
            case 7: sRoom = "宿舍地下室"; break;
            case 8: sRoom = "陽介的臥室？"; break;
            case 9: sRoom = "梨乃的房間外"; break;
            case 10: sRoom = "梨乃的房間"; break;
            case 11: sRoom = "飯店的圖書館"; break;
            case 12: sRoom = "詭異的病房"; break;
            case 13: sRoom = "廢棄的櫃檯"; break;
            case 14: sRoom = "廢棄的洗手間"; break;
            case 15: sRoom = "電梯廳"; break;
            case 16: sRoom = "病院的電梯"; break;
            case 17: sRoom = "廢棄逃生梯"; break;
            case 18: sRoom = "詭異的臥室"; break;
            case 19: sRoom = "交誼演奏廳"; break;
            case 20: sRoom = "飯店的辦公室"; break;
            case 21: sRoom = "廢棄病院的走廊"; break;
            case 22: sRoom = "詭異的手術房"; break;
            case 23: sRoom = "雜亂的電梯廳"; break;
            case 24: sRoom = "廢棄的櫃檯"; break;
            case 25: sRoom = "病院停屍間"; break;
            case 26: sRoom = "和也的臥室"; break;
            case 27: sRoom = "飯店的餐廳"; break;
            case 28: sRoom = "隱藏的浴間"; break;
            default:
                sRoom = "....." + core.GD.RoomID;
                break;
        }
        return sRoom;
    }

    public bool checkTrialCanPlay()
    {
        bool bCanPlay = true;
        return bCanPlay;
    }

    public int GetSelect()
    {
        return iSelect;
    }

    /// <summary>
    /// Logs only when the core exists and its isDebugPrint is on, so messages stay silent while
    /// that flag is off.
    /// </summary>
    public void Print(string str)
    {
        if (core && core.isDebugPrint)
        {
            Debug.Log(str);
        }
    }

    /// <summary>
    /// Returns the Link_Base component on the current interface object, such as the instantiated
    /// GameCtrl prefab.
    /// </summary>
    public Link_Base GetController()
    {
        return GameOBJ[(int)OBJG.Interface].GetComponent<Link_Base>();
    }

    public string GetSaveDataPath()
    {
        return sDataPath;
    }

    // 訂單 ==============================================================
    public void newOrder(string sOrderId, string order_product_id)
    {
        account_Orders.newOrder(account, sOrderId, order_product_id);
        SaveUserData();
    }

    /// <summary>
    /// Makes the same calls as newOrder: the order is added through account_Orders.newOrder and all
    /// save files are rewritten.
    /// </summary>
    public void renewOrder(string sOrderId, string order_product_id)
    {
        account_Orders.newOrder(account, sOrderId, order_product_id);
        SaveUserData();
    }

    // 存檔 ==============================================================
    private bool checkNewGame()
    {
        // Counts the player as new unless GlobalData.xml exists and either account.xml also exists
        // or AhAppVersion is exactly 1.0.3.
        bool bNew = true;
        if (File.Exists(sDataPath + "/GlobalData.xml"))
        {
            if (File.Exists(sDataPath + "/account.xml"))
            {
                bNew = false;
            }
            else if (string.Equals(Config.AhAppVersion, "1.0.3", System.StringComparison.Ordinal))
            {
                bNew = false;
            }
        }
        return bNew;
    }

    public void SaveUserData()
    {
        SaveUserData("GlobalData");
    }

    public void LoadUserData()
    {
        LoadUserData("GlobalData");
    }

    public void SaveUserData(string filename)
    {
        // Any save clears isNewGame. Only the name GlobalData writes GD, but the room fields are
        // always copied from GD into account, and both account files are always written.
        isNewGame = false;
        if (filename == "GlobalData")
        {
            GT.Seialize<GlobalData>(sDataPath + "/" + filename + ".xml", GD);
        }

        account.RoomID = GD.RoomID;
        account.SubRoomID = GD.SubRoomID;
        account.RoomST = GD.RoomST;
        GT.Seialize_a<Account>(sDataPath + "/account.xml", account);
        GT.Seialize<Account_Orders>(sDataPath + "/account_orders.xml", account_Orders);
    }

    public void LoadUserData(string filename)
    {
        if (filename == "GlobalData")
        {
            // checkDataFlag appends, with state 0, any flags added to the flag data file after
            // this save was written.
            GD = GT.Deserialize<GlobalData>(sDataPath + "/GlobalData.xml");
            GD.checkDataFlag();
        }

        if (File.Exists(sDataPath + "/account.xml"))
        {
            // When account.xml exists, its room fields override those from GlobalData.xml, and a
            // RoomID of 0 or less becomes 1.
            account = GT.Deserialize_a<Account>(sDataPath + "/account.xml");
            if (account.RoomID <= 0)
            {
                account.RoomID = 1;
            }
            GD.RoomID = account.RoomID;
            GD.SubRoomID = account.SubRoomID;
            GD.RoomST = account.RoomST;
        }
        else
        {
            // With no account file, a new user is created and written right away.
            account.newUser();
            GT.Seialize_a<Account>(sDataPath + "/account.xml", account);
        }

        if (File.Exists(sDataPath + "/account_orders.xml"))
        {
            account_Orders = GT.Deserialize<Account_Orders>(sDataPath + "/account_orders.xml");
        }
        else
        {
            // With no orders file, the in-memory orders are written so that later loads find one.
            GT.Seialize<Account_Orders>(sDataPath + "/account_orders.xml", account_Orders);
        }
    }

    public void CleanUserData()
    {
        if (File.Exists(sDataPath + "/GlobalData.xml"))
        {
            File.Delete(sDataPath + "/GlobalData.xml");
        }
        if (File.Exists(sDataPath + "/account.xml"))
        {
            File.Delete(sDataPath + "/account.xml");
        }
        if (File.Exists(sDataPath + "/account_orders.xml"))
        {
            File.Delete(sDataPath + "/account_orders.xml");
        }
        // After the deletes, the in-memory data is reset and SaveUserData writes fresh files.
        // SaveUserData clears isNewGame, so isNewGame can only be set to true afterwards.
        GD.init();
        account.newUser();
        account_Orders.clean();
        SaveUserData();
        isNewGame = true;
    }

    public void AnalyticsEventLog(string sEvent, string smsg)
    {
    }

    private void OnApplicationQuit()
    {
        AnalyticsEventLog("OnApplicationQuit", "");
    }

    // 流程 ==============================================================
    private void Awake()
    {
        // Built before core changes, so the log shows which instance was core on entry.
        string msg = "====GlobalSetting=====Awake========== core [    "
            + (core != null ? core.GetInstanceID().ToString() : "null")
            + " ]=======gameObject[" + gameObject.GetInstanceID()
            + "]===========================================================";

        if (core == null)
        {
            core = this;
        }

        AnalyticsEventLog("Application Start", "");

        // Destroy is deferred, so a duplicate still runs the rest of Awake. The following code
        // works on core, so a second instance resets the existing core's state, and also its root
        // on a replay.
        if (core != this)
        {
            Destroy(gameObject);
        }

        Print(msg);

        // On a replay (iRePlay above zero), the old root is thrown away and a fresh one built. The
        // flow then restarts at the title, or in the editor state when bEditer is set.
        if (core.iRePlay > 0)
        {
            Destroy(core.GameOBJ[(int)OBJG.Root]);
            core.GameOBJ[(int)OBJG.Root] = new GameObject();
            core.GameOBJ[(int)OBJG.Root].name = "Root";
            core.Root = core.GameOBJ[(int)OBJG.Root].transform;
            if (bEditer)
            {
                core.GState.m_State = (int)STATE_START.EDITER;
            }
            else
            {
                core.GState.SetState((int)STATE_START.GOTITLE, 0);
            }
        }
        else
        {
            // Start runs later and sets m_State again from bEditer.
            core.GState.m_State = (int)STATE_START.INIT;
        }

        SetADTime();
    }

    private void Start()
    {
        Print("====GlobalSetting=====Start========== core [    " + core + " ]==================================================================");
        // Keeps the screen from dimming while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Allocates the OBJG slots and one state entry per STATE_START value before the first
        // FixedUpdate drives the machine.
        GameOBJ = new GameObject[(int)OBJG.MAX];
        GState.InitState((int)STATE_START.MAX);
        if (bEditer)
        {
            GState.m_State = (int)STATE_START.EDITER;
        }
        else
        {
            GState.m_State = (int)STATE_START.INIT;
        }
    }

    private void FixedUpdate()
    {
        // The startup state machine runs on the fixed timestep, so the logo countdown drops by the
        // fixed step on each tick.
        Update_Game();
    }

    private void Update()
    {
        checkKeyPressEscToQuit();
    }

    private void checkKeyPressEscToQuit()
    {
        // Escape is ignored during startup, in the editor state and on the title. It opens the
        // quit popup only in WAIT or any other state.
        switch (GState.m_State)
        {
            case (int)STATE_START.INIT:
            case (int)STATE_START.EDITER:
            case (int)STATE_START.GOLOGO:
            case (int)STATE_START.GOTITLE:
                return;
        }

        if (Input.GetKeyDown(KeyCode.Escape) && !isShowApplicationWaitPopUp)
        {
            GT.Instantiate("Prefab/AppQuit", "AppQuit", Root);
            isShowApplicationWaitPopUp = true;
        }
    }

    private void Update_Game()
    {
        // While the quit popup is up, every startup step pauses.
        if (isShowApplicationWaitPopUp)
        {
            return;
        }

        switch (GState.m_State)
        {
            case (int)STATE_START.INIT:
                Init();
                break;
            case (int)STATE_START.GOLOGO:
                GoLOGO();
                break;
            case (int)STATE_START.GOTITLE:
                GoTitle();
                break;
            case (int)STATE_START.EDITER:
                Editer();
                break;
        }
    }

    private void Editer()
    {
        // Editor start: skips loading saves and the logo, resets GD and goes straight to the game
        // controller.
        sDataPath = Application.persistentDataPath;
        GD.init();
        ResetRoot();
        Destroy(GameOBJ[(int)OBJG.Interface]);
        GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/GameCtrl", "GameCtrl");
        GState.SetState((int)STATE_START.WAIT, 0);
    }

    private void Init()
    {
        sDataPath = Application.persistentDataPath;
        GD.init();
        // For an existing player, all saves are loaded. For a new player, the account is created
        // and all three files are written before the logo starts.
        if (!checkNewGame())
        {
            isNewGame = false;
            Print("init....... file exist .......LoadUserData(" + sDataPath + "/GlobalData.xml)");
            LoadUserData();
        }
        else
        {
            Debug.Log("GlobalSetting init (735) : checkNewGame ==> false ");
            account.newUser();
            SaveUserData("GlobalData");
            isNewGame = true;
        }
        ResetRoot();
        GState.SetState((int)STATE_START.GOLOGO);
        oIAPManager = IAPManager.Instance;
    }

    private void GoLOGO()
    {
        // Step 0 only advances, adding one tick of delay. Step 1 shows the LOGO prefab and loads
        // the countdown. Step 2 subtracts the timestep until the countdown drops below zero, then
        // removes the logo. Step 3 switches to the title. With LogoSec at 2.5 and a 0.02 s fixed
        // step, the logo stays for about 125 ticks.
        switch (GState.Content[GState.m_State].ST)
        {
            case 0:
                GState.Content[GState.m_State].AddST();
                break;
            case 1:
                GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/LOGO", "LOGO");
                fTimeFlag = Config.LogoSec;
                GState.Content[GState.m_State].AddST();
                break;
            case 2:
                fTimeFlag -= Time.deltaTime;
                if (fTimeFlag < 0f)
                {
                    Destroy(GameOBJ[(int)OBJG.Interface]);
                    GameOBJ[(int)OBJG.Interface] = null;
                    GState.Content[GState.m_State].AddST();
                }
                break;
            case 3:
                GState.SetState((int)STATE_START.GOTITLE, 0);
                break;
        }
    }

    public void ReGotoGoTitle()
    {
        // Rebuilds the root and resets the title step to 0, so GoTitle runs its setup again on the
        // next tick.
        ResetRoot();
        GState.SetState((int)STATE_START.GOTITLE, 0);
        GState.Content[GState.m_State].ST = 0;
    }

    private void GoTitle()
    {
        // Step 1 plays the title music and releases unused assets, then replaces the interface
        // object with the Title prefab. It moves to step 2, which has no case, so the title stays
        // until StartGame changes the state.
        switch (GState.Content[GState.m_State].ST)
        {
            case 0:
                GState.Content[GState.m_State].AddST();
                break;
            case 1:
                aAudio.PlayMU("Title");
                Destroy(GameOBJ[(int)OBJG.Interface]);
                GameOBJ[(int)OBJG.Interface] = null;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/Title", "Title");
                GState.Content[GState.m_State].AddST();
                break;
        }
    }

    /// <summary>
    /// Passes select 3, which GetSaveData leaves alone, so the room set here is not overwritten by
    /// a reset or a load.
    /// </summary>
    public void StartGameWithChoiceRoom(int Roomid, int subid)
    {
        core.GD.RoomID = Roomid;
        core.GD.RoomST = subid;
        StartGame(3);
    }

    public void StartGame(int select)
    {
        // GetSaveData reads iSelect later; isFirstLoadinfAD makes the next PrepareAD skip its ad.
        iSelect = select;
        isFirstLoadinfAD = true;
        Destroy(GameOBJ[(int)OBJG.Interface]);
        GameOBJ[(int)OBJG.Interface] = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/GameCtrl", "GameCtrl");
        GState.SetState((int)STATE_START.WAIT, 0);
    }

    public void GetSaveData()
    {
        // A value of 1 starts a fresh game and saves it, and 2 loads from disk. Any other value
        // keeps GD as it is, as with StartGameWithChoiceRoom.
        switch (iSelect)
        {
            case 1:
                GD.init();
                SaveUserData();
                break;
            case 2:
                LoadUserData();
                break;
        }
    }

    public void ResetRoot2()
    {
        if (GameOBJ[(int)OBJG.Root] != null)
        {
            Destroy(GameOBJ[(int)OBJG.Root]);
        }
        GameOBJ[(int)OBJG.Root] = new GameObject();
        GameOBJ[(int)OBJG.Root].name = "Root";
        Root = GameOBJ[(int)OBJG.Root].transform;
    }

    public void ResetRoot()
    {
        // The new root is created and published before the old one is destroyed, so Root never
        // refers to the object being destroyed.
        GameObject oldRoot = GameOBJ[(int)OBJG.Root];
        GameOBJ[(int)OBJG.Root] = new GameObject();
        GameOBJ[(int)OBJG.Root].name = "Root";
        Root = GameOBJ[(int)OBJG.Root].transform;
        Destroy(oldRoot);
    }

    public void SetRoot(GameObject newRoot)
    {
        // Adopts newRoot as the root and renames it Root; the previous root is destroyed.
        GameObject oldRoot = GameOBJ[(int)OBJG.Root];
        GameOBJ[(int)OBJG.Root] = newRoot;
        GameOBJ[(int)OBJG.Root].name = "Root";
        Root = GameOBJ[(int)OBJG.Root].transform;
        Destroy(oldRoot);
    }

    // Flag ================================================================
    public bool CheckActFlag(string flag)
    {
        // The condition format is ID_op_value, with op one of =, > or <; for example, "12_>_3"
        // passes when flag 12 has a state above 3. Only the first flag with that ID is tested. An
        // unknown ID or operator passes, and an empty string fails.
        if (flag == "")
        {
            return false;
        }

        string[] parts = flag.Split('_');
        for (int i = 0; i < GD.Flag.Count; i++)
        {
            if (GD.Flag[i].ID == parts[0])
            {
                switch (parts[1])
                {
                    case "=":
                        if (GD.Flag[i].ST != int.Parse(parts[2]))
                        {
                            return false;
                        }
                        break;
                    case ">":
                        if (!(GD.Flag[i].ST > int.Parse(parts[2])))
                        {
                            return false;
                        }
                        break;
                    case "<":
                        if (!(GD.Flag[i].ST < int.Parse(parts[2])))
                        {
                            return false;
                        }
                        break;
                }
                break;
            }
        }
        return true;
    }

    // 對話速度 ==============================================================
    public void SetTextSpeed(int ispeed)
    {
        // Each change is saved at once.
        core.GD.TextDspSpeed = ispeed;
        SaveUserData();
    }

    public int GetTextSpeed()
    {
        return core.GD.TextDspSpeed;
    }

    /// <summary>
    /// Maps the speed setting to its Config value: slow gives 10, normal 6 and fast 0. Any other
    /// stored value also gives 0.
    /// </summary>
    public int GetTextSpeedCDN()
    {
        int iCDN = 0;
        switch (core.GD.TextDspSpeed)
        {
            case (int)TEXT_SPEED.SLOW:
                iCDN = Config.TEXT_SPEED_SLOW;
                break;
            case (int)TEXT_SPEED.NORMAL:
                iCDN = Config.TEXT_SPEED_NORMAL;
                break;
            case (int)TEXT_SPEED.FAST:
                iCDN = Config.TEXT_SPEED_FAST;
                break;
        }
        return iCDN;
    }
}

/// <summary>
/// Written to GlobalData.xml by SaveUserData and read back by LoadUserData.
/// </summary>
[System.Serializable]
public class GlobalData
{
    public int TimePo = 0;
    /// <summary>
    /// RoomID, SubRoomID and RoomST are also copied into account.xml on every save.
    /// </summary>
    public int RoomID = 1;
    public int SubRoomID = 0;
    public int RoomST = 0;

    public int TextDspSpeed = 1;  // 對話速度 0:慢, 1:普通, 2:快

    [System.Serializable]
    public class FlagSet
    {
        public string ID = "";
        public int ST = 0;
    }
    /// <summary>
    /// ItemFlag holds carried items by ID, and Flag holds story flags with their state; both use
    /// FlagSet.
    /// </summary>
    public List<FlagSet> ItemFlag = new List<FlagSet>();
    public List<FlagSet> Flag = new List<FlagSet>();
    /// <summary>
    /// Builds a note stamped with the current local time but leaves noteAt at its default, unlike
    /// AddNote.
    /// </summary>
    public static Note newNote(string noteLabel, string noteData)
    {
        Note n = new Note();
        n.noteLabel = noteLabel;
        n.noteData = noteData;
        n.noteTimestamp = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        return n;
    }

    public class Note
    {
        public string noteLabel = "";
        public string noteData = "";
        public string noteTimestamp = "";
        public string noteAt = "";
    }
    public List<Note> Notebook = new List<Note>();

    public bool isRoomLightOn = true;

    public void init()
    {
        // Resets progress. ItemFlag gets item 200 at index 0, and Flag gets one entry per row of
        // TextFile/Data/Flag, using the row's first column as the ID, all at state 0.
        TimePo = 0;
        RoomID = 1;
        SubRoomID = 0;
        RoomST = 0;

        Notebook.Clear();
        ItemFlag.Clear();

        FlagSet flg0 = new FlagSet();
        flg0.ID = "200";
        ItemFlag.Add(flg0);

        Flag.Clear();
        MTextReader Data = GT.ReadFile("TextFile/Data/Flag");
        for (int i = 0; i < Data.Array.Length; i++)
        {
            FlagSet flg = new FlagSet();
            flg.ID = Data.Array[i][0];
            flg.ST = 0;
            Flag.Add(flg);
        }
    }


    public void checkDataFlag()
    {
        // Adds missing IDs from the flag data file with state 0. Existing entries keep their
        // state, and entries no longer in the file remain.
        MTextReader Data = GT.ReadFile("TextFile/Data/Flag");
        for (int i = 0; i < Data.Array.Length; i++)
        {
            if (FindFlag(Data.Array[i][0]) == -1)
            {
                FlagSet flg = new FlagSet();
                flg.ID = Data.Array[i][0];
                flg.ST = 0;
                Flag.Add(flg);
            }
        }
    }

    // Notebook ==============================================================
    public void AddNote(string noteLabel, string noteData)
    {
        Note n = new Note();
        n.noteLabel = noteLabel;
        n.noteData = noteData;

        n.noteTimestamp = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

        // Reads the room from the core, so GlobalSetting.core must exist.
        n.noteAt = GlobalSetting.core.getCurRoomForNotebook();
        Notebook.Add(n);
    }


    // Item ==============================================================
    public void AddItem(string item)
    {
        // Duplicates are allowed, so the same ID can be held more than once.
        FlagSet flg = new FlagSet();
        flg.ID = item;
        ItemFlag.Add(flg);
    }

    public void DelItem(string item)
    {
        // Walks backwards so RemoveAt does not skip entries. It stops at index 1, so the item at
        // index 0 (200 after init) is never removed, while every other copy of the ID is.
        for (int i = ItemFlag.Count - 1; i >= 1; i--)
        {
            if (ItemFlag[i].ID == item)
            {
                ItemFlag.RemoveAt(i);
            }
        }
    }

    // Flag ================================================================
    public int FindFlag(string item)
    {
        // Returns the index of the first flag with this ID, or -1.
        for (int a = 0; a < Flag.Count; a++)
        {
            if (Flag[a].ID == item)
            {
                return a;
            }
        }
        return -1;
    }
}
[System.Serializable]
public class CommonData
{
    /// <summary>
    /// Matches the item that GlobalData.init places at ItemFlag index 0.
    /// </summary>
    public string iUsingItem = "200";

    public Game004.Nod[] cG004;
    public Game022.Nod[] cG022;
    public Game203.Nod[] cG203;

    public void init()
    {
        iUsingItem = "200"; //預設毛巾
    }
}
