/*
 * Builds text from six slot numbers and compares it with Ans; a match sends "Game_OK", otherwise a
 * common message appears.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game214 : Game_Base {

	

	public	string 	Ans = "436501";

	public 	Slot[] 	num = new Slot[6];



	// Use this for initialization

	void Start () {

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		

		// The first ToString makes the whole chain string appending: 4,3,6,5,0,1 give "436501".
		string	ans = num[0].GetNum().ToString() +	num[1].GetNum() +	num[2].GetNum() + 	

			num[3].GetNum()+num[4].GetNum()+num[5].GetNum();

		

		if (ans == Ans)	{

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
