/*
 * Joins four slot numbers into text and checks it against Ans, sending "Game_OK" on a match and a
 * common message otherwise.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game219 : Game_Base {

	

	public	string 	Ans = "2335";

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

		// Slots 2,3,3,5 produce "2335"; repeats are allowed.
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
