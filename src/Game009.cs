/*
 * Seven-digit slot lock: Start sets up each Slot_i it finds, giving each the range and picture
 * path, and Check joins slot values with no separator and compares them with Ans.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game009 : Game_Base
{
		
	//選項格數
	public Slot[]	num = new Slot[8];
	//選項最大數
	public int 		SlotMaxNum = 7;
	//圖片位置
	public string 	SlotPicPath = "Pic\\common\\d_samp_card2_0";
	//正解
	public string	Ans = "3502164";
	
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
		
		
		// Only the first seven slots are read, matching the seven characters of Ans; num[7] is not
		// part of the code.
		sCheckAns = num[0].GetNum().ToString()+num[1].GetNum().ToString()+num[2].GetNum().ToString()+num[3].GetNum().ToString()+num[4].GetNum().ToString()+num[5].GetNum().ToString()+num[6].GetNum().ToString();

		if(sCheckAns == Ans) {
            GT.SendMSG2Ctrl("Game_OK");
		} else {
			
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
			
		 }
	}
}
