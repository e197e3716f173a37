using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Six-slot lock. Start sets up each Slot_i it finds. Check adds the slot values in pairs, packs
/// the three sums into one number and compares it with Ans.
/// </summary>
public class Game020 : Game_Base
{
		
	//選項格數
	public Slot[]	num = new Slot[6];
	//選項最大數
	public int 		SlotMaxNum = 7;
	//圖片位置
	public string 	SlotPicPath = "Pic\\common\\d_samp_color_";
	//正解
	public int	Ans = 40602;
	
	// Use this for initialization
	void Start () {
				
		for ( int i = 0 ; i < num.Length; i ++ )
        {
			Transform tmpT = transform.Find("Slot_"+i);
			if(tmpT)
            {
				num[i] = tmpT.GetComponent<Slot>();
				num[i].iMax = SlotMaxNum;
				num[i].Picture = SlotPicPath;
			}
			else
            {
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
		if ( GlobalSetting.core )
        {
			GlobalSetting.core.aAudio.PlaySE("1",1) ;
		}
 		
		// Each pair sum takes two decimal places: slots 1,3,2,4,0,2 give 4*10000 + 6*100 + 2 =
		// 40602, equal to Ans, and any other values with the same pair sums also match.
		int iCheckAns = (num[0].GetNum()+num[1].GetNum())*10000+(num[2].GetNum()+num[3].GetNum())*100+(num[4].GetNum()+num[5].GetNum());
		print(iCheckAns+"     "+Ans);
		
		if(iCheckAns == Ans) {
              GT.SendMSG2Ctrl("Game_OK");
		}
		else
        {
			
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
			
		}
	}
}
