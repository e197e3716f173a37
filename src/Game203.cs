using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a 15-tile swap puzzle. InitGame sets the layout from the Game203 flag, a saved layout or a
/// fresh shuffle, and loads each tile's texture. Click swaps two tiles picked one after the other
/// and runs CheckAns after each click; solving sets the flag and shows a message. SaveGameData
/// copies the layout into the shared save data for InitGame to restore.
/// </summary>
public class Game203 : Game_Base
{
	const int GamePicsNumber = 15;
	bool 			bRotate = false;
	public GameObject gMark;
	
	//分割過後的儲存圖片
	public RawImage[] iPic = new RawImage[GamePicsNumber];

	//拼圖方塊結構
	public class Nod
	{
		/// <summary>
		/// Num is the piece shown in this slot; solved means slot i holds piece i and Dir is 0.
		/// </summary>
		public int	Num;
		public int	Dir;
	}
	
	//拼圖現在的狀態
	Nod[] iNum = new Nod[GamePicsNumber];
	
	/// <summary>
	/// Index of the first picked tile, kept as text; empty means no tile is waiting for a partner.
	/// </summary>
	string sSave = string.Empty;
	private string GamePicAt = "Game/203/";
	// Use this for initialization
	void Start () {
		

		
		for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
			// Nod objects are created only here, and InitGame only fills their fields and reorders
			// the references, so this loop must run before InitGame.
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

		// Without a core object there is no flag or save to read, so the else branch always
		// shuffles.
		if(GlobalSetting.core) {
			//如果已經拼過了
			if(GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game203")].ST==1) {
				// A solved puzzle is shown in order instead of being restored from save data.
				for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
					iNum[i].Num = i;
					iNum[i].Dir = 0;
				}
				
				
			//看有沒存有拼圖資料
			} else if(GlobalSetting.core.CD.cG203!=null) {
				for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
					// The saved array must hold at least GamePicsNumber entries.
					iNum[i].Num = GlobalSetting.core.CD.cG203[i].Num;
					iNum[i].Dir = GlobalSetting.core.CD.cG203[i].Dir;
				}
			} else {
				for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
					iNum[i].Num = i;
					iNum[i].Dir = 0;
				}
				//將拼圖打亂
								
				for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
					// Each slot swaps with a random slot, possibly itself; the int form of
					// Random.Range excludes 15, so H stays within 0..14.
					int H = Random.Range(0, GamePicsNumber);
					Nod Tmp = iNum[i];
					iNum[i] = iNum[H];
					iNum[H] = Tmp;
				}
			}
		} else {
			for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
				iNum[i].Num = i;
				iNum[i].Dir = 0;
			}
			//將拼圖打亂
							
			for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
				int H = Random.Range(0, GamePicsNumber);
				Nod Tmp = iNum[i];
				iNum[i] = iNum[H];
				iNum[H] = Tmp;
			}
			
		}
		
		//重繪
		for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
            // Texture numbers count from 1: Num 0 loads Game/203/game203_01 and Num 14 loads
            // Game/203/game203_15.
            iPic[i].texture = ResourceTool . ImgPrefab.loadTexture2(GamePicAt +"game203_" + (iNum [i].Num+1).ToString("00"));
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
		if(GlobalSetting.core && GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game203")].ST==1) {
			// Once solved, clicks only show a message and the layout can't change.
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0002"),0,0,transform) ;
			return;
		}
		
		//沒有選到圖塊
		if(sSave==string.Empty) {
			sSave = id;
			// The first pick must be a 0-based tile index string, and the marker moves onto that
			// tile.
			gMark.transform.localPosition = iPic[int.Parse(sSave)].gameObject.transform.localPosition ;
			
		} else {
			int iH = int.Parse(sSave);
			int iS = int.Parse(id);
			Nod	Tmp = iNum[iH];
			// The second pick swaps the two slots; picking the same tile twice swaps it with
			// itself and only clears the selection.
			iNum[iH] = iNum[iS];
			iNum[iS] = Tmp;
			
			//重繪
            iPic[iH].texture = ResourceTool.ImgPrefab.loadTexture2(GamePicAt + "game203_" + (iNum[iH].Num + 1).ToString("00"));
            iPic[iS].texture = ResourceTool.ImgPrefab.loadTexture2(GamePicAt + "game203_" + (iNum[iS].Num + 1).ToString("00"));
            //清除選擇的圖塊
			gMark.transform.localPosition = new Vector3(0,1000,0) ;
			sSave = string.Empty;
			
		}
		
		//	檢查遊戲是否已結束
		if(CheckAns()==1) {
			// This runs after every click, even a first pick, so a layout already in order
			// completes on the next click.
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0001"),0,0,transform) ;
			if(GlobalSetting.core) {
				// Setting the flag makes later InitGame calls show the solved layout and blocks
				// further swaps.
				GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game203")].ST = 1;
				GlobalSetting.core.aAudio.PlaySE("14",4) ;
			}
			// Moving the marker to y 1000 takes it off the board, and clearing sSave drops any
			// half-made pick.
			gMark.transform.localPosition = new Vector3(0,1000,0) ;
			sSave = string.Empty;
		}
	}
	
	//檢查正解
	public int CheckAns() {
		// Stops at the first mismatch and returns -1; it returns 1 only when all 15 slots pass.
		for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
			if( iNum[i].Num!=i) {
				return -1;
			}
			if( iNum[i].Dir!=0) {
				return -1;
			}
		}
		return 1;
	}

	//存檔機制 
	public override void SaveGameData()
	{

		// Expects GlobalSetting.core to be set; values are copied into new Nod objects, so the
		// save shares no objects with iNum.
		GlobalSetting.core.CD.cG203 = new Nod[GamePicsNumber] ;
		for ( int i = 0 ; i < GamePicsNumber ; i ++ ){
			GlobalSetting.core.CD.cG203[i] = new Nod() ;
			GlobalSetting.core.CD.cG203[i].Num = iNum[i].Num ;
			GlobalSetting.core.CD.cG203[i].Dir = iNum[i].Dir ;
		}
		
	}
}
