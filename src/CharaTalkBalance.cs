/*
 * Keeps the portraits as Image children in list order and spaces them evenly again after each
 * addition. Every fade is a LeanTween value tween on this object, so IsAnimWorking stays true
 * while any fade runs. Deleting drops a portrait from the list at once but destroys its object
 * only when its fade-out ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character portraits of a talk, from Pic/Chara/<id>_<face>, spread evenly across fWidth.
/// They fade in and out; the talk waits while IsAnimWorking.
/// </summary>
public class CharaTalkBalance : MonoBehaviour
{
    public float fWidth = 1200f;
    public float fAnimSec = 0.3f;
    private List<Image> Charas = new List<Image>();
    private static readonly Color TALK_COLOR = new Color(1f, 1f, 1f, 1f);
    private static readonly Color LISTEN_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);

    public bool IsAnimWorking()
    {
        return LeanTween.isTweening(gameObject);
    }

    /// <summary>
    /// An angle of 180 shows the portrait mirrored.
    /// </summary>
    public void AddChara(int angle, string id, string face)
    {
        GameObject obj = new GameObject(id);
        obj.layer = 5; // UI
        obj.transform.SetParent(transform);
        if (angle == 180)
        {
            obj.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        Image img = obj.AddComponent<Image>();
        img.overrideSprite = ResourceTool.ImgPrefab.loadSprite("Pic/Chara/" + id + "_" + face);
        Charas.Add(img);
        SetCharaPosition();
        Fade(img, 0f, 1f, false);
    }

    public void DelChara(string id, string face)
    {
        // Matches by object name, which AddChara sets to the id. With duplicate ids the first one
        // is taken, and the face argument is not read.
        Image img = Charas.Find(c => c.gameObject.name == id);
        if (img)
        {
            Charas.Remove(img);
            Fade(img, 1f, 0f, true);
        }
    }

    public void DelChara()
    {
        foreach (Image img in Charas)
        {
            Fade(img, 1f, 0f, true);
        }
        // Cleared after the loop, since changing a List inside its own foreach throws.
        Charas.Clear();
    }

    public void SetCharaPosition()
    {
        for (int i = 0; i < Charas.Count; i++)
        {
            // Float spacing centred on zero. With fWidth 1200 and two portraits, i=0 gives
            // 1200·1/3−600 = −200 and i=1 gives 200.
            Charas[i].transform.localPosition = new Vector3(fWidth * (i + 1) / (Charas.Count + 1) - fWidth / 2f, 0f, 0f);
        }
    }

    /// <summary>
    /// Turns the n-th portrait the other way.
    /// </summary>
    public void RotateChara(int n)
    {
        // n is a list index. Outside 0..Count−1 the List indexer throws
        // ArgumentOutOfRangeException.
        Vector3 scale = Charas[n].transform.localScale;
        Charas[n].transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
    }

    /// <summary>
    /// The speaker is lit, the others are dimmed.
    /// </summary>
    public void Talk(string id)
    {
        foreach (Image img in Charas)
        {
            Color color = img.gameObject.name == id ? TALK_COLOR : LISTEN_COLOR;
            // Keeps the current alpha so that a portrait in the middle of a fade does not jump to
            // opaque.
            color.a = img.color.a;
            img.color = color;
        }
    }

    public void SetFace(string id, string face)
    {
        Image img = Charas.Find(c => c.gameObject.name == id);
        if (img)
        {
            img.overrideSprite = ResourceTool.ImgPrefab.loadSprite("Pic/Chara/" + id + "_" + face);
        }
    }

    public void Reset()
    {
        foreach (Image img in Charas)
        {
            // Destroys the portraits at once, with no fade. Tween callbacks that are still running
            // find img gone and skip it.
            Destroy(img.gameObject);
        }
        Charas.Clear();
    }

    private void Fade(Image img, float from, float to, bool bDelete)
    {
        LeanTween.value(gameObject, val =>
        {
            if (img)
            {
                BG2.SetAlpha(img, val);
            }
        }, from, to, fAnimSec).setOnComplete(() =>
        {
            if (bDelete)
            {
                Destroy(img.gameObject);
            }
        });
    }
}
