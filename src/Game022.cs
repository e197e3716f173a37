using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a 20-tile swap puzzle. InitGame sets the layout from the Room17Game flag, a saved layout or
/// a fresh shuffle, and loads each tile's texture. Click swaps two tiles picked one after the other
/// and then checks for a solution. Solving sets the flag and sends Game_OK. SaveGameData copies the
/// layout into the shared save data. Every method reads GlobalSetting.core without a null check.
/// </summary>
public class Game022 : Game_Base
{
	private const int iPicsCount = 4*5;
	bool 			bRotate = false;
	public GameObject gMark;
	
	//分割過後的儲存圖片
	public RawImage[] iPic = new RawImage[iPicsCount];

	//拼圖方塊結構
	public class Nod
	{
		/// <summary>
		/// Num is the piece shown in this slot, and CheckAns compares only Num.
		/// </summary>
		public int	Num;
		public int	Dir;
	}
	
	//拼圖現在的狀態
	Nod[] iNum = new Nod[iPicsCount];
	
	/// <summary>
	/// Index of the first picked tile, kept as text; empty means nothing is selected.
	/// </summary>
	string sSave = string.Empty;
	private const string sGameID = "022";
	private const string sGameFlag = "Room17Game";
	private const string sPicsPfrefix = "/Puzzle_0";
	// Use this for initialization
	void Start () {
		
		for ( int i = 0 ; i < iPicsCount; i ++ ){
			// Nod objects are created only here, so this must run before InitGame fills them.
			iNum[i] = new Nod();
		}
		
		InitGame();
		
		FadeIn() ;

	}
	
	// Update is called once per frame
	void Update () {

	}
	
	//重新設定遊戲
	public void	InitGame() {

			//如果已經拼過了
			if(GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag(sGameFlag)].ST==1) {
				// A solved puzzle is shown in order instead of being restored from save data.
				for ( int i = 0 ; i < iPicsCount ; i ++ ){
					iNum[i].Num = i;
					iNum[i].Dir = 0;
				}
				
				
				//看有沒存有拼圖資料
			} else if(GlobalSetting.core.CD.cG022!=null) {
				for ( int i = 0 ; i < iPicsCount ; i ++ ){
					// The saved array must hold at least iPicsCount entries.
					iNum[i].Num = GlobalSetting.core.CD.cG022[i].Num;
					iNum[i].Dir = GlobalSetting.core.CD.cG022[i].Dir;
				}
			} else {
				for ( int i = 0 ; i < iPicsCount ; i ++ ){
					iNum[i].Num = i;
					iNum[i].Dir = 0;
				}
				//將拼圖打亂
								
				for ( int i = 0 ; i < iPicsCount ; i ++ ){
					// The int form of Random.Range excludes iPicsCount, so H is always a valid
					// index.
					int H = Random.Range(0, iPicsCount);
					Nod Tmp = iNum[i];
					iNum[i] = iNum[H];
					iNum[H] = Tmp;
				}
			}

		
		
		//重繪
		for ( int i = 0 ; i < iPicsCount ; i ++ ){
			// Texture numbers count from 1: Num 0 loads Game/022/Puzzle_001 and Num 19 loads
			// Game/022/Puzzle_020.
			iPic[i].texture = Resources.Load("Game/"+sGameID+sPicsPfrefix+(iNum[i].Num+1).ToString("00")) as Texture;
		}
		
	}
	
	//取得解答
	public Nod[] GetAns() {
		// Returns the live array, not a copy.
		return iNum;
	}
	
	//點擊動作
	public void Click(string id) {
		
		//如果已經拼過了
		if(GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag(sGameFlag)].ST==1) {
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0002"),0,0,transform) ;
			return;
		}
		
		//沒有選到圖塊
		if(sSave==string.Empty) {
			sSave = id;
			// id must be a 0-based tile index string.
			gMark.transform.localPosition = iPic[int.Parse(sSave)].gameObject.transform.localPosition ;
			
		} else {
			int iH = int.Parse(sSave);
			int iS = int.Parse(id);
			Nod	Tmp = iNum[iH];
			iNum[iH] = iNum[iS];
			// Picking the same tile twice swaps it with itself and only clears the selection.
			iNum[iS] = Tmp;
			
			//重繪
			iPic[iH].texture = Resources.Load("Game/"+sGameID+sPicsPfrefix+(iNum[iH].Num+1).ToString("00")) as Texture;
			iPic[iS].texture = Resources.Load("Game/"+sGameID+sPicsPfrefix+(iNum[iS].Num+1).ToString("00")) as Texture;
			
			//清除選擇的圖塊
			gMark.transform.localPosition = new Vector3(0,1000,0) ;
			sSave = string.Empty;
			
		}
		
		//	檢查遊戲是否已結束
		if(CheckAns()==1) {
			// This runs after every click, so a layout already in order completes on the next
			// click.
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0001"),0,0,transform) ;
			GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag(sGameFlag)].ST = 1;
			GlobalSetting.core.aAudio.PlaySE("14",4) ;
			gMark.transform.localPosition = new Vector3(0,1000,0) ;
			sSave = string.Empty;
			// Besides setting the flag, this sends Game_OK to end the game.
			GT.SendMSG2Ctrl("Game_OK");
		}
	}
	
	//檢查正解
	public int CheckAns() {
		for ( int i = 0 ; i < iPicsCount ; i ++ ){
			// Dir is not compared here; 1 means every slot i holds piece i.
			if( iNum[i].Num!=i) {
				return -1;
			}
		}
		return 1;
	}

	//存檔機制 
	public override void SaveGameData()
	{

		// Values are copied into new Nod objects, so the save shares no objects with iNum.
		GlobalSetting.core.CD.cG022 = new Nod[iPicsCount] ;
		for ( int i = 0 ; i < iPicsCount ; i ++ ){
			GlobalSetting.core.CD.cG022[i] = new Nod() ;
			GlobalSetting.core.CD.cG022[i].Num = iNum[i].Num ;
			GlobalSetting.core.CD.cG022[i].Dir = iNum[i].Dir ;
		}
		
	}
}
