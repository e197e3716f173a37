/*
 * Joins five slot numbers into text and compares it with Ans, reporting a match to the controller
 * or showing a common message.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game205 : Game_Base {

	

	public	string 	Ans = "45326";

	public 	Slot[] 	num = new Slot[5];



	// Use this for initialization

	void Start () {

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		// The leading ToString turns each + into string appending, not addition: slots 4,5,3,2,6
		// give "45326".
		string	ans = num[0].GetNum().ToString() +	num[1].GetNum() +	num[2].GetNum() + 	num[3].GetNum() +	num[4].GetNum();

		if (ans == Ans)	{

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
