/*
 * Joins four slot numbers into text and compares it with Ans, reporting a match to the controller
 * or showing a common message.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game213 : Game_Base {

	

	public	string 	Ans = "5486";

	public 	Slot[] 	num = new Slot[4];



	// Use this for initialization

	void Start () {

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		// Slots reading 5,4,8,6 produce "5486".
		string	ans = num[0].GetNum().ToString() +	num[1].GetNum() +	num[2].GetNum() + 	num[3].GetNum();

		if (ans == Ans)	{

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
