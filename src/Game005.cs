/*
 * Five-slot code lock. Start looks up Slot_0 to Slot_4 and gives each slot its range and picture
 * path. Check joins the slot values with commas and compares the text with sAns, then sends
 * Game_OK on a match or shows a message otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game005 : Game_Base
{
		
	//選項格數
	public Slot[]	num = new Slot[5];
	//選項最大數
	public int 		SlotMaxNum = 14;
	//圖片位置
	public string 	SlotPicPath = "Pic\\common\\d_eng_";
	
	//正解
	public string	sAns = "0,13,6,4,11";
	int[] Ans = new int[5]{0,13,6,4,11};
	// Use this for initialization
	void Start () {
				
		for ( int i = 0 ; i < 5 ; i ++ ){
			Transform tmpT = transform.Find("Slot_"+i);
		if(tmpT) {
			num[i] = tmpT.GetComponent<Slot>();
			num[i].iMax = SlotMaxNum;
			num[i].Picture = SlotPicPath;
		} else {
			// A missing Slot_i leaves num[i] null.
			num[i] = null;
		}
		}
		
		FadeIn() ;
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    //檢查密碼是否正確
    public void Check()
    {
        if (GlobalSetting.core)
        {
            GlobalSetting.core.aAudio.PlaySE("1", 1);
        }

        string sCheckAns = string.Empty;
        // The commas keep two-digit values apart: values 1 and 3 give 1,3 while a single 13 gives
        // 13, so sAns must use the same comma format.
        sCheckAns = num[0].GetNum().ToString() + "," + num[1].GetNum().ToString() + "," + num[2].GetNum().ToString() + "," + num[3].GetNum().ToString() + "," + num[4].GetNum().ToString();


        Debug.Log("scheck:" + sCheckAns + "    , sAns :" + sAns);
        if (sAns == sCheckAns)
        {
            GT.SendMSG2Ctrl("Game_OK");
        }
        else
        {
            GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"), 0, 0, transform);
        }
    }
}
