// The host's part: builds in code what Unity's scene and prefabs would hold, with the values their
// Inspector would set, and registers them with the engine stand-in. The example and the tests use
// the same builders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register must come before Host.LoadScene(0), as Program does, because the builder for scene 0 is
/// registered here.
/// </summary>
public static class Builders
{
    // Puzzles whose slot array the Inspector sizes.
    private static readonly Dictionary<string, int> SlotCount = new Dictionary<string, int> { { "Game006", 4 }, { "Game007", 5 } };

    public static void Register(string dataPath)
    {
        Host.PersistentDataPath = dataPath;
        // Resources are looked up in a Resources folder beside the running assembly, not under the
        // data path.
        Host.ResourcePath = Path.Combine(AppContext.BaseDirectory, "Resources");
        Host.RegisterScene(0, () =>
        {
            GameObject obj = new GameObject("GlobalSetting");
            // GlobalSetting is added before Audio, because the target of the assignment is
            // evaluated before its right-hand side. The Audio component then becomes
            // GlobalSetting's aAudio.
            obj.AddComponent<GlobalSetting>().aAudio = obj.AddComponent<Audio>();
        });
        // LOGO, Title and AppQuit need only an object with the right name, so their builders add
        // no components.
        Host.RegisterPrefab("Prefab/LOGO", () => new GameObject("LOGO"));
        Host.RegisterPrefab("Prefab/Title", () => new GameObject("Title"));
        Host.RegisterPrefab("Prefab/AppQuit", () => new GameObject("AppQuit"));
        Host.RegisterPrefab("Prefab/GameCtrl", () => Add<GameCtrl>(null, "GameCtrl").gameObject);
        Host.RegisterPrefab("Prefab/TalkSys", BuildTalkSys);
        Host.RegisterPrefab("Prefab/GameOver", BuildGameOver);
        Host.RegisterPrefab("Prefab/GameOverTrial", BuildGameOverTrial);
        // Every subclass of Game_Base in that assembly gets a prefab path made from its bare type
        // name, such as Prefab/Game/Game003. The foreach variable is fresh on each pass, so each
        // lambda builds its own type.
        foreach (Type type in typeof(Game_Base).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Game_Base))))
        {
            Host.RegisterPrefab("Prefab/Game/" + type.Name, () => BuildGame(type));
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject obj = new GameObject(name);
        // Uses the engine object's bool conversion, so a null parent, as GameCtrl's builder
        // passes, leaves the new object at the root.
        if (parent)
        {
            obj.transform.SetParent(parent.transform);
        }
        return obj;
    }

    private static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Wires every TalkSys field to its own child and sets the hidden start state: the black layer
    /// and the background are transparent, the light mask and the choice board are inactive, and
    /// the talk board is at alpha 0.
    /// </summary>
    private static GameObject BuildTalkSys()
    {
        GameObject root = new GameObject("TalkSys");
        TalkSys talk = root.AddComponent<TalkSys>();
        talk.cBG2 = Add<BG2>(root, "BG2");
        talk.cBG2.oBlack = Add<Image>(talk.cBG2.gameObject, "Black");
        talk.cBG2.oBlack.color = new Color(0f, 0f, 0f, 0f);
        talk.cBG2.oBG = Add<Image>(talk.cBG2.gameObject, "BG");
        BG2.SetAlpha(talk.cBG2.oBG, 0f);
        talk.PanelLightMask = Child(root, "LightMask");
        talk.PanelLightMask.AddComponent<CanvasGroup>();
        talk.PanelLightMask.SetActive(false);
        talk.cCharaBalance = Add<CharaTalkBalance>(root, "Chara");
        talk.gBG = Child(root, "TalkBoard");
        talk.gBG.AddComponent<CanvasGroup>().alpha = 0f;
        // TalkBoard sits on the same object as the CanvasGroup of gBG because TalkBoard.SetVisible
        // reads that CanvasGroup with GetComponent.
        talk.cTalkBoard = talk.gBG.AddComponent<TalkBoard>();
        talk.cTalkBoard.tName = Add<Text>(talk.gBG, "Name");
        talk.cTalkBoard.tTalk = Add<Text>(talk.gBG, "Talk");
        talk.gClickTalkPoint = Child(talk.gBG, "ClickPoint");
        talk.gClickTalkHistory = Child(root, "TalkHistory");
        talk.cTalkBoard_Choice = Add<TalkBoard_Choice>(root, "Choice");
        talk.cTalkBoard_Choice.tQuestion = Add<Text>(talk.cTalkBoard_Choice.gameObject, "Question");
        talk.cTalkBoard_Choice.tChoiceA = Add<Text>(talk.cTalkBoard_Choice.gameObject, "A");
        talk.cTalkBoard_Choice.tChoiceB = Add<Text>(talk.cTalkBoard_Choice.gameObject, "B");
        talk.cTalkBoard_Choice.gameObject.SetActive(false);
        talk.tGame = Child(root, "Game").transform;
        talk.cCamera = Add<Camera>(root, "Camera");
        return root;
    }

    // A puzzle as its prefab holds it: slots "Slot_i", images "Image_<i+1>", the tile mark "Mark",
    // the melody's text, and a keypad code of four digits.
    private static GameObject BuildGame(Type type)
    {
        GameObject obj = new GameObject(type.Name);
        // Game_Base.FadeIn fades the puzzle in through GetComponent<CanvasGroup>, so the object
        // needs this CanvasGroup.
        obj.AddComponent<CanvasGroup>();
        Component game = obj.AddComponent(type);
        // Wheels whose answers go past 9 have 15 values, the others are digits.
        FieldInfo ans = type.GetField("Ans", BindingFlags.Instance | BindingFlags.NonPublic);
        // Only a non-public instance field named Ans of type int[] selects 15. No such field, or a
        // field of another type, gives 10.
        int iMax = ans != null && ans.FieldType == typeof(int[]) ? 15 : 10;
        // Only public fields are wired. Array fields match the first two branches by their element
        // type. GetElementType is null for fields that are not arrays, so those fall through to
        // the later tests.
        foreach (FieldInfo field in type.GetFields())
        {
            Type element = field.FieldType.GetElementType();
            if (element == typeof(Slot))
            {
                // For Game007 with a null field this makes five wheels, Slot_0 to Slot_4.
                Slot[] slots = (Slot[])field.GetValue(game) ?? new Slot[SlotCount[type.Name]];
                for (int i = 0; i < slots.Length; i++)
                {
                    GameObject slot = Child(obj, "Slot_" + i);
                    // The Image goes on first because Slot.Click sets its sprite through
                    // GetComponent<Image>.
                    slot.AddComponent<Image>();
                    slots[i] = slot.AddComponent<Slot>();
                    slots[i].iMax = iMax;
                    // Click appends the value, so a ten-value wheel clicked three times shows
                    // Pic/Common/e_num__3.
                    slots[i].Picture = "Pic/Common/e_num__";
                }
                field.SetValue(game, slots);
            }
            else if (element == typeof(Image) || element == typeof(RawImage))
            {
                // Expects the puzzle's field initializer to have sized the array already. Its
                // length sets how many images are made, numbered from 1, so index 0 gets Image_1.
                Array images = (Array)field.GetValue(game);
                for (int i = 0; i < images.Length; i++)
                {
                    // AddComponent(element) makes an Image or a RawImage to match the array's
                    // element type.
                    images.SetValue(Child(obj, "Image_" + (i + 1)).AddComponent(element), i);
                }
            }
            else if (field.FieldType == typeof(GameObject))
            {
                // Each public GameObject field gets its own new child, and every one is named
                // Mark.
                field.SetValue(game, Child(obj, "Mark"));
            }
            else if (field.FieldType == typeof(Text))
            {
                field.SetValue(game, Add<Text>(obj, "GameData"));
            }
            else if (field.Name == "PassLong")
            {
                // SetValue boxes the int 4, so PassLong must be an int field.
                field.SetValue(game, 4);
            }
        }
        return obj;
    }

    private static GameObject BuildGameOver()
    {
        GameObject obj = new GameObject("GameOver");
        GameOver gameOver = obj.AddComponent<GameOver>();
        // Three end steps, each with a CanvasGroup.
        gameOver.EndSteps = new GameObject[3];
        for (int i = 0; i < gameOver.EndSteps.Length; i++)
        {
            gameOver.EndSteps[i] = Child(obj, "EndStep_" + i);
            gameOver.EndSteps[i].AddComponent<CanvasGroup>();
        }
        return obj;
    }

    private static GameObject BuildGameOverTrial()
    {
        GameObject obj = new GameObject("GameOverTrial");
        obj.AddComponent<GameOverTrial>().DownAppImg = Add<Image>(obj, "DownApp");
        return obj;
    }
}
