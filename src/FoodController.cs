/*
 * Moves a plate of coated food along the waypoints of this object's DOTweenPath, lets the player
 * drag it to a drop point, then tilts it and tweens each food piece into the slots of a frying
 * prefab. MovePlateWithFoodIn starts the chain: CreateFryFoodInPlate, FoodPlateMoveInDone,
 * FoodArriveAtRotatePoint, FoodInToOil, then FoodPutInToOilDone, which raises
 * eventFoodIntoOilDone. foodBeforeFryPlate holds the plate between these steps. Start must have
 * run first, because it caches the path and the resting position.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;


public class FoodController :MonoBehaviour{

	public Transform foodFryingContainer;
	public UnityEvent eventFoodIntoOilDone = new UnityEvent();

	private DOTweenPath path;
	/// <summary>
	/// Captured once in Start, so each round's path tween begins from the same spot.
	/// </summary>
	private Vector3 plateOriginPosition;
	private Transform foodBeforeFryPlate;

	private void Start(){
		path = GetComponent<DOTweenPath> ();
	
		plateOriginPosition = transform.position;
	}

	private void Reset(){
		// Undoes the -45 degree tilt from FoodArriveAtRotatePoint, ready for the next round.
		transform.DORotate (new Vector3 (0f, 0f, 0f), 0.01f);
	}

	private void CreateFryFoodInPlate(){
		// 判断选择了哪种食物，生成食物
		var plateGo = Instantiate(Resources.Load("Prefabs/FoodAfterDip/" + GlobalDataManager.getFoodName() + "AfterDip")) as GameObject;
		if (plateGo) {
			// Every child gets the same sprite, the food name plus "0".
			foreach (Transform food in plateGo.transform) {
				SpriteRenderer renderer = food.GetComponent<SpriteRenderer>();
				renderer.sprite = Resources.Load<Sprite>("CoatePowder/food/" + GlobalDataManager.getFoodName() + "0");
			}
			CommonFunction.ChangeSpriteRenderSortName (plateGo.transform, "UI");
		}
		foodBeforeFryPlate = plateGo.transform;
		foodBeforeFryPlate.parent = transform;
		foodBeforeFryPlate.localPosition = new Vector3 (0f,0f,0f);
		transform.DOPath (path.wps.ToArray (), 1f, PathType.CatmullRom, PathMode.Ignore, 10, Color.white).OnComplete(FoodPlateMoveInDone);
	}


	public void FoodPlateMoveInDone(){
		//开始可拖动动画
		var script = gameObject.GetComponent<TouchMoveEvent>();
		if (script != null) {
			Destroy (script);
		}
		script = gameObject.AddComponent<TouchMoveEvent> ();
		script.targetPosition = new Vector2 (-1.5f, 1f);
		script.targetDistanceTolerance = 3.5f;
		script.onArriveTarget.AddListener (FoodArriveAtRotatePoint);
		script.TouchEnabled = true;
		Vector3 target = gameObject.transform.position;
		target.z = -1f;
		FingerController.ShowFingerCurve (transform, target, new Vector3(0,0,-1f), 1.3f, 10000, 2f);
	}

	private void FoodArriveAtRotatePoint(Transform tr){
		FingerController.Stop ();
		transform.DORotate (new Vector3 (0f, 0f, -45f), 0.5f).OnComplete (
			FoodInToOil);
		
	}

	private void FoodInToOil(){
		//往油锅里面放置食物，开始动画 
		var go = Instantiate (Resources.Load ("Prefabs/FoodFrying/" + GlobalDataManager.getFoodName () + "Frying")) as GameObject;
		if (go) {
			
			int index = 0;    
			// Pieces are matched to frying slots by child name "0", "1", and so on. The loop stops
			// at the first missing index, so the numbering must have no gaps. A piece with no
			// matching slot stays on the plate and is destroyed with it.
			Transform foodAfterFry = foodBeforeFryPlate.Find (string.Empty + index);
			while (foodAfterFry != null) {
				Transform input = go.transform.Find (string.Empty + index);
				if (input != null) {
					foodAfterFry.SetParent (foodFryingContainer);

					var seq = DOTween.Sequence();
					seq.Append (foodAfterFry.DOMove(new Vector3(input.position.x, input.position.y, foodAfterFry.position.z), 0.5f))
						.Join(foodAfterFry.DORotate(input.rotation.eulerAngles, 0.5f));
				}
				index++;
				foodAfterFry = foodBeforeFryPlate.Find (string.Empty + index);
			} 
			// The frying prefab only supplies slot positions and rotations, so it is hidden once
			// they have been read.
			go.SetActive (false);	

			// 0.51 seconds is just past the 0.5 second move and rotate tweens, so every piece has
			// landed first.
			Invoke ("FoodPutInToOilDone", 0.51f);
		}
	}



	private void FoodPutInToOilDone(){
		foodBeforeFryPlate.DOMoveX (-8.5f, 0.5f).OnComplete (delegate() {
			Destroy (foodBeforeFryPlate.gameObject);
			Reset ();
		});
		//通知game 油炸开始
		eventFoodIntoOilDone.Invoke ();
	}

	public void MovePlateWithFoodIn(){
		transform.position = plateOriginPosition;
		CreateFryFoodInPlate ();
	}
}
