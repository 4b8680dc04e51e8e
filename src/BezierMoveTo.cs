/*
 * Moves this object in a straight line to targetPosition over moveDuration seconds, after
 * delayTimeToRun, then calls moveDoneCall if one is set.
 */
using DG.Tweening;
using UnityEngine;
public class BezierMoveTo : MonoBehaviour
{
    [SerializeField]
    public delegate void MoveDoneDelegate();
    public Vector2 targetPosition;
    public MoveDoneDelegate moveDoneCall;
    public float moveDuration = 0.65f;
    public float delayTimeToRun;
    // Use this for initialization
    void Start()
    {

    }
    public void DoMove()
    {
        // Keeps the current z, so only x and y change.
        transform.DOMove(new Vector3(targetPosition.x, targetPosition.y, transform.position.z), moveDuration).SetDelay(delayTimeToRun)
            .OnComplete(() => { if (moveDoneCall != null) moveDoneCall(); });
    }
}
