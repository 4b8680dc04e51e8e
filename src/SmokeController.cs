/*
 * A smoke puff: it fades in after 0.7s, grows to full scale over 2s and fades out by about 3.01s.
 * A parallel sequence raises it 3 units starting at 2s and destroys it at about 3.1s.
 */
using UnityEngine;
using DG.Tweening;

public class SmokeController : MonoBehaviour {



	// Use this for initialization
	void Start () {
		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
		var seq = DOTween.Sequence();
		seq.Append(sr.DOFade(1, 0.01f).SetDelay(0.7f))
			.Append(transform.DOScale(new Vector3(1, 1, 1), 2f))
			.Append(sr.DOFade(0, 0.3f));

		var seq1 = DOTween.Sequence();
		seq1.Append (transform.DOMoveY (3f, 1.1f).SetDelay (2f).SetRelative ())
			.OnComplete (() => {
				Destroy(gameObject);
			});
		
	}
}
