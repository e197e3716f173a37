/*
 * Four-digit combination puzzle. Check weights the four Slot numbers by 1000, 100, 10 and 1, so
 * digits 2, 4, 7, 6 give 2476, and compares the result with Ans. A match sends Game_OK; anything
 * else shows SYS0000.
 */
using UnityEngine;

public class Game003 : Game_Base
{
    public int Ans = 2476;

    public Slot[] num = new Slot[4];

    private void Start()
    {
        Ans = 2476;
        FadeIn();
    }


    private void Update()
    {

    }

    public void Check()
    {
        int iCheckAns = num[0].GetNum() * 1000 + num[1].GetNum() * 100 + num[2].GetNum() * 10 + num[3].GetNum();
        if (iCheckAns == Ans)
        {
            GT.SendMSG2Ctrl("Game_OK");
        }
        else
        {
            GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"), 0f, 0f, transform);
        }

    }
}
