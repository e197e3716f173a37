/*
 * Holds a seven-slot answer check: Check compares each slot's number with the matching entry of
 * Ans and either reports success to the controller or shows a common text message.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game204 : Game_Base {

	

	/// <summary>
	/// Expected values per slot, by index; some exceed 9.
	/// </summary>
	int[] Ans = new int[]{0,1,0,13,3,14,13};

	public Slot[] num = new Slot[7];



	// Use this for initialization

	void Start () {

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		if(	num[0].GetNum() == Ans[0] &&

			num[1].GetNum() == Ans[1] &&

			num[2].GetNum() == Ans[2] && 

		    num[3].GetNum() == Ans[3] && 

		    num[4].GetNum() == Ans[4] &&
		    
		    num[5].GetNum() == Ans[5] &&
		    
			num[6].GetNum() == Ans[6] )
	    {
			GT.SendMSG2Ctrl("Game_OK");
		}
		else
		{
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);
		}
	}

}
