/*
 * Input appends typed characters, Clear empties them, each redraws the images through ResetBoard,
 * and Check compares the text with Ans.
 */
using UnityEngine;

using UnityEngine.UI;





public class Game212 : Game_Base {

	

	public int PassLong;

	public	string 	Ans = "1856";

	string			InputAns = string.Empty;

	public  RawImage[]	num = new RawImage[8];



	// Use this for initialization

	void Start () {

		Ans = "1856";

		FadeIn ();

		// Capped at the image count so the loop start num.Length-PassLong in ResetBoard stays at
		// or above 0.
		if (PassLong > 8) PassLong = 8;

		ResetBoard();

	}

	

	// Update is called once per frame

	void Update () {

		

	}

	

	public void ResetBoard(){

		// Number of unfilled places: with PassLong 4 and "18", images 4 and 5 hide, 6 shows '1', 7
		// shows '8'.
		int HideLong = PassLong - InputAns.Length;

		int order = 0;

		for (int k = num.Length-PassLong; k < num.Length; k++) {

			if(k < num.Length-PassLong+HideLong)

				num[k].gameObject.SetActive(false);

			else{

				num[k].gameObject.SetActive(true);

				num[k].texture = Resources.Load("Pic/Common/e_num__"+InputAns[order]) as Texture;

				order++;

			}

		}

	}

	

	public void Input(string input){

		// Input past PassLong characters is dropped, but the board is still redrawn.
		if (InputAns.Length < PassLong)

			InputAns += input;

		ResetBoard ();

		

	}

	

	public void Clear(){

		InputAns = string.Empty;

		ResetBoard ();

		

	}

	

	public void Check(){

		GlobalSetting.core.aAudio.PlaySE("1",1);

		if (InputAns == Ans)	GT.SendMSG2Ctrl("Game_OK");

		else GT.SimpleMSG(GT.GetText("TextFile/Text/Common","SYS0000"),0,0,transform);

	}

}
