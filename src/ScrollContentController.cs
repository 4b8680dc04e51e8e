/*
 * Sits on a detail content root and forwards a click on one of its items as the pair (this
 * content, clicked item) through clickedEvent, which DecorationController listens to;
 * JettyAllItems gives every direct child a damped wobble once the panel has slid in.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.Events;

public class ScrollContentController : MonoBehaviour
{
    public ScrollViewItemClickedEvent clickedEvent = new ScrollViewItemClickedEvent();

    public void Clicked(Transform objTransform)
    {
        clickedEvent.Invoke(transform, objTransform);
    }

    public void OnToggleValueChanged(bool value)
    {
        Debug.Log("value:" + value);
    }

    public void JettyAllItems()
    {
        foreach (Transform t in this.transform)
        {
            Sequence sequence = DOTween.Sequence();
            // Six steps totalling 0.58 s alternately squash y and x with shrinking depth, from 0.9
            // to 0.99, ending at an x scale of 0.99.
            sequence.Append(t.DOScale(new Vector3(1, 0.9f, 1), 0.13f)).Append(t.DOScale(new Vector3(0.92f, 1f, 1), 0.11f))
                .Append(t.DOScale(new Vector3(1, 0.96f, 1), 0.1f))
                .Append(t.DOScale(new Vector3(0.98f, 1f, 1), 0.09f))
                .Append(t.DOScale(new Vector3(1, 0.99f, 1), 0.08f))
                .Append(t.DOScale(new Vector3(0.99f, 1f, 1), 0.07f));
        }
    }
}
