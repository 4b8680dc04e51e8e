/*
 * Lets the player drag this object upward only, by the pointer's world-space movement, after Play
 * is called. Each accepted step moves the moveTogetherTransforms by the same y. Once a step would
 * carry the object more than 1 unit above the y recorded in Play, the drag is disabled and
 * frameMoveDoneEvent fires.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FrameMove : MonoBehaviour,IDragHandler, IBeginDragHandler {
	[SerializeField]
	private Transform[] moveTogetherTransforms;
	public UnityEvent frameMoveDoneEvent = new UnityEvent();
	public UnityEvent frameMoveBeginEvent = new UnityEvent();
	private bool _canMove = false;
	private Vector3 _previousPosition;
	private float _startWorldY;

	void IBeginDragHandler.OnBeginDrag (PointerEventData eventData) {
		frameMoveBeginEvent.Invoke ();
		// Reads Input.mousePosition rather than eventData, and OnDrag does the same.
		_previousPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	public void Play(){

		_canMove = true;
		_startWorldY = transform.position.y;
	}

	public void Stop(){

		_canMove = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Drags with more than one finger are ignored.
		if(Input.touchCount > 1){
			return;
		}
		if (_canMove) {
			Vector3 currentPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector3 deltaWorld = currentPosition - _previousPosition;
			Vector3 futurePosition = transform.position + deltaWorld;
			Debug.Log ("deltaWorld: " + deltaWorld);
			float currentY = futurePosition.y - _startWorldY;
			// A step below the start y is rejected without updating _previousPosition, so the next
			// delta is measured from the last accepted point. For example, with start y 2 a step
			// to 1.8 gives -0.2 and is dropped.
			if (currentY < 0) {
				return;
			}
			if (currentY > 1f) {
				// With start y 2, a step to 3.2 gives 1.2 and ends the drag without applying that
				// last move.
				MoveDone ();
				return;
			}
			transform.position = new Vector3 (transform.position.x, futurePosition.y, transform.position.z);
			foreach (Transform tr in moveTogetherTransforms) {
				tr.position = new Vector3 (tr.position.x, tr.position.y + deltaWorld.y,tr.position.z);
			}
			_previousPosition = currentPosition;
		}
	}

	private void MoveDone(){
		_canMove = false;
		frameMoveDoneEvent.Invoke ();
	}
}
