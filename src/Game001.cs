/*
 * Eight-digit combination puzzle. Check plays sound effect 1 when the shared core exists and joins
 * the eight Slot numbers in array order into one string. It compares that string with Ans: a match
 * sends Game_OK to the controller, and anything else shows the common SYS0000 text.
 */
using UnityEngine;

public class Game001 : Game_Base
{
    public string Ans = "12061991";

    public Slot[] num = new Slot[8];

    private void Start()
    {
        // Reassigning Ans here means a value set in the Inspector is replaced before any Check can
        // run.
        Ans = "12061991";
        FadeIn();
    }


    private void Update()
    {

    }

    public void Check()
    {
        if (GlobalSetting.core)
        {
            GlobalSetting.core.aAudio.PlaySE("1");
        }

        string data = num[0].GetNum().ToString() + num[1].GetNum().ToString() +
                    num[2].GetNum().ToString() + num[3].GetNum().ToString() +
                    num[4].GetNum().ToString() + num[5].GetNum().ToString() +
                    num[6].GetNum().ToString() + num[7].GetNum().ToString()
                    ;

        if (data == Ans)
        {
            GT.SendMSG2Ctrl("Game_OK");
        }
        else
        {
            GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"), 0f, 0f, transform);
        }

    }
}
