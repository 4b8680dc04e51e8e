/*
 * Makes an object draggable in world space, clamped to moveRect, and reports each phase through
 * MyTouchEvent callbacks. On release, an object within targetDistanceTolerance of a set target
 * tweens onto it and stops accepting touch. Otherwise, in back-to-start mode, it tweens back to
 * startPosition with input blocked until it arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class TouchMoveEvent : MonoBehaviour, IPointerDownHandler, IDragHandler,IPointerUpHandler,IPointerClickHandler,IBeginDragHandler,IEndDragHandler
{
	private bool _isTouchEnabled = true;
	
	public Vector3 startPosition;
	public bool isCanDrag = true;

	public TouchEndHandleType touchEndHandleType = TouchEndHandleType.kTouchEndHandleTypeBackToStart;

	private bool _hasTargetPosition;
	private Vector2 _targetPosition;
	/// <summary>
	/// float.MinValue means keep the current z when moving to the target; any other value is used
	/// as the target z.
	/// </summary>
	public float targetZ = float.MinValue;
	
	public float targetDistanceTolerance = 1f;
	
	public Rect moveRect;
	public bool isCheckTargetWhenMoving;

	private float _movedDistance;
	
	[SerializeField]
	public MyTouchEvent onTouchBegin = new MyTouchEvent();
	public MyTouchEvent onTouchMove = new MyTouchEvent();
	public MyTouchEvent onTouchEnd = new MyTouchEvent();
	public MyTouchEvent onClicked = new MyTouchEvent();
	public MyTouchEvent onWillBackToStart = new MyTouchEvent();
	public MyTouchEvent onDidBackToStart = new MyTouchEvent();
	public MyTouchEvent onWillMoveToTarget = new MyTouchEvent();
	public MyTouchEvent onArriveTarget = new MyTouchEvent();
	
	private Vector3 _previousPosition;

	#region IPointerDownHandler implementation

	void IPointerDownHandler.OnPointerDown (PointerEventData eventData)
	{
		Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		if (!_isTouchEnabled) {
			return;
		}

		if (onTouchBegin != null) {
			onTouchBegin.Invoke(this.transform);	
		}
	}
	
	void IPointerUpHandler.OnPointerUp (PointerEventData eventData)
	{
		Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
		
		if (!_isTouchEnabled) {
			return;
		}

		if (!isCanDrag) {
			return;	
		}
		
		onTouchEnd.Invoke(this.transform);

		// MoveToTarget clears isCanDrag, so the check below skips the return to start once the
		// target is reached.
		CanMoveToTarget();

		if (!isCanDrag) {
			return;
		}

		TouchEndHandle();
	}

	
	
	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		// Records the pointer's world position so each OnDrag can move by the change since the
		// previous frame.
		_previousPosition  = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	

	public bool TouchEnabled
	{
		set{
			_isTouchEnabled = value;
			EnableTouch(value);
		}
		get{
			return _isTouchEnabled;
		}
	}

	public Vector2 targetPosition
	{
		set{
			_hasTargetPosition = true;
			// Only x and y are stored, because the field is a Vector2.
			_targetPosition = new Vector3(value.x,value.y,this.transform.position.z);
		}
		
		get{
				return _targetPosition;
		}
	}
	
	void Start(){
		// World position, as SetCurrentPointAsStartPosition records it; both feed the same
		// world-space DOMove.
		startPosition = this.transform.position;

		// Start overwrites any moveRect set in the inspector with Constants.screenRectGame.
		moveRect = Constants.screenRectGame;

	}


	public void SetCurrentPointAsStartPosition()
	{
		startPosition = transform.position;
	}


	public float MovedDistance{
		get{
			return _movedDistance;
		}
	}

	public void clearMovedDistance()
	{
		_movedDistance = 0f;
	}
	
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return false;
	}
	#endregion

	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		if (!_isTouchEnabled) {
			return;
		}
        onClicked.Invoke(this.transform);

    }
	#endregion
	
	
	public void OnDrag(PointerEventData eventData)
	{
		// Multi-finger drags are ignored.
		if (Input.touchCount > 1) {
			return;
		}
		
		if (!_isTouchEnabled) {
			return;
		}
		
		if (!isCanDrag) {
			return;
		}

		Vector3 currentPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		Vector3 dis = currentPosition - _previousPosition;			
		Vector3 toPosition = transform.position + dis;

		CheckPosition(ref toPosition);

		// Accumulates the clamped movement actually applied, scaled by Constants.pixelUnit.
		_movedDistance += (toPosition-transform.position).magnitude * Constants.pixelUnit;
		
		transform.position = new Vector3(toPosition.x,toPosition.y,transform.position.z);


		onTouchMove.Invoke (this.transform);	
		if (isCheckTargetWhenMoving) {
			CanMoveToTarget();
		}


		_previousPosition = currentPosition;

	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
	}
	
	private void EnableTouch(bool value){
		
		BoxCollider2D boxColider = GetComponent<BoxCollider2D>();
		if (boxColider!=null) {
			boxColider.enabled = value;
		}
		Debug.Log("disable event");
	}
	

	private void TouchEndHandle(){
		switch (touchEndHandleType) {
			case TouchEndHandleType.kTouchEndHandleTypeBackToStart:  
				// Touch is blocked during the return and restored to its earlier state when the
				// tween completes.
				bool originTouchEnable = _isTouchEnabled;
				_isTouchEnabled = false;//ignore touch hanle

				onWillBackToStart.Invoke(transform);

				this.transform.DOMove(new Vector3(startPosition.x, startPosition.y, this.transform.position.z),0.5f).OnComplete(() => {
					_isTouchEnabled = originTouchEnable;
					if(onDidBackToStart!=null){
						onDidBackToStart.Invoke(transform);
					}
				});				
				break;
			default :
				break;
		}
	}


	/// <summary>
	/// Returns whether a target is set, not whether the object moved to it; with tolerance 1, an
	/// object 5 units away stays where it is.
	/// </summary>
	private bool CanMoveToTarget(){
		if (!_hasTargetPosition) {
			return false;
		}

		Vector2 v2 = new Vector2(transform.position.x,transform.position.y);
		float distanceToTargetPosition = (v2-_targetPosition).magnitude;
		Debug.Log("distance:"+distanceToTargetPosition);

		if (distanceToTargetPosition<=targetDistanceTolerance) {
			MoveToTarget();
		}

		return true;
	}
	private void MoveToTarget(){
		_isTouchEnabled = false;
		isCanDrag = false;
		// The property setter also disables any BoxCollider2D, so the object takes no further
		// touch until it is re-enabled.
		TouchEnabled = false;

		onWillMoveToTarget.Invoke(transform);	

		this.transform.DOMove(new Vector3((float)_targetPosition.x, (float)_targetPosition.y, targetZ-float.MinValue>0.01f?targetZ:this.transform.position.z),0.5f).OnComplete(() => {
			if (onArriveTarget!=null) {
				onArriveTarget.Invoke(transform);
			}
		});			

	}


    /// <summary>
    /// 保证移动区域在指定区域以内
    /// </summary>
    /// <param name="point"></param>
    private void CheckPosition(ref Vector3 point)
    {
        // With moveRect x from -5 to 5, a point at x = 7 is clamped to 5.
        float x = Mathf.Clamp(point.x, moveRect.xMin, moveRect.xMax);
        float y = Mathf.Clamp(point.y, moveRect.yMin, moveRect.yMax);
        point.Set(x, y, point.z);
    }
}
