/*
 * Animates one book sheet through its horizontal scale. scaleNow is the target from -1 to 1, and
 * Update eases localScale.x toward it each frame. Update shows the end face when the scale is
 * positive and the front face otherwise. Dragging moves the target through ChangeScale.
 * TurnToFront and TurnToEnd tween it to 1 or -1 and refuse other changes until the tween completes
 * and runs the callback.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Page control.
/// </summary>
public class PageControl : MonoBehaviour {

	public delegate void TurnCallback();

	public Transform book;
	public RectTransform front;
	public RectTransform end;
	private UnityEngine.UI.Image frontImage ;
	private UnityEngine.UI.Image endImage ;
	[Tooltip("缩放范围.")]
	[Range(-1.0f,1.0f)]public float scaleNow = -1.0f;

	[Tooltip("自动翻一页所需时长")]
	public float turnDuration = 0.5f;

	private bool _bCanTurn = true;


	void Start()
	{
		BookTurnManager btm = book.GetComponent<BookTurnManager>();
		frontImage = front.GetComponent<UnityEngine.UI.Image>();
		// Each face gets its own copy of the shared skew material.
		frontImage.material = new Material(btm.skewMaterial);
		endImage = end.GetComponent<UnityEngine.UI.Image>();
		endImage.material = new Material (btm.skewMaterial);
	}

	void Update()
	{
		if (scaleNow > 0) {
			// Each frame covers 20% of the remaining distance, so the easing speed depends on
			// frame rate.
			transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (scaleNow, 1), 0.2f);
		} else {
			transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (scaleNow, 1), 0.2f);
		}

		float angle = (1 - Mathf.Abs (transform.localScale.x)) * 3 * 10;

		if(Mathf.Abs(transform.localScale.x)<0.5f)
		{
			angle = 15;
		}

		if (transform.localScale.x > 0) {
			front.gameObject.SetActive (false);
			end.gameObject.SetActive (true);
			angle = -angle;
		} else {
			end.gameObject.SetActive (false);
			front.gameObject.SetActive (true);
		}
	}

	
	public void ChangeScale(float scaleDelta)
	{
		// Ignored while a tweened turn is in progress.
		if (!_bCanTurn) {
			return ;
		}

		float f = scaleNow + scaleDelta;
		scaleNow = Mathf.Clamp (f, -1f, 1f);
		transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (scaleNow, 1), 0.2f);
	}

	public void TurnToFront(TurnCallback call, float duration = 0.5f)
	{
		if (!_bCanTurn) {
			return ;
		}

		_bCanTurn = false;

		// The duration scales with the distance left and is capped at duration; for example,
		// scaleNow 0.6 gives t = 0.4, which is 0.2 s at the default 0.5.
		float t = Mathf.Abs (scaleNow - 1f);
		scaleNow = 1f;

		
		transform.DOScaleX (scaleNow,Mathf.Min(t * duration,duration)).OnComplete (() => {
			_bCanTurn = true;
			call ();
		});

	}

	//翻到左边方向
	public void TurnToEnd(TurnCallback call, float duration = 0.5f)
	{

		if (!_bCanTurn) {
			return ;
		}
		
		_bCanTurn = false;

		float t = Mathf.Abs (scaleNow - (-1f));
		scaleNow = -1f;

		// Update keeps lerping toward the same target while this tween runs.
		transform.DOScaleX (scaleNow, Mathf.Min(t * duration,duration)).OnComplete(() => {
			_bCanTurn = true;
			call ();
		});

	}
}
