using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One wheel of a code puzzle: each click shows the next of iMax values, 0 after iMax-1.
/// </summary>
public class Slot : MonoBehaviour
{
    public int iMax = 10;
    public string Picture = "";
    private int iNum;

    public int GetNum()
    {
        return iNum;
    }

    public void Click()
    {
        iNum = (iNum + 1) % iMax;
        GetComponent<Image>().overrideSprite = ResourceTool.ImgPrefab.loadSprite(Picture + iNum);
    }
}
