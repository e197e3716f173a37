/*
 * Checks eight slots by joining their numbers as text and comparing with Ans, which Start resets
 * to its coded value.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game220 : Game_Base {

	

	public	string 	Ans = "74155236";

	public 	Slot[] 	num = new Slot[8];



	// Use this for initialization

	void Start () {

		Ans = "74155236";

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		// The sound plays only when GlobalSetting.core is set.
		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		// Leading ToString forces string appending: 7,4,1,5,5,2,3,6 give "74155236".
		string	ans = num[0].GetNum().ToString() +	num[1].GetNum() +	num[2].GetNum() + 	

			num[3].GetNum()+num[4].GetNum()+num[5].GetNum()+num[6].GetNum()+num[7].GetNum();

		

		if (ans == Ans)	{

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
