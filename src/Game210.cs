/*
 * Joins four slot numbers as text and compares the result with Ans, reporting success or showing a
 * common message.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game210 : Game_Base {

	

	/// <summary>
	/// Kept as a string so the leading zero counts; an integer form would drop it.
	/// </summary>
	public	string 	Ans = "0213";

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
