/*
 * Compares five slots against Ans position by position, sending "Game_OK" when all five match and
 * a common text message otherwise.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game216 : Game_Base {

	

	/// <summary>
	/// Per-slot targets, several above 9.
	/// </summary>
	int[] Ans = new int[]{12,0,13,8,0};

	public Slot[] num = new Slot[5];



	// Use this for initialization

	void Start () {

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		// The && chain stops at the first mismatching slot.
		if(	num[0].GetNum() == Ans[0] &&

			num[1].GetNum() == Ans[1] &&

			num[2].GetNum() == Ans[2] && 

		    num[3].GetNum() == Ans[3] &&

		    num[4].GetNum() == Ans[4] )

	    {

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
