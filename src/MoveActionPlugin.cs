using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MoveActionPlugin : MonoBehaviour {

	/// <summary>
	/// 移动的时间
	/// </summary>
	[SerializeField]
	public float delayTimeToMove;
	public Vector2 targetPosition;
	/// <summary>
	/// 移动到目标点所需要的时间
	/// </summary>
	public float moveDuration = 0.65f;

	/// <summary>
	/// 动作完成后触发
	/// </summary>
	[SerializeField]
	public MoveActionTrigger m_MoveActionTrigger = new MoveActionTrigger ();


	// Use this for initialization
	void Start () {
		Sequence backMove = DOTween.Sequence();
		backMove.Append(transform.DOLocalMove(targetPosition, moveDuration));
		// This callback runs only after the local move finishes, so listeners fire once the object
		// reaches targetPosition.
		backMove.AppendCallback(() => 
		{		
			m_MoveActionTrigger.m_ActionDoneEvent.Invoke();
		});
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

/// <summary>
/// Wrapped in a serializable class so the event can be wired in the Inspector.
/// </summary>
[System.Serializable]
public class MoveActionTrigger
{
	[SerializeField]
	public ActionDoneEvent m_ActionDoneEvent = new ActionDoneEvent();
	[System.Serializable]
	public class ActionDoneEvent : UnityEvent
	{
	}
}
