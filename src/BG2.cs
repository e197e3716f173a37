using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The background: a picture from Pic/BG over a black layer. IMG_PROCESS images hang under it.
/// </summary>
public class BG2 : MonoBehaviour
{
    public Image oBG;
    public Image oBlack;

    public void SetBG(string name)
    {
        oBG.overrideSprite = ResourceTool.ImgPrefab.loadSprite("Pic/BG/" + name);
    }

    public void Fade(float alpha)
    {
        SetAlpha(oBG, alpha);
    }

    public void SetBlackAlpha(float alpha)
    {
        SetAlpha(oBlack, alpha);
    }

    public static void SetAlpha(Graphic graphic, float alpha)
    {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }
}
