using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Eight-slot lock: Check joins the eight slot values with no separator and compares them with Ans.
/// Start doesn't look up or configure the slots, so num relies on the values set on the component.
/// </summary>
public class Game019 : Game_Base
{
		
	//選項格數
	public Slot[]	num = new Slot[8];
	//正解
	public string	Ans = "23214550";
	
	// Use this for initialization
	void Start ()
    {
		FadeIn() ;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
	
	
	//檢查密碼是否正確
	public void Check() 
    {
        // Reads GlobalSetting.core without a null check, so core must exist here.
        GlobalSetting.core.aAudio.PlaySE("1", 1);
 		
		string sCheckAns = string.Empty;
		
		
		// With no separator, this matches the eight characters of Ans only when each value is a
		// single digit.
		sCheckAns = num[0].GetNum().ToString()+num[1].GetNum().ToString()+num[2].GetNum().ToString()+num[3].GetNum().ToString()+num[4].GetNum().ToString()+num[5].GetNum().ToString()+num[6].GetNum().ToString()+num[7].GetNum().ToString();
		
		if(sCheckAns == Ans) {
            GT.SendMSG2Ctrl("Game_OK");
		} else {
			
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
		 }
	}
}
