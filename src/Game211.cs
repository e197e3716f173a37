/*
 * Joins five slot numbers as text and compares them with Ans, sending "Game_OK" on a match.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game211 : Game_Base {

	

	public	string 	Ans = "16200";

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

		// Each number is appended as its decimal text, so slots 1,6,2,0,0 give "16200"; the
		// trailing zeros must be entered too.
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
