using UnityEngine;

/// <summary>
/// Base of the puzzles under TalkSys.tGame.
/// </summary>
public class Game_Base : MonoBehaviour
{
    public void FadeIn()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = 0f;
        LeanTween.value(gameObject, val => group.alpha = val, 0f, 1f, GlobalSetting.Config.GameFadeIn);
    }

    /// <summary>
    /// Keeps the puzzle's board for the next time; only the tile puzzles have one.
    /// </summary>
    public virtual void SaveGameData()
    {
    }

    public virtual void Cancel()
    {
        SaveGameData();
        GT.SendMSG2Ctrl("Game_Cancel");
    }
}
