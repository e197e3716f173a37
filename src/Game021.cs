using UnityEngine;
using UnityEngine.UI;

using System.Collections;

/// <summary>
/// Note-sequence puzzle. Each button press plays a sound and appends its number to the on-screen
/// list. Check compares that list, with spaces removed, against sAns. A match replays the melody in
/// a coroutine before music resumes and Game_OK is sent. isReplaying blocks Clean, Check and Cancel
/// while the replay runs.
/// </summary>
public class Game021 : Game_Base
{

	public Text m_GameData;
 
	public string sAns="8,5,8,5,8,5,8,10,12,11,9,11,9,11,9,7,9,5";
	private bool isReplaying=false;

	void Start () 
	{
		FadeIn() ;
 		m_GameData.text = string.Empty;
		// Background music is stopped for the puzzle; Cancel and the success path restart it with
		// PlayMU.
		GlobalSetting.core.aAudio.StopMU();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	

	public void Btn_Clean()
	{
		if (isReplaying)
			return;
		m_GameData.text = string.Empty;
	}
	public void Btn_no_click(string sNo)
	{
		GlobalSetting.core.aAudio.PlaySE("game21/"+ sNo,1);
		// Entries are joined with space-comma-space, and Check strips the spaces, so 8 , 5 becomes
		// 8,5 as in sAns.
		if (m_GameData.text.Length>0)
		     m_GameData.text = m_GameData.text +" , "+  sNo;
		else
			m_GameData.text = sNo;
	}

	IEnumerator WaitPlay(string splayans)
	{
		char[] delimiterChars = { ',' };
		string[] words = splayans.Split(delimiterChars);
 		foreach (string s in words) 
		{
			GlobalSetting.core.aAudio.PlaySE("game21/"+s,1);
 			// Notes play 0.4 seconds apart.
 			yield return new WaitForSeconds(.4f);
 		}
		GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS9999"),0,0,transform) ;
		yield return new WaitForSeconds (2f);
		// Cleared only after the closing message and a two-second pause.
		isReplaying = false;

	}

	IEnumerator playThisMusicAndExitGame(string splayans)
	{
		isReplaying = true;
		// Yielding the inner coroutine waits for the whole replay before the music resumes and
		// Game_OK is sent.
		yield return WaitPlay (splayans);
 		GlobalSetting.core.aAudio.PlayMU();
		GT.SendMSG2Ctrl("Game_OK");
	}
	public void Check()
	{
		if (isReplaying)
			return;

		string sCheckAns = m_GameData.text.Replace(" ", string.Empty);
		GlobalSetting.core.aAudio.PlaySE("1",1);

		if(sCheckAns.CompareTo(sAns)==0)
		{
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS9998"),0,0,transform) ;
			StartCoroutine( playThisMusicAndExitGame (sCheckAns));
 		}
		else
		{
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"),0,0,transform) ;
		}

	}

	public override void  Cancel() 
	{
		// Ignored during the replay, leaving the music and the exit to the coroutine.
		if (isReplaying)
			return;

		isReplaying = false;
		GlobalSetting.core.aAudio.PlayMU();
		base.Cancel(); 

	}
}
