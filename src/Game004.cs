/*
 * Runs a 24-tile swap puzzle. Start finds the selection marker and the tile images. InitGame then
 * sets the layout from the solved flag, a saved layout or a fresh shuffle, and draws every tile.
 * Click swaps two tiles picked one after the other and runs CheckAns after each click.
 * SaveGameData copies the layout into the shared save data so that a later InitGame can restore
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game004 : Game_Base
{

	public GameObject gMark;
	
	//分割過後的儲存圖片
	public Image[] iPic = new Image[24];
	
	bool bRotate = false;
	//拼圖方塊結構
	public class Nod
	{
		/// <summary>
		/// Num is the piece shown in this slot; the puzzle counts as solved only when slot i holds
		/// piece i and Dir is 0.
		/// </summary>
		public int	Num;
		public int	Dir;
	}
	
	//拼圖現在的狀態
	Nod[] iNum = new Nod[24];
	
	/// <summary>
	/// Index of the first picked tile, kept as text; empty means no tile is waiting for a partner.
	/// </summary>
	string sSave = string.Empty;

	// Use this for initialization
	void Start () {
		gMark = transform.Find("Mark").gameObject; 

		Debug.Log("gMark : "+gMark);
		for(int i=1;i<=24;i++) {
			Transform tmpT = transform.Find("Image_"+i);
			Debug.Log("findobj(" + i + ") : " + tmpT);
			Image tImg;
			if(tmpT) tImg = tmpT.GetComponent<Image>();
			else tImg = null;
			Debug.Log("findImg(" + i + ") : " + tmpT);
			// Child names start at 1 and the array starts at 0, hence i-1.
			iPic[i-1] = tImg;
		}

		
		for ( int i = 0 ; i < 24 ; i ++ ){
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

		if(GlobalSetting.core) {
			//如果已經拼過了
			if(GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game004")].ST==1) {
				// A solved puzzle is shown in order instead of being restored from save data.
				for ( int i = 0 ; i < 24 ; i ++ ){
					iNum[i].Num = i;
					iNum[i].Dir = 0;
				}
				
				
			//看有沒存有拼圖資料
			} else if(GlobalSetting.core.CD.cG004!=null) {
				for ( int i = 0 ; i < 24 ; i ++ ){
					// The saved array must hold at least 24 entries.
					iNum[i].Num = GlobalSetting.core.CD.cG004[i].Num;
					iNum[i].Dir = GlobalSetting.core.CD.cG004[i].Dir;
				}
			} else {
				for ( int i = 0 ; i < 24 ; i ++ ){
					iNum[i].Num = i;
					iNum[i].Dir = 0;
				}
				//將拼圖打亂
								
				for ( int i = 0 ; i < 24 ; i ++ ){
					// Each slot swaps with a random slot, possibly itself; the int form of
					// Random.Range excludes 24, so H stays within 0..23.
					int H = Random.Range(0, 24);
					Nod Tmp = iNum[i];
					iNum[i] = iNum[H];
					iNum[H] = Tmp;
				}
			}
		} else {
			for ( int i = 0 ; i < 24 ; i ++ ){
				iNum[i].Num = i;
				iNum[i].Dir = 0;
			}
			//將拼圖打亂
							
			for ( int i = 0 ; i < 24 ; i ++ ){
				int H = Random.Range(0, 24);
				Nod Tmp = iNum[i];
				iNum[i] = iNum[H];
				iNum[H] = Tmp;
			}
			
		}

		//重繪
		for ( int i = 0 ; i < 24 ; i ++ ){
			// The piece number is padded to two digits, so Num 7 loads Game/004/Puzzle_a07.
			iPic[i].overrideSprite = ResourceTool . ImgPrefab.loadSprite("Game/004/Puzzle_a" + iNum [i].Num.ToString("00"));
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
		if(GlobalSetting.core && GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game004")].ST==1) {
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
			iPic[iH].overrideSprite = ResourceTool.ImgPrefab.loadSprite("Game/004/Puzzle_a" + iNum[iH].Num.ToString("00"));
			iPic[iS].overrideSprite = ResourceTool.ImgPrefab.loadSprite("Game/004/Puzzle_a" + iNum[iS].Num.ToString("00"));
			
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
				GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game004")].ST = 1;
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
		// Stops at the first mismatch and returns -1; it returns 1 only when all 24 slots pass.
		for ( int i = 0 ; i < 24 ; i ++ ){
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

		// Expects GlobalSetting.core to be set; the values are copied into new Nod objects, so the
		// save shares no objects with iNum.
		GlobalSetting.core.CD.cG004 = new Nod[24] ;
		for ( int i = 0 ; i < 24 ; i ++ ){
			GlobalSetting.core.CD.cG004[i] = new Nod() ;
			GlobalSetting.core.CD.cG004[i].Num = iNum[i].Num ;
			GlobalSetting.core.CD.cG004[i].Dir = iNum[i].Dir ;
		}
		
	}
}
