/*
 * Runs the food choice scene and reacts to messages sent up from the book. BookAnimationDone swaps
 * the small book for the full book after 0.7 s. BookAutoPageDone slides the title in and shows the
 * finger hint. BookDidDraged removes the hint and stops the title shake. Food lock icons are
 * hidden according to an in-app purchase or to reward unlocks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChooseSceneController : MonoBehaviour {

	public Transform smallBook;
	public RectTransform title;
	public Transform bookRoot;
	public Transform finger;
	


	public GameObject[] foodsLock;

	private bool _titleShakeStopped;
	
	// Use this for initialization
	void Start () {
		AudioManager.Instance.PlaySoundEffect ("Sound/menu_magnify");
		
		ModuleManager.Instance.EnterModule("test0.0_menu",true);

		//注册奖励
		RewardAdManager.Instance.ResisterRewardItems("foods",6,10);
	}
	
	public void BookAnimationDone()
	{
		Invoke ("ActiveCanvas", 0.7f);
	}
	
	public void ActiveCanvas()
	{
		if (smallBook) {	
			Destroy(smallBook.gameObject);
		}
		
		if (bookRoot) {
			bookRoot.gameObject.SetActive(true);
			UpdateRewardLockStatus();
		}

	}

	public void BookDidDraged ()
	{
		if (finger) {
			Destroy (finger.gameObject);
			// Clearing the reference makes only the first drag remove the hint and stop the shake.
			finger = null;
			//title shakeing stop
			TitleShakeStop();
		}
	}

	public void BookAutoPageDone()
	{
		TitleAction();
		if (finger) {
			finger.gameObject.SetActive (true);
		}
	}
	
	public void TitleAction()
	{
		if (title == null) {
			return;
		}
		AudioManager.Instance.PlaySoundEffect ("Sound/ingredients_fly_in");
		title.DOAnchorPosX (0f, 0.5f).SetEase (Ease.OutBack).OnComplete(()=>{
			Invoke("TitleShake",1f);
		});
	}

	public void TitleShake()
	{
		if (_titleShakeStopped) {
			return;
		}
		Sequence sq = DOTween.Sequence ();
		// Each round moves -5,-5 and then +5,+5 relative over 0.15 s each and runs twice (0.6 s);
		// it repeats 2 s later until stopped.
		sq.Append (title.DOAnchorPos (new Vector2 (-5, -5), 0.15f).SetRelative())
			.Append (title.DOAnchorPos (new Vector2 (5, 5), 0.15f).SetRelative())
				.SetLoops (2)
				.OnComplete (()=>{
					Invoke("TitleShake",2f);
				});
	}

	public void TitleShakeStop(){
		// A shake already running still completes, but it and the slide-in schedule no more.
		_titleShakeStopped = true;
		CancelInvoke("TitleShake");
	}


	public void ShowOrHiddeLockAccordingIAPStatus()
	{
		// While the foods are still purchase-locked, every lock icon stays as it is.
		if (IAPManager.instance.isLocked("foods")) {
			return;
		}
		
		// hidde lock
		foreach (GameObject l in foodsLock) {
			l.SetActive(false);
		}
	}


	/**
	 * 更新奖励解锁情况
	 * {
	 * 	如果ios:
	 * 		如果已经购买内购解锁全部:
	 * 			updateStatus;
	 * 		否则:
	 * 			去判断云端数据;
	 * 
	 * 	如果android:
	 * 		去判断云端数据;
	 * }
	 */
	public void UpdateRewardLockStatus(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {

			if (IAPManager.instance.isIAPUnlock(IAPManager.iapIDUnlockFoods)) {
				Debug.Log("UpdateRewardLockStatus iapIDUnlockFoods");
				//已经购买内购
				ShowOrHiddeLockAccordingIAPStatus();
				return ;
			}
		}
		//向奖励管理器获取当前的奖励解锁情况-----云端
		//当前的奖励解锁情况
		for (int id=0; id<5; id++) {//map : rewardID --> index
			// Item ids are the food index plus one, as in BookTurnManager.SelectFood, so
			// foodsLock[0] covers food index 5 (id 6) and foodsLock[4] covers index 9 (id 10).
			bool isRewardItemUnLocked = RewardAdManager.Instance.IsItemUnLocked("foods", id+5+1);
			Debug.Log("UpdateRewardLockStatus:"+(id+5+1));
			if(isRewardItemUnLocked){
				foodsLock[id].SetActive(false);
			}
			
		}

	}
}
