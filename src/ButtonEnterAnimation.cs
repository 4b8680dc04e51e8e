/*
 * Plays a squash-and-stretch wobble when pressed. Each pointer down kills running tweens on this
 * transform and chains six scale tweens that end at (1,1,1).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonEnterAnimation : MonoBehaviour, IPointerDownHandler {

    public void OnPointerDown(PointerEventData eventData)
    {
        // Killing first keeps a quick second press from stacking on a half-finished wobble.
        transform.DOKill();
        // This stretches every step's time: the steps total 0.58 s, so the whole wobble takes
        // 0.696 s.
        float factor = 1.2f;
        Sequence sq = DOTween.Sequence();
        sq.Append(transform.DOScale(new Vector3(1.0f, 0.8f, 1), 0.13f * factor))
            .Append(transform.DOScale(new Vector3(0.82f, 0.8f, 1), 0.11f * factor))
            .Append(transform.DOScale(new Vector3(1f, 0.86f, 1), 0.10f * factor))
            .Append(transform.DOScale(new Vector3(0.88f, 1f, 1), 0.09f * factor))
            .Append(transform.DOScale(new Vector3(1f, 0.89f, 1), 0.08f * factor))
            .Append(transform.DOScale(new Vector3(1f, 1f, 1), 0.07f * factor));

    }

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
