/*
 * Ending screen that reveals a sequence of step panels one at a time. Start stops the current
 * music, plays the End track, hides every EndSteps panel and fades in the first. Update then waits
 * fCD seconds of fixed time per step, hides the previous panel and fades in the next, until the
 * last panel, which stays shown. The button handlers open the URL_FB link, load scene 0, quit, or
 * show an ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// ゲーム終了画面のコントロールクラス
/// </summary>
public class GameOver : MonoBehaviour
{
    private AudioSource aMU;

    public GameObject[] EndSteps;
    public GameObject LastEndStep;

    public GameObject CurdStep;
    private CanvasGroup curCanvasGroup;
    private int iidx=0;


    private float SaveTime;// 記録時間
    private float fCD = 2.0f;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        //BGM音声停止
        if (GlobalSetting.core)
        {
            GlobalSetting.core.aAudio.StopMU();
        }

        // END画面のBGM再生
        if (GlobalSetting.core)
        {
            GlobalSetting.core.aAudio.PlayMU("End");
        }

        iidx = 0;
        for (int i=0;i<EndSteps.Length;++i)
        {
            EndSteps[i].SetActive(false);
        }

        Print("GameOver : EndSteps.Length = " + EndSteps.Length);

        // CurdStep and LastEndStep both start at the first panel, so the first transition in
        // Update has a panel to hide.
        CurdStep = EndSteps[iidx];
        LastEndStep = EndSteps[iidx];

        SetTime();
        fadeIn();

    }


    public void fadeIn()
    {
        // Each step panel needs a CanvasGroup. Alpha is zeroed before the panel is activated so it
        // never shows at full opacity, and it is then tweened from 0 to 1 over fCD seconds.
        curCanvasGroup = CurdStep.GetComponent<CanvasGroup>();
        Print("GameOver : fadeIn(" + iidx + ") curCanvasGroup = " + curCanvasGroup);

        curCanvasGroup.alpha = 0;
        CurdStep.SetActive(true);
        LeanTween.value(this.gameObject, UpdateFadeIn, 0f, 1f, fCD);
    }

    public void UpdateFadeIn(float val)
    {
        curCanvasGroup.alpha = val;
    }

    private void Update()
    {
        if (EndSteps.Length <= 0)
        {
            return;
        }
        else if(iidx >= EndSteps.Length)
        {
            return;
        }

        // With fCD at 2, a new panel starts every 2 seconds, the same length as each fade, so a
        // panel finishes fading just as the next one replaces it.
        if (CompTime(fCD))
        {
            ++iidx;
            Print("GameOver (Update): iidx = " + iidx + " , " );

            // After the last panel, iidx equals EndSteps.Length. The early return above then stops
            // all further transitions, and the final panel stays visible.
            if (iidx < EndSteps.Length)
            {
                if (LastEndStep)
                {
                    LastEndStep.SetActive(false);
                }
                CurdStep = EndSteps[iidx];
                fadeIn();
                LastEndStep = EndSteps[iidx];
                SetTime();
            }
        }
    }





    //////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////
    //All Tool
    //////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////

    public void SetTime()
    {
        SaveTime = Time.fixedTime;
    }

    /// <summary>
    /// Returns true once sec seconds of Time.fixedTime have passed since SetTime. If SetTime ran at
    /// 3.0, CompTime(2) is false at 4.5 and true from 5.0.
    /// </summary>
    public bool CompTime(float sec)
    {
        float fTime = Time.fixedTime - SaveTime;
        if (fTime >= sec)
        {
            return true;
        }
        return false;
    }

    public void BtnFBClick()
    {
        Application.OpenURL(GlobalSetting.URL_FB);
    }

    public void BtnTitleClick()
    {
        SceneManager.LoadScene(0);
        Print("########BtnTitleClick --------------------------------------------------------------------");
    }

    public void BtnCloseAppClick()
    {
        Application.Quit();
    }

    public void BtnClickAD()
    {
        unityADS.showAD();
    }

    /// <summary>
    /// Sends the message to the core's Print when the core exists, which logs only in debug mode,
    /// and always writes it to the Unity console as well.
    /// </summary>
    private void Print(string str)
    {
        if (GlobalSetting.core)
        {
            GlobalSetting.core.Print(str);
        }
        Debug.Log(str);
    }

}
