/*
 * Compares four slots one by one against Ans, sending "Game_OK" when all match and a common text
 * message otherwise.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game208 : Game_Base {

	

	/// <summary>
	/// Expected numbers by slot index; values above 9 mean the comparison is by whole number, not
	/// digit.
	/// </summary>
	int[] Ans = new int[]{11,8,11,8};

	public Slot[] num = new Slot[4];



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

		    num[3].GetNum() == Ans[3] )

	    {

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
