/*
 * Static helpers shared by the game's classes. Instantiate clones a prefab loaded from Resources
 * and renames it, and ReadFile and GetText read tab-separated text resources through MTextReader.
 * SendMSG2Ctrl carries a message as the name of a throwaway GameObject into the current
 * controller's BTNProc, which runs before that object is destroyed. SetTime and CompTime keep ten
 * timers on fixed time, and the Seialize and Deserialize pairs write and read XML files.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared tools: prefabs, text resources, messages to the controller, timers and XML files.
/// </summary>
public static class GT
{
    private const float SIMPLE_MSG_SEC = 2f;
    /// <summary>
    /// Slots 0 to 9 all start at 0, so an unset timer counts from fixed time zero. An index of 10
    /// or more throws.
    /// </summary>
    private static float[] SaveTime = new float[10];

    public static GameObject Instantiate(string path, string name)
    {
        return Instantiate(path, name, null);
    }

    public static GameObject Instantiate(string path, string name, Transform parent)
    {
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>(path));
        obj.name = name;
        if (parent)
        {
            obj.transform.SetParent(parent);
        }
        return obj;
    }

    /// <summary>
    /// Null when the resource is missing.
    /// </summary>
    public static MTextReader ReadFile(string path)
    {
        TextAsset text = Resources.Load<TextAsset>(path);
        if (text == null)
        {
            return null;
        }
        return new MTextReader(text.text);
    }

    /// <summary>
    /// The second field of the row whose first field is key.
    /// </summary>
    public static string GetText(string file, string key)
    {
        foreach (string[] row in ReadFile(file).Array)
        {
            // The first row whose first field is key and that has a second field wins, and no
            // match gives string.Empty. The file must exist, since ReadFile gives null otherwise.
            if (row[0] == key && row.Length > 1)
            {
                return row[1];
            }
        }
        return string.Empty;
    }

    public static void SendMSG2Ctrl(string msg)
    {
        GameObject gameObj = new GameObject(msg);
        GlobalSetting.core.GetController().BTNProc(gameObj);
        Object.Destroy(gameObj);
    }

    public static GameObject SimpleMSG(string text, float x, float y, Transform parent)
    {
        GameObject obj = new GameObject("SimpleMSG");
        obj.layer = 5; // UI
        obj.transform.SetParent(parent);
        obj.transform.localPosition = new Vector3(x, y, 0f);
        obj.AddComponent<Text>().text = text;
        Object.Destroy(obj, SIMPLE_MSG_SEC);
        return obj;
    }

    public static void SetTime(int i)
    {
        SaveTime[i] = Time.fixedTime;
    }

    /// <summary>
    /// True once at least sec seconds of fixed time have passed since SetTime(i).
    /// </summary>
    public static bool CompTime(int i, float sec)
    {
        // If SetTime(0) ran at fixed time 3.0, CompTime(0, 2f) is false at 4.98 and true from 5.0.
        return Time.fixedTime - SaveTime[i] >= sec;
    }

    public static void Seialize<T>(string path, T data)
    {
        using (StreamWriter writer = new StreamWriter(path))
        {
            new XmlSerializer(typeof(T)).Serialize(writer, data);
        }
    }

    public static T Deserialize<T>(string path)
    {
        using (StreamReader reader = new StreamReader(path))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }

    public static void Seialize_a<T>(string path, T data)
    {
        Seialize(path, data);
    }

    public static T Deserialize_a<T>(string path)
    {
        return Deserialize<T>(path);
    }
}
