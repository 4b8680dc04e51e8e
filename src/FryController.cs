/*
 * Runs the frying step as a chain of timed callbacks. Clicking the switcher starts the oil effects
 * and moves the food plate in, and the food fades from raw to fried over 5s. The player then has
 * 4s to lift the frame; otherwise the food turns to failed and a new batch comes in. While
 * isFirstFood is true, listeners are registered; on later batches they are not added again. A lift
 * in time cancels the failure timer and lowers the machine, and dragging the food onto the
 * fried-food plate leads to the step-done animation and the next scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class FryController : MonoBehaviour {



	public Transform lamp1;
	public Transform fingerSwitcher;
	public Transform switcher;
	public Transform beforeFryContainer;

	[SerializeField]
	[Tooltip("Frying")]
	private Transform foodFringContainer;
	private Transform foodBeforeFryPlate;
	[SerializeField]
	private Transform oilAniTranform;
	[SerializeField]
	private Transform machineRoot;
	[Tooltip("the plate for fryed food")]
	[SerializeField]
	private Transform fryedFoodPlate;

	[SerializeField]
	private ParticleSystem oilParticle;
	[SerializeField]
	private ParticleSystem smokeParticle;

	[Tooltip("fry ok后可以提起来的部位")]
	[SerializeField]
	private Transform moveFrameTransform;
	/// <summary>
	/// World position of the liftable frame, captured in Start and used to put the frame back after
	/// a failed batch.
	/// </summary>
	private Vector3 frameOriginPos;
	[SerializeField]
	private Transform frameTop;
	[SerializeField]
	private Transform failedSmoke;

	/// <summary>
	/// True until the first failed batch is removed; the plate, oil animation and frame mover
	/// listeners are added only while it is true.
	/// </summary>
	private bool isFirstFood = true;

	/// <summary>
	/// Stops the looping frying music from restarting on each new batch; cleared when the food is
	/// lifted.
	/// </summary>
	private bool isFryingSoundPlaying = false;

	private void Start(){

		var touch = switcher.GetComponent<TouchMoveEvent>();
		touch.onClicked.AddListener(SwitcherClicked);

		frameOriginPos = moveFrameTransform.position;

		isFirstFood = true;

	}

	private void SwitcherClicked(Transform tr){
		AudioManager.Instance.PlaySoundEffect (GlobalDataManager.generalButtonEffectPath);
		// Turns off further touches on the switcher, so the sequence starts only once.
		switcher.GetComponent<TouchMoveEvent> ().TouchEnabled = false;
		fingerSwitcher.gameObject.SetActive (false);
		lamp1.gameObject.SetActive (true);

		if (oilParticle) {
			oilParticle.Play ();
		}
		if (smokeParticle) {
			smokeParticle.Play ();
		}
		// The 2s delay lets the oil and smoke particles run before the food arrives.
		Invoke ("FoodMoveIn", 2f);
	}

	private void FoodMoveIn(){
		var plate = beforeFryContainer.GetComponent<FoodController> ();
		plate.MovePlateWithFoodIn();

		if (isFirstFood) {
			plate.eventFoodIntoOilDone.AddListener (FoodPutInToOilDoneCall);
		}
	}
	private void FoodPutInToOilDoneCall(){
		CommonFunction.ChangeSpriteRenderSortName (foodFringContainer, "EleMid");
		oilAniTranform.gameObject.SetActive (true);
		var frameController = oilAniTranform.GetComponent<FrameAnimation> ();
		frameController.Play ();

		if (isFirstFood) {
			frameController.animationDone.AddListener (() => { 
				oilAniTranform.gameObject.SetActive (false); 
			});
		}

		FoodFryingAnimation ();
	}

	private void FoodFryingAnimation(){
		if (!isFryingSoundPlaying) {
			AudioManager.Instance.PlayMusic ("Sound/fry donut");
			isFryingSoundPlaying = true;
		}

		int index = 0;

		// Each child fades its raw sprite to 0.3 over 5s and then hides it, while its fryok child
		// fades in over the same 5s. Only the first child's completion calls FoodFryOK, so it
		// fires once per batch; with no children, nothing moves on.
		foreach (Transform tr in foodFringContainer) {
			SpriteRenderer sr = tr.GetComponent<SpriteRenderer> ();
			var seq = DOTween.Sequence ();
			seq.Append (sr.DOFade (0.3f, 5f));
			if (index == 0) {
				seq.OnComplete (() => {
					sr.DOFade (0, 0);
					FoodFryOK ();
				});
			} else {
				seq.OnComplete (() => {
					sr.DOFade (0, 0);
				});
			}

			Transform trFryOk = tr.FindChild ("fryok");
			if (trFryOk) {
				SpriteRenderer srFryOk = trFryOk.GetComponent<SpriteRenderer> ();
				srFryOk.DOFade (1f, 5f);
			}

			index++;
		}
	}

	private void FoodFryOK(){
		AudioManager.Instance.PlaySoundEffect ("Sound/fry_ok");
		FingerController.ShowFingerLine(transform, new Vector3 (2.8f, -0.6f, -1f), new Vector3 (2.8f, 1f, -1f), 1.3f, 10000, 2);

		// Shakes without end until the frame starts moving or the batch fails, since both kill the
		// container's tweens.
		foodFringContainer.DOShakePosition (0.2f, new Vector3 (0.1f, -0.1f, 0), 0, 0, false).SetLoops (-1);

		var frameMove = moveFrameTransform.GetComponent<FrameMove> ();
		if (frameMove) {
			frameMove.Play ();
			if (isFirstFood) {
				frameMove.frameMoveBeginEvent.AddListener (() => { 
					foodFringContainer.DOKill (false);
				});
				frameMove.frameMoveDoneEvent.AddListener (FoodGetOk);
			}
		}

		// Lift window: unless FoodGetOk cancels this, the batch fails 4s after frying finishes.
		Invoke ("FoodFryFadeToFailed", 4f);
	}

	private void FoodFryFadeToFailed(){
		FingerController.Stop ();
		var frameMove = moveFrameTransform.GetComponent<FrameMove> ();
		if (frameMove) {
			frameMove.Stop ();
		}
		// Puts the frame, frame top and container back in their start positions for the next
		// batch; frameTop keeps its own z.
		moveFrameTransform.position = frameOriginPos;
		frameTop.position = new Vector3 (frameOriginPos.x, frameOriginPos.y, frameTop.position.z);
		foodFringContainer.position = Vector3.zero;

		int index = 0;
		foreach (Transform tr in foodFringContainer) {
			Transform trFryOk = tr.FindChild ("fryok");
			if (trFryOk) {
				SpriteRenderer srFryOk = trFryOk.GetComponent<SpriteRenderer> ();
				var seq = DOTween.Sequence ();
				seq.Append (srFryOk.DOFade (0.3f, 0.6f));
				seq.OnComplete (() => {
					srFryOk.DOFade (0, 0);
				});

			}
			Transform trFail = tr.FindChild ("failed");
			if (trFail) {
				SpriteRenderer srFail = trFail.GetComponent<SpriteRenderer> ();
				// As in frying, only the first child's fade drives what follows: the failure
				// sound, the end of the shake and the smoke. At 3s the burned food is removed,
				// which sets isFirstFood false, and at 3.5s a new plate moves in.
				if (index == 0) {
					srFail.DOFade (1f, 0.6f).OnComplete (() => {
						AudioManager.Instance.PlaySoundEffect ("Sound/fry failed");

						foodFringContainer.DOKill (false);
						ShowSmoke ();
						Invoke ("RemoveFailedFood", 3f);
						Invoke ("FoodMoveIn", 3.5f);
					});
				} else {
					srFail.DOFade (1f, 0.6f);
				}

			}

			index++;
		}

	}

	private void ShowSmoke(){
		GameObject objSmoke = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/fryFailedSmoke"));
	}

	private void RemoveFailedFood(){
		isFirstFood = false;
		foreach (Transform tr in foodFringContainer) {
			Destroy (tr.gameObject);
		}
	}

	private void FoodGetOk(){
		AudioManager.Instance.StopMusicByPath ("Sound/fry donut");
		isFryingSoundPlaying = false;
		FingerController.Stop ();
		// Cancels the pending failure and removes FrameMove, so the lifted frame can't be stopped
		// or reset anymore.
		CancelInvoke ("FoodFryFadeToFailed");
		Destroy (moveFrameTransform.GetComponent<FrameMove> ());

		oilParticle.Stop ();
		smokeParticle.Stop ();
		CommonFunction.ChangeSpriteRenderSortName (GameObject.Find ("oil").transform, "EleBottom", false);
		MovePlateForFryedFood ();

		// SetRelative makes this a 2 unit drop from the machine's current position; touch on the
		// food turns on only when the drop is done.
		machineRoot.DOLocalMoveY (-2f, 1f).SetRelative ().OnComplete(AddTouchToFryedFood);

	}

	private void MovePlateForFryedFood(){
		fryedFoodPlate.GetComponent<DOTweenAnimation> ().DOPlay ();
	}

	private void AddTouchToFryedFood(){
		FingerController.ShowFingerCurve (transform, new Vector3 (0f, -1f, -1f), new Vector3 (2.7f, 1.8f, -1f), 1.3f, 10000, 2);

		foodFringContainer.GetComponent<BoxCollider2D>().enabled = true;
		TouchMoveEvent touch = foodFringContainer.gameObject.AddComponent<TouchMoveEvent>();
		// Dropping the container within 2 units of the plate raises onWillMoveToTarget.
		touch.targetPosition = fryedFoodPlate.position;
		touch.targetDistanceTolerance = 2f;

		touch.onTouchBegin.AddListener((Transform tr) => {
			CommonFunction.ChangeSpriteRenderSortName(tr, "EleTop");
		});

		touch.onTouchEnd.AddListener((Transform tr) => {
			CommonFunction.ChangeSpriteRenderSortName(tr, "EleMid");
		});

		touch.onWillMoveToTarget.AddListener((Transform tr) => {
			// Destroys the drag component first so this handler can't run again, then swaps the
			// dragged pieces for the plated prefab.
			Destroy (touch);
			foreach(Transform tr1 in foodFringContainer.transform)
			{
				Destroy(tr1.gameObject);
			}
			FingerController.Stop();
			ShowFoodInFryedPlate();
			MoveDownMachine();
			Debug.Log("===================AddTouchToFryedFood()");
			MoveFryedPlateCenter();
		});
	}

	private void ShowFoodInFryedPlate(){
		GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/FoodAfterDip/" + GlobalDataManager.getFoodName() + "AfterDip"));

		if (obj) {
			SpriteRenderer sr = obj.GetComponent<SpriteRenderer> ();
			if (sr) {
				sr.sprite = null;
			}

			foreach (Transform tr in obj.transform) {
				SpriteRenderer srChild = tr.GetComponent<SpriteRenderer> ();
				// The root sprite is cleared, and each child gets the food's first fried sprite
				// from a path built from the current food name.
				srChild.sprite = Resources.Load<Sprite> ("FryFood/food/" + GlobalDataManager.getFoodName() + "0");
			}

			CommonFunction.ChangeSpriteRenderSortName (obj.transform, "EleTop");
		}
		obj.transform.parent = fryedFoodPlate;
		obj.transform.localPosition =  new Vector3 (0, 0, 0);
	}

	private void MoveDownMachine(){
		// A relative move, so the machine ends 5 units lower than after the earlier 2 unit drop.
		machineRoot.DOMoveY (-5f, 0.7f).SetRelative ();
	}

	private void MoveFryedPlateCenter(){
		
		var seq = DOTween.Sequence ();
		// The plate moves near the screen centre and grows to 1.3 in 0.7s before the done
		// animation.
		seq.Append (fryedFoodPlate.DOMove (new Vector3 (0f, -0.2f, fryedFoodPlate.position.z), 0.7f))
			.Join (fryedFoodPlate.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.7f))
			.OnComplete(() => {
				ShowStepDoneAnimation();
			});
	}

	private void ShowStepDoneAnimation(){
		AudioManager.Instance.PlaySoundEffect ("Sound/cheer_star");

		GameObject objDoneAnim = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/StepDoneAnimation"));
		if (objDoneAnim) {
			objDoneAnim.GetComponent<FrameAnimation>().Play();
			objDoneAnim.GetComponent<FrameAnimation>().animationDone.AddListener(() => {
				// One second after the star animation ends, fades to the decoration scene.
				Invoke("GoToNext", 1f);
			});
		}
	}

	private void GoToNext(){
		SceneController.ChangeToSceneWithFade("Decoration",Color.white,1f);
	}

	public void GoToMenu(){
		SceneController.ChangeToSceneWithFade("ChooseScene", new Color (1f, 1f, 1f, 0.5f), 1f);
	}

}
