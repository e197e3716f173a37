/*
 * Keypad passcode puzzle. Input appends characters up to PassLong and Clear empties them; both
 * redraw the digit images through ResetBoard. Check compares the entered string with Ans, sending
 * Game_OK on a match or showing SYS0000 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game002 : Game_Base
{
    public int PassLong = 0;

    public string Ans = "1856";
    private string InputAns = "";


    public Image[] num = new Image[8];

    private void Start()
    {
        Ans = "1856";
        FadeIn();
        // PassLong is clamped to 8 because ResetBoard starts indexing at num.Length - PassLong,
        // which must not fall below zero for the eight-image array.
        if(PassLong > 8)
        {
            PassLong = 8;
        }
        ResetBoard();
    }


    private void Update()
    {

    }

    public void ResetBoard()
    {
        // Only the last PassLong images are used. The first HideLong of them are hidden and the
        // rest show the entered characters, so input fills from the right. With PassLong 4 and
        // InputAns "18", HideLong is 2: images 4 and 5 hide, and images 6 and 7 show 1 and 8.
        int HideLong = PassLong - InputAns.Length;

        int order = 0;
        for (int i = num.Length-PassLong; i < num.Length; i++)
        {
            if(i< num.Length - PassLong + HideLong) 
            {
                num[i].gameObject.SetActive(false);
            }
            else
            {
                num[i].gameObject.SetActive(true);
                num[i].overrideSprite = ResourceTool.ImgPrefab.loadSprite("Pic/Common/e_num__" + InputAns[order]);

                order++;
            }
        }
    }

    public void Input(string input)
    {
        // Input beyond PassLong characters is dropped, but the board is still redrawn.
        if(InputAns.Length < PassLong)
        { 
            InputAns += input;
        }
        ResetBoard();
    }

    public void Clear()
    {
        InputAns = "";
        ResetBoard();
    }


    public void Check()
    {
        if (GlobalSetting.core)
        {
            GlobalSetting.core.aAudio.PlaySE("1");
        }

        if (InputAns == Ans)
        {
            GT.SendMSG2Ctrl("Game_OK");
        }
        else
        {
            GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"), 0f, 0f, transform);
        }

    }


}
