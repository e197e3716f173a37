using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The talk board: the speaker's name and the line, typed a character every
/// GetTextSpeedCDN() frames. Its CanvasGroup is the one TalkSys calls gBG.
/// </summary>
public class TalkBoard : MonoBehaviour
{
    public Text tName;
    public Text tTalk;
    private string sTalk = string.Empty;
    private int iLength;
    private int iCD;

    private void Update()
    {
        if (iLength >= sTalk.Length)
        {
            return;
        }
        iCD--;
        if (iCD <= 0)
        {
            iCD = GlobalSetting.core.GetTextSpeedCDN();
            ShowLength(iLength + 1);
        }
    }

    public void SetData(string text)
    {
        sTalk = ShowText.processText(text);
        iCD = GlobalSetting.core.GetTextSpeedCDN();
        ShowLength(iCD == 0 ? sTalk.Length : 0);
    }

    /// <summary>
    /// A line still being typed is finished and the click goes no further.
    /// </summary>
    public bool GetClick()
    {
        if (iLength < sTalk.Length)
        {
            ShowLength(sTalk.Length);
            return false;
        }
        return true;
    }

    public void SetCharaName(string name)
    {
        tName.text = name;
    }

    public void Reset()
    {
        sTalk = string.Empty;
        ShowLength(0);
        tName.text = string.Empty;
    }

    public void SetVisible(bool visible)
    {
        GetComponent<CanvasGroup>().alpha = visible ? 1f : 0f;
    }

    private void ShowLength(int length)
    {
        iLength = length;
        tTalk.text = sTalk.Substring(0, length);
    }
}
