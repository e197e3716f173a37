/*
 * Four-digit slot lock: Start sets up each Slot_i it finds, and Check joins the first four slot
 * values with no separator and compares them with Ans.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game006 : Game_Base
{
		
	//選項格數
	public Slot[]	num;
	//選項最大數
	public int 		SlotMaxNum = 10;
	//圖片位置
	public string 	SlotPicPath = "Pic\\common\\d_samp_";
	
	//正解
	public string Ans ="1665";
	
	// Use this for initialization
	void Start () {
				
		// num has no initializer here, so its length is set on the component, and Start configures
		// that many slots.
		for ( int i = 0 ; i < num.Length; i ++ ){
			Transform tmpT = transform.Find("Slot_"+i);
			if(tmpT) {
				num[i] = tmpT.GetComponent<Slot>();
				num[i].iMax = SlotMaxNum;
				num[i].Picture = SlotPicPath;
			} else {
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
		
		// With no separator, this can only equal Ans when each of the four values is a single
		// digit.
		sCheckAns = num[0].GetNum().ToString()+num[1].GetNum().ToString()+num[2].GetNum().ToString()+num[3].GetNum().ToString();
		
		if(sCheckAns == Ans) {

			GT.SendMSG2Ctrl("Game_OK");
		} else {
			
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
			
		 }
	}
}
