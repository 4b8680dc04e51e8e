/*
 * Declares the two-transform click event shared with ScrollContentController, and a controller
 * that forwards item clicks with its first child as the container. DecorationController listens on
 * the category scroll view and takes the clicked item's name as the category. JettyAllItems
 * applies the same damped wobble to the first child's children.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class ScrollViewItemClickedEvent : UnityEvent<Transform, Transform>
{
}

public class ScrollViewController : MonoBehaviour
{
    public ScrollViewItemClickedEvent clickedEvent = new ScrollViewItemClickedEvent();
    private Transform _content;

    void Start()
    {
        if (transform.childCount > 0)
        {
            _content = transform.GetChild(0);
        }
    }

    public void Clicked(Transform objTransform)
    {
        // Re-reads the first child on each click, so content swapped in after Start is still the
        // one reported.
        if (transform.childCount > 0)
        {
            _content = transform.GetChild(0);
        }
        clickedEvent.Invoke(_content, objTransform);
    }

    public void OnToggleValueChanged(bool value)
    {
        Debug.Log("value:" + value);
    }

    public void JettyAllItems()
    {
        // Falls back to the first child if Start has not cached it yet.
        if (_content == null)
        {
            _content = transform.GetChild(0);
        }

        foreach (Transform t in _content.transform)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(t.DOScale(new Vector3(1, 0.9f, 1), 0.13f)).Append(t.DOScale(new Vector3(0.92f, 1f, 1), 0.11f))
                .Append(t.DOScale(new Vector3(1, 0.96f, 1), 0.1f))
                .Append(t.DOScale(new Vector3(0.98f, 1f, 1), 0.09f))
                .Append(t.DOScale(new Vector3(1, 0.99f, 1), 0.08f))
                .Append(t.DOScale(new Vector3(0.99f, 1f, 1), 0.07f));
        }
    }
}
