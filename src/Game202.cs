using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Four-slot lock: Check joins the four slot values with no separator and compares them with Ans.
/// Start doesn't configure the slots, so num relies on the component's values.
/// </summary>
public class Game202 : Game_Base
{
		
	//選項格數
	public Slot[]	num = new Slot[4];
	//正解
	public string Ans = "4181";
	
	// Use this for initialization
	void Start () {
		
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
		
		// Matches Ans only when each of the four values is a single digit.
		sCheckAns = num[0].GetNum().ToString()+num[1].GetNum().ToString()+num[2].GetNum().ToString()+num[3].GetNum().ToString();
		
		if(sCheckAns == Ans) {

            GT.SendMSG2Ctrl("Game_OK");
		} else {
			
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
			
		 }
	}
}
