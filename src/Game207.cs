/*
 * Combines five slot numbers into one integer and compares it with Ans.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game207 : Game_Base {

	

	public	int	 	Ans = 51324;

	public 	Slot[] 	num = new Slot[5];



	// Use this for initialization

	void Start () {

		// Resets Ans at start, so a value set on the public field in the inspector is replaced.
		Ans = 51324;

		FadeIn ();

	}

	

	// Update is called once per frame

	void Update () {

		

	}



	public void Check(){

		if(GlobalSetting.core ){GlobalSetting.core.aAudio.PlaySE("1",1);}

		// Place-value sum: slots 5,1,3,2,4 give 50000+1000+300+20+4 = 51324.
		int	ans = num[0].GetNum()*10000 +	num[1].GetNum()*1000 +	num[2].GetNum()*100 + 	num[3].GetNum()*10 +	num[4].GetNum();

		if (ans== Ans)	{

			GT.SendMSG2Ctrl("Game_OK");

		}

		else

		{

			GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

		}

	}

}
