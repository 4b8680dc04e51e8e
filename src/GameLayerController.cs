/*
 * Runs the egg-mixing and dipping step. Two EggBrokenDone calls send the seasoning bowl out, bring
 * the spoon in and shift the big bowl left. The spoon's mix progress drives the eggMix frames.
 * When mixing is done, a particle plays, the undipped food plate appears and the bowl recenters.
 * Each dipped piece is sent to the next slot on the dipped plate. When every piece has arrived,
 * the plates leave, the step-done animation plays and the MakePowder scene loads. The counters,
 * _foods and the slot list are shared across these callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class GameLayerController : MonoBehaviour {
	const int eggNeeded = 2;
	public GameObject mixDoneParticle;
	public Transform bigBowl;
	public Transform spoon;
	public Transform eggMix;
	public Transform spoonMoveRectTransform;
	public Transform foodRectTranform;
	public Transform foodDippedPlate;
	private int eggBrokenCount = 0;
	private GameObject _foodBeforeDipPlate;
	private int _foodDipNeeded = 0;
	private int _foodDipped = 0;
	private int _foodInPlate;
	private ArrayList _foods = new ArrayList();
	private IList<Vector3> _foodsPositionLocal = new List<Vector3>();

	public void BowlIn(){
		AudioManager.Instance.PlaySoundEffect("Sound/ingredients_fly_in");
		ModuleManager.Instance.EnterModule("test0.0_core_" + GlobalDataManager.getFoodName());
	}
	public void BowlInDown(){
	}


	public void EggIn(){
		AudioManager.Instance.PlaySoundEffect("Sound/ingredients_fly_in");
	}
	public void EggInDown(){
		//开始给两个egg添加拖拽
		AddEggComponent();
	}

	private void AddEggComponent(){
		string[] names = new string[]{"seasoning-bowl_egg0","seasoning-bowl_egg1"};
		foreach(string name in names){
			Transform tr = this.transform.FindChild(name);
			if(tr){
				tr.GetComponent<Egg>().AddMoveComponent();
			}
		}
	}

	public void MoveSeasoningBowlOut(){
		Transform tr = transform.FindChild("seasoning-bowl");
		if (tr) {
			tr.DOMoveX (7.5f, 0.5f).SetEase (Ease.InCubic);
		}

		tr = transform.FindChild("seasoning-bowl_cover");
		if (tr) {
			tr.DOMoveX (7.5f, 0.5f).SetEase (Ease.InCubic);
		}
	}

	public void EggBrokenDone(){
		eggBrokenCount++;
		// Checked with equality, so the follow-up runs once, on exactly the second call.
		if (eggBrokenCount == eggNeeded) {
			MoveSeasoningBowlOut ();
			SpoonIn();
			BigBowlLeft();
		}
	}

	private void BigBowlLeft(){
		// A relative move; BigBowlBackCenter applies the opposite 0.6 to restore the position.
		bigBowl.DOMoveX (-0.6f, 0.5f).SetRelative (true);
	}

	private void BigBowlBackCenter(){
		bigBowl.DOMoveX (0.6f, 0.5f).SetRelative (true);
	}

	private void SpoonIn(){
		AudioManager.Instance.PlaySoundEffect("Sound/ingredients_fly_in");
		Spoon spoonScript = spoon.GetComponent<Spoon> ();
		spoonScript.MoveIn (3f);
		spoonScript.mixCall.AddListener (EggMixCallBack);
		spoonScript.mixDoneCall.AddListener (EggMixDone);
	}

	private void EggMixCallBack(float percent){
		eggMix.GetComponent<ChangeSpriteFrameByPercent> ().changePercent (percent);
	}

	private void EggMixDone(){
		ShowDoneParticle ();
		ShowFoodBeforeDip ();
		BigBowlBackCenter ();
		Spoon spoonScript = spoon.GetComponent<Spoon> ();
		spoonScript.SpoonOut ();
	}

	private void ShowDoneParticle(){
		GameObject go = Instantiate(Resources.Load("Prefabs/doneParticle")) as GameObject;
		if (go) {
			go.transform.SetParent (bigBowl);
			go.transform.localPosition = Vector3.zero;
			// The particle object is removed after startLifetime seconds.
			Destroy (go, go.GetComponent<ParticleSystem> ().startLifetime);
		}
	}

	private void ShowFoodBeforeDip(){
		_foodBeforeDipPlate = Instantiate(Resources.Load(GlobalDataManager.getFoodInPlatePrefabName())) as GameObject;
		if (_foodBeforeDipPlate) {
			
			_foodBeforeDipPlate.transform.DOLocalMoveX (-1.8f, 0.65f)
				.SetEase (Ease.OutBack).OnComplete(delegate(){
				// Food components are added only after the slide-in completes, so pieces can't be
				// dipped while the plate is moving.
				foreach(Transform food in _foodBeforeDipPlate.transform) {
					var script = food.gameObject.AddComponent<Food>();
					script.dipRect = GetRectFromTransformIncludeBoxCollider(foodRectTranform);
					script.dipDoneCall.AddListener(FoodDipDoneCall);
					script.arriveAtPlate.AddListener(FoodArriveAtDippedPlate);
					script.Init();
					_foods.Add(food);
				}
			});
			// Set right away from the child count, before the tween adds the Food scripts.
			_foodDipNeeded = _foodBeforeDipPlate.transform.childCount;
		}
			
		// 获得食物的坐标
		 
		GameObject goAfter = Instantiate(Resources.Load("Prefabs/FoodAfterDip/" + GlobalDataManager.getFoodName() + "AfterDip")) as GameObject;
		if (goAfter) {
			foreach (Transform food in goAfter.transform) {
				_foodsPositionLocal.Add(food.localPosition);
			}
		}
		Destroy(goAfter);
	}

	private void FoodDipDoneCall(Transform tr){
		// The first dip brings the dipped plate in, and its tween retargets once it arrives. Later
		// dips retarget right away.
		if (_foodDipped == 0) {
			ShowFoodAfterDipPlate ();
		} else {	
			UpdateFoodTarget ();
		}
		_foodDipped++;
	}

	private void FoodArriveAtDippedPlate(Transform tr){
		tr.SetParent (foodDippedPlate);
		// Removing the piece and advancing _foodInPlate before UpdateFoodTarget stops the arrived
		// piece from being retargeted and points the rest at the next slot.
		_foods.Remove(tr);
		_foodInPlate++;
		if (_foodInPlate >= _foodDipNeeded) {
			//动画退出屏幕
			// 左边动画
			bigBowl.DOMoveX(8.5f, 0.5f);
			_foodBeforeDipPlate.transform.DOMoveX(-7.5f, 0.5f);
			//中间的move到中间
			var seq = DOTween.Sequence();
			// The OnComplete is attached to the 0.5 second scale tween, so the step-done animation
			// starts while the 1 second move is still running.
			seq.Append(foodDippedPlate.DOMove(new Vector3(0, -1.26f, transform.position.z), 1)).Join(foodDippedPlate.DOScale(new Vector3(1.3f, 1.3f, 1), 0.5f)
				.OnComplete(delegate() {
					ShowStepDoneAnimation();
				}));

		}
		// After the last arrival _foods is empty, so no slot lookup runs with _foodInPlate past
		// the final index.
		UpdateFoodTarget();
	}

	private void ShowFoodAfterDipPlate(){
		if (foodDippedPlate) {
			foodDippedPlate.DOMoveX (1.8f, 0.65f).SetEase (Ease.OutBack)
				.OnComplete(delegate() {
					UpdateFoodTarget();
				});
		}
	}

	private void UpdateFoodTarget(){
		foreach (Transform food in _foods) {
			var script = food.GetComponent<Food> ();
			if (script.IsDipDone) {
				script.ChangeTargetPosition (GetCurrentPlatePosition ());
				script.SetMoveRectToScreenRect ();
			}
		}
	}

	private void ShowStepDoneAnimation(){
		AudioManager.Instance.PlaySoundEffect ("Sound/cheer_star");
		var animtion = Instantiate (Resources.Load ("Prefabs/StepDoneAnimation")) as GameObject;
		if (animtion) {
			animtion.GetComponent<FrameAnimation> ().Play ();
			animtion.GetComponent<FrameAnimation> ().animationDone.AddListener (delegate() {
				// Leaves a 1 second pause after the animation before the scene change.
				Invoke("GoToNext", 1f);
			});
		}
	}

	private void GoToNext(){
		SceneController.ChangeToSceneWithFade("MakePowder", Color.white);
	}

	public void GoToMenu(){
		SceneController.ChangeToSceneWithFade("ChooseScene", new Color(1f, 1f, 1f, 0.5f));
	}

	private Vector3 GetCurrentPlatePosition(){
		Debug.Log ("plate.pos:" + foodDippedPlate.position + " local:" + _foodsPositionLocal [_foodInPlate]);
		// Adds a local offset to the plate's world position. For example, a plate at (1.8, -2, 0)
		// and slot (-0.5, 0.3, 0) give (1.3, -1.7, 0).
		return foodDippedPlate.position + _foodsPositionLocal [_foodInPlate];
	}

	/// <summary>
	/// Size comes from the collider's own size, not multiplied by the transform's scale. The center
	/// is the world position plus the collider offset.
	/// </summary>
	private Rect GetRectFromTransformIncludeBoxCollider(Transform tranform){
		var collider = tranform.GetComponent<BoxCollider2D> ();
		return new Rect {
			size = collider.size,
			center = new Vector2(tranform.position.x, tranform.position.y) + collider.offset
		};
	}

}
