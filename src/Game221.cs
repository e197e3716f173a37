/*
 * Compares eight slots against Ans index by index; only a full match sends "Game_OK" to the
 * controller, otherwise a common text message is shown.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game221 : Game_Base {

	

	/// <summary>
	/// Eight targets, one per slot, in order; values reach 12.
	/// </summary>
	int[] Ans = new int[]{1,7,8,4,5,9,8,12};

	public Slot[] num = new Slot[8];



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

			num[6].GetNum() == Ans[6] &&
			
			num[7].GetNum() == Ans[7] )

		{

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
