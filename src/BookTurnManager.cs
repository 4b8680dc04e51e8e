/*
 * Coordinates the sheets of a menu book: it tracks the sheet being turned, keeps the sibling order
 * so that sheet draws above the others, and drives turns through each sheet's PageControl. On
 * Start it turns every sheet to the end, one at a time from the last, and then sends
 * BookAutoPageDone upward. The sign of a sheet's localScale.x tells which side it lies on. Clicks
 * map to a food index; on iPhone or Android a reward ad may be required first. Otherwise the index
 * goes to GlobalDataManager, the book's parent zooms, and the FoodMix scene loads.
 */
using UnityEngine;
using DG.Tweening;

public class BookTurnManager : MonoBehaviour {
	public Material skewMaterial;
	public Transform[] papers;
	public int currentPaperIndex;
	public Transform currentPaper;
	/// <summary>
	/// While this is true, SelectTopLeft and SelectTopRight clear currentPaper, so drags and clicks
	/// during an automatic turn act on nothing.
	/// </summary>
	private bool _autoTurning;

	//是否已经选择当前食物
	private bool _foodSelected;
	private int _foodSelectIndex;

	/// <summary>
	/// Unlike writing the field directly, this setter re-sorts the sibling order whenever the sheet
	/// changes.
	/// </summary>
	public Transform CurrentPaper {
		set {
			if(currentPaper!=value){
				currentPaper = value;
				SortPapers();
			}
		}
		get {
			return currentPaper;
		}
	}


	// Use this for initialization
	void Start () {
		// Automatic turning walks from the last index down to 0, so it starts at the end of the
		// array.
		currentPaperIndex = papers.Length - 1;
		currentPaper = papers [currentPaperIndex];

		Invoke ("TurnFromEndToStart", 0.5f);
	}
	/// <summary>
	/// Sheets before the current one get sibling index i+1 in array order. The current sheet and
	/// every later sheet then get descending indices starting from papers.Length - 1. If the
	/// current sheet is not in papers, the second loop does nothing.
	/// </summary>
	private void SortPapers()
	{
		int i = 0;

		for (i=0; i<papers.Length; i++) {
			if (currentPaper==papers[i]) {
				break ;
			}
			papers[i].SetSiblingIndex(i+1);
		}
		int b = papers.Length;
		currentPaper.SetSiblingIndex(b);

		for (int j = i; j<papers.Length;j++) {
			b--;
			papers[j].SetSiblingIndex(b);
		}
	}

	public void TurnFromEndToStart()
	{
		if (currentPaper == null) {
			return ;
		}
		_autoTurning = true;
		PageControl pc = currentPaper.GetComponent<PageControl>();
		// The callback chains the next turn, so sheets turn one after another, each in at most 0.3
		// s, until the index falls to -1.
		pc.TurnToEnd(new PageControl.TurnCallback(()=>{
			_autoTurning = false;

			MarkToPreviousPaper();
			if (currentPaperIndex>=0) {
				TurnFromEndToStart();
			}else{
				SendMessageUpwards("BookAutoPageDone");
			}
		}),0.3f);
	}



	public void DragDone()
	{
		if (currentPaper == null) {
			return ;
		}
		PageControl pc = currentPaper.GetComponent<PageControl>();
		_autoTurning = true;
		// A sheet with positive scale finishes at 1, otherwise at -1; after the tween a new
		// current sheet is picked by scale sign.
		if (currentPaper.localScale.x>0) {
			pc.TurnToFront(new PageControl.TurnCallback(()=>{
				_autoTurning = false;
				SelectTopRight();
			}),0.5f);
		}else{
			pc.TurnToEnd(new PageControl.TurnCallback(()=>{
				_autoTurning = false;
				SelectTopLeft();
			}),0.5f);	
		}
	}

	public void SelectTopLeft()
	{
		if (_autoTurning) {
			currentPaper = null;
			return ;
		}
		// Scans from the highest index for the first sheet with positive scale; if there is none,
		// currentPaper becomes null.
		for (int i=papers.Length-1; i>=0; i--) {
			if(papers[i].localScale.x>0){
				currentPaperIndex = i;
				currentPaper = papers[i];
				SortPapers();
				return;
			}
		}
		currentPaper = null;
	}

	
	public void SelectTopRight()
	{
		if (_autoTurning) {
			currentPaper = null;
			return ;
		}
		// Scans from index 0 upward for the first sheet with negative scale.
		for (int i=0; i<papers.Length; i++) {
			if(papers[i].localScale.x<0){
				currentPaperIndex = i;
				currentPaper = papers[i];
				SortPapers();
				return;
			}
		}
		currentPaper = null;
	}


	public void ClickOnLeft()
	{
		if (currentPaper) {

			Debug.Log("paper:"+currentPaper.name+".back clicked");
			// The last character of the sheet name is read as its number n, and the back gives
			// food index 2n-1; a name ending in 3 gives 5.
			string sIndex	=	currentPaper.name.Substring(currentPaper.name.Length-1,1);
			SelectFood(int.Parse(sIndex)*2 - 1);
		}
	}
	
	public void ClickOnRight()
	{
		if (currentPaper) {
			Debug.Log("paper:"+currentPaper.name+".front clicked");
			string sIndex	=	currentPaper.name.Substring(currentPaper.name.Length-1,1);
			// The front gives 2n-2, so that same sheet gives 4.
			SelectFood(int.Parse(sIndex)*2- 2);
		}
	}

	private void SelectFood(int index){

		// Purchase and reward item ids are the food index plus one. On iPhone the reward check
		// applies only while the food is still purchase-locked; on Android it always applies.
		Debug.Log("foods index:"+(index+1)+", "+IAPManager.instance.isLocked("foods",index+1));
		if (Application.platform == RuntimePlatform.IPhonePlayer && IAPManager.instance.isLocked("foods",index+1)) {//解锁foods,这时候会显示所有的foods

			// 云端的奖励解锁状态
			bool isRewardItemUnLocked = RewardAdManager.Instance.IsItemUnLocked("foods",index+1);

			if (!isRewardItemUnLocked) {
				_foodSelectIndex = index;

				// 3 显示选择试玩广告
				PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady();
				// The handler is added after showing the ad and removed in RewardCallBack or
				// OnDestroy; a locked pick that returns no reward leaves the one subscription.
				PluginManager.Instance.OnAdsRewardHandler -= RewardCallBack;
				PluginManager.Instance.OnAdsRewardHandler += RewardCallBack;		

				return ;
				
			}			
		}
		
		if (Application.platform == RuntimePlatform.Android) {//解锁foods,这时候会显示所有的foods
			
			// 云端的奖励解锁状态
			bool isRewardItemUnLocked = RewardAdManager.Instance.IsItemUnLocked("foods",index+1);
			
			if (!isRewardItemUnLocked) {
				_foodSelectIndex = index;
				
				// 3 显示选择试玩广告
				PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady();
				PluginManager.Instance.OnAdsRewardHandler -= RewardCallBack;
				PluginManager.Instance.OnAdsRewardHandler += RewardCallBack;		
				
				return ;
				
			}			
		}
		
		

		// Blocks a second selection while the zoom and the scene change are pending.
		if (_foodSelected) {
			return ;
		}
		_foodSelected = true;
		AudioManager.Instance.PlaySoundEffect ("Sound/draw_success");
		GlobalDataManager.foodIndex = index;

		Sequence sq = DOTween.Sequence ();
		// Scales the book's parent to 1.1 and moves it 30 units down over 0.5 s, then changes
		// scene 0.6 s after that.
		sq.Append (transform.parent.DOScale (new Vector3 (1.1f, 1.1f, 1f), 0.5f)).Join (transform.parent.DOLocalMoveY (-30, 0.5f).SetRelative ()).OnComplete (() => {
			Invoke("ChangeToFoodMix",0.6f);
		});
	}

	/// <summary>
	/// Unlocks the remembered food locally and refreshes the lock icons through the parent scene
	/// controller, but does not select the food itself.
	/// </summary>
	private void RewardCallBack(string name,int count ,bool skip){
		Debug.Log("RewardCallBack");
		
		//本地暂时的奖励解锁情况		
		RewardAdManager.Instance.UnLockItem("foods",_foodSelectIndex+1);
		
		ChooseSceneController scsController = GetComponentInParent<ChooseSceneController>();
		if (scsController) {
			scsController.UpdateRewardLockStatus();
		}
		
		
		PluginManager.Instance.OnAdsRewardHandler -= RewardCallBack;						
	}

	void OnDestroy()
	{
		// Removes any remaining subscription so the ad event no longer points at this destroyed
		// component.
		PluginManager.Instance.OnAdsRewardHandler -= RewardCallBack;
	}

	//切到下一个场景
	private void ChangeToFoodMix()
	{		
		SceneController.ChangeToSceneWithFade ("FoodMix", Color.white);
	}

	public void MarkToNextPaper()
	{	
		if (currentPaperIndex < papers.Length-1) {
			currentPaperIndex++;
			currentPaper = papers [currentPaperIndex];
			SortPapers ();
		} else {
			// Past the last sheet the index becomes papers.Length while currentPaper keeps its
			// value.
			currentPaperIndex = papers.Length;
		} 
	}

	public void MarkToPreviousPaper()
	{
		if (currentPaperIndex > 0) {
			currentPaperIndex--;
			currentPaper = papers [currentPaperIndex];
			SortPapers ();			
		} else {	
			// An index of -1 stops the chain in TurnFromEndToStart.
			currentPaperIndex = -1;
		}
	}
}
