using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keypad lock. Input appends pressed characters up to PassLong and Clear empties them. ResetBoard
/// shows the typed characters right-aligned in the last PassLong images. Check compares the typed
/// text with Ans.
/// </summary>
public class Game017 : Game_Base
{
		
	public UnityEngine.UI.Image[] num = new UnityEngine.UI.Image[8];
	public int PassLong = 4;
	public string	Ans = "9427";
	string InputAns = string.Empty;


	void Start() {
		FadeIn();
		// Capped at 8, the size of num.
		if (PassLong > 8)
			PassLong = 8;
		ResetBoard ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void ResetBoard() {
		// Digits are drawn from the right: with PassLong 4, eight images and input 94, CutNum is
		// 2, so num[4] and num[5] are hidden and num[6] and num[7] show 9 and 4.
		int CutNum = PassLong - InputAns.Length;
		int i = 0;
		
		for (int j = num.Length-PassLong; j < num.Length; j++)
		{
			if(j<num.Length-PassLong+CutNum) {
				num[j].gameObject.SetActive(false);
			} else {
				num[j].gameObject.SetActive(true);
				// Loads one sprite per typed character, e.g. e_num__9.
				num[j].overrideSprite = ResourceTool.ImgPrefab.loadSprite("Pic/Common/e_num__"+InputAns[i]);
				i++;
			}
		}
	}
	
	public void Input(string input) {
		// Presses beyond PassLong are dropped, but the board is still redrawn.
		if ( InputAns.Length < PassLong )
			InputAns += input;
		ResetBoard();
	}
	
	public void Clear()
	{
		InputAns = string.Empty;
		ResetBoard();
	}
	//檢查密碼是否正確
	public void Check() {
		if ( GlobalSetting.core ){
			GlobalSetting.core.aAudio.PlaySE("1",1) ;
		}
		
		if(InputAns == Ans) {
            GT.SendMSG2Ctrl("Game_OK");
		} else {
			
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
			
		}
	}
}
