/*
 * Home button: hovering plays a squash-and-stretch wobble, only one at a time, and clicking fades
 * to HomeScene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class ButtonHomeEvent : MonoBehaviour,IEventSystemHandler,IPointerClickHandler,IPointerEnterHandler {

	private bool _isAnimationing;

	public RawImage rawImage;
	// Use this for initialization
	void Start () {
		
	}
	#region IEventSystemHandler implementation
	public void OnPointerEnter (PointerEventData eventData)
	{
		if (_isAnimationing) {
			return ;	
		}		

		_isAnimationing = true;
		Sequence sq = DOTween.Sequence ();
		// Squashes to 0.95 by 1.05 over 0.25 s, stretches to 1.05 by 0.95 over 0.35 s, then
		// returns to 1 over 0.25 s, 0.85 s in total.
		sq.Append (transform.DOScaleX (0.95f, 0.25f)).Join (transform.DOScaleY (1.05f, 0.25f))
			.Append (transform.DOScaleX (1.05f, 0.35f)).Join (transform.DOScaleY (0.95f, 0.35f))
				.Append (transform.DOScale(1f,0.25f)).OnComplete (()=>{
					_isAnimationing = false;
				});
	}

	public void OnPointerClick (PointerEventData eventData)
	{		
		Debug.Log ("home clicked");
		// The fade color is white at half opacity.
		SceneController.ChangeToSceneWithFade ("HomeScene", new Color (1f, 1f, 1f, 0.5f));
		
		
	}

	#endregion
}
