/*
 * Closing screen of the trial build. Start loads the store badge sprite into DownAppImg if one is
 * assigned, sets isShowTitleAllBtn on the shared core and switches the music to the Memory track.
 * The remaining methods are button handlers that open configured links, load scene 0, quit, or
 * show a normal or rewarded ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// ゲームのトライアル体験 終了画面のコントロールクラス
/// </summary>
public class GameOverTrial : MonoBehaviour
{
    private AudioSource aMU;

    public Image DownAppImg;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        string picFilePath = "Pic/Ending/googleplay";
        if (DownAppImg)
        {
            DownAppImg.sprite = ResourceTool.ImgPrefab.loadSprite(picFilePath);
        }
        // END画面のBGM再生
        if (GlobalSetting.core)
        {
            GlobalSetting.core.isShowTitleAllBtn = true;

            GlobalSetting.core.aAudio.StopMU();
            GlobalSetting.core.aAudio.PlayMU("Memory");
        }
    }


    private void Update()
    {

    }

    // ボタンイベント ==================================================
    public void BtnFBClick()
    {
        Application.OpenURL(GlobalSetting.URL_FB);
    }

    public void BtnWEIBOClick()
    {
        Application.OpenURL(GlobalSetting.URL_WEIBO);
    }

    public void BtnTitleClick()
    {
        SceneManager.LoadScene(0);
        // Requires GlobalSetting.core to exist, because Print is called on it directly.
        GlobalSetting.core.Print("########BtnTitleClick --------------------------------------------------------------------");
    }

    public void BtnCloseAppClick()
    {
        Application.Quit();
    }

    public void BtnClickAD()
    {
        unityADS.showAD();
    }

    public void GotoDownloadReleaseButtonClick()
    {
        Application.OpenURL(GlobalSetting.ReleaseURL);
    }

    /// <summary>
    /// GotoTitleMenuButtonClick and GameOverBtnClick do the same as BtnTitleClick and
    /// BtnCloseAppClick, minus the log line.
    /// </summary>
    public void GotoTitleMenuButtonClick()
    {
        SceneManager.LoadScene(0);
    }

    public void GameOverBtnClick()
    {
        Application.Quit();
    }

    public void ShowAD()
    {
        unityADS.showRewardedAD();
    }


}
