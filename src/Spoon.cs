/*
 * Slides the spoon in, then uses its TouchMoveEvent to tilt it as it is dragged toward the bowl.
 * Near the bowl it switches to mixing mode: the spoon stays still on touch end, movement is
 * confined to a rect, and a Mix component is added. Mix progress and completion are forwarded
 * through mixCall and mixDoneCall. SpoonOut disables dragging and removes the spoon.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Spoon : MonoBehaviour {
	public Transform spoonMixContainerTransform;
	public Transform spoonMoveRectTransform;
	public MixPercentEvent mixCall = new MixPercentEvent();
	public UnityEvent mixDoneCall = new UnityEvent();
	public Transform foodOnSpoon;
	public string mixEffectPath = string.Empty;

	public void MoveIn(float targetX){
		gameObject.transform.DOMoveX (targetX, 0.5f).SetEase (Ease.OutBack).OnComplete (delegate() {
			TouchMoveEvent script = GetComponent<TouchMoveEvent>();
			// The start position is recorded after the slide-in, so the tilt measurement uses the
			// resting point.
			script.SetCurrentPointAsStartPosition();
			UnityAction<Transform> moveBack = SpoonTouchMove;
			script.onTouchMove.AddListener(moveBack);
			UnityAction<Transform> goBack = SpoonWillBackToStart;
			script.onWillBackToStart.AddListener(goBack);
		});
	}

	public void SpoonOut(){
		GetComponent<TouchMoveEvent> ().enabled = false;
		transform.DOMoveX (7f, 0.5f).OnComplete (delegate() {
			Destroy(gameObject, 0.2f);
		});
	}

	private void SpoonTouchMove(Transform spoon){
		CheckSpoonDistanceToBowl ();
	}

	private void SpoonWillBackToStart(Transform spoon){
		transform.DOLocalRotate (new Vector3(0f, 0f, 0f), 0.1f);
	}

	private void CheckSpoonDistanceToBowl(){
		// Worked example: with a max distance of 5 and the spoon 3 from the bowl point, length is
		// 2, percent is 0.6, and the tilt is 54 degrees. Reaching 0.9 needs the spoon within 1.5
		// of the bowl point.
		Vector2 bowlPoint = spoonMixContainerTransform.position + new Vector3 (0, 1, 0);
		Vector2 spoonPoint = this.transform.position;
		float maxDistance = (bowlPoint - new Vector2 (GetComponent<TouchMoveEvent> ().startPosition.x, GetComponent<TouchMoveEvent> ().startPosition.y)).magnitude;
		float length = (bowlPoint - spoonPoint).magnitude - 1f;
		float targetRotate = 0f;
		float percent = 1f - length / maxDistance;
		percent = Mathf.Clamp (percent, 0f, 1f);
		targetRotate = percent * 90f;
		this.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, targetRotate));
		if (percent >= 0.9) {
 			// Unhooked so the tilt check stops once mixing begins, and the spoon snaps to a full
 			// 90 degrees.
 			GetComponent<TouchMoveEvent> ().onTouchMove.RemoveListener (SpoonTouchMove);
			transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			MakeSpoonCanMix ();
			if (foodOnSpoon) {
				foodOnSpoon.gameObject.SetActive (true);
			}
		}	
	}

	private void MakeSpoonCanMix(){
		TouchMoveEvent script = this.GetComponent<TouchMoveEvent> ();
		if (script) {
			script.touchEndHandleType = TouchEndHandleType.kTouchEndHandleTypeStill;
			script.moveRect = GetRectFromTransformIncludeBoxCollider(spoonMoveRectTransform);
			Mix mixScript = this.gameObject.AddComponent<Mix> ();
			mixScript.mixDoneLengthNeed = 5000;
			mixScript.typeOfMix = MixType.kMixerTypeDistance;
			mixScript.mixCallback.AddListener (mixCallback);
			mixScript.mixDoneCall.AddListener (mixDone);
			mixScript.mixSoundEffectPath = mixEffectPath;
		}
	}

	private void mixCallback(float percent){
		mixCall.Invoke (percent);
	}

	private void mixDone(){
		AudioManager.Instance.PlaySoundEffect ("Sound/draw_success");
		mixDoneCall.Invoke ();
	}

	/// <summary>
	/// The same rectangle rule as in GameLayerController: collider size, centered on the position
	/// plus the offset.
	/// </summary>
	private Rect GetRectFromTransformIncludeBoxCollider(Transform tranform){
		var collider = tranform.GetComponent<BoxCollider2D> ();
		return new Rect {
			size = collider.size,
			center = new Vector2(tranform.position.x, tranform.position.y) + collider.offset
		};
	}
}
