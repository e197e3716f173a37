/*
 * Checks seven slots against the per-index values in Ans; a full match sends "Game_OK" to the
 * controller, any mismatch shows a common text message under this object's transform.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game209 : Game_Base {

	

	int[] Ans = new int[]{5,0,8,11,8,13,6};

	public Slot[] num = new Slot[7];



	// Use this for initialization

	void Start () {

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		// The click sound plays only when GlobalSetting.core is set, before the check runs.
		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		if(	num[0].GetNum() == Ans[0] &&

			num[1].GetNum() == Ans[1] &&

			num[2].GetNum() == Ans[2] && 

		    num[3].GetNum() == Ans[3] &&

			num[4].GetNum() == Ans[4] &&

			num[5].GetNum() == Ans[5] &&
			
			num[6].GetNum() == Ans[6] )

	    {

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
