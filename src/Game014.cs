using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Four-digit slot lock: Start sets up each Slot_i it finds, and Check joins the first four slot
/// values with no separator and compares them with Ans.
/// </summary>
public class Game014 : Game_Base
{
		
	//選項格數
	public Slot[]	num = new Slot[4];
	//選項最大數
	public int 		SlotMaxNum = 6;
	//圖片位置
	public string 	SlotPicPath = "Pic\\common\\d_samp_card1_0";
	//正解
	public string Ans = "3245";
	
	// Use this for initialization
	void Start () {
				
		for ( int i = 0 ; i < num.Length; i ++ ){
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
	public void Check() {
		if ( GlobalSetting.core ){
			GlobalSetting.core.aAudio.PlaySE("1",1) ;
		}
 		
		string sCheckAns = string.Empty;
		
		// With no separator, this matches Ans only when each of the four values is a single digit.
		sCheckAns = num[0].GetNum().ToString()+num[1].GetNum().ToString()+num[2].GetNum().ToString()+num[3].GetNum().ToString();
		
		if(sCheckAns == Ans) {

            GT.SendMSG2Ctrl("Game_OK");
		} else {
			
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
			
		 }
	}
}
