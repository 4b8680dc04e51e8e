/*
 * Shows a looping hint finger that traces a path. One shared SpriteRenderer object is created on
 * first use, placed at the start point and moved along the waypoints with DOTween. Each run is a
 * sequence of the path move, which hides the finger when done, then a zero relative move that acts
 * as a pause. When the sequence completes, ShowFinger calls itself with one fewer repeat, and Stop
 * kills the sequence by its shared id and hides the finger.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 手指动画控件
/// </summary>
public class FingerController
{

	#region 公开方法
	/// <summary>
	/// 手指动态显示方法（循环动画），当在parentTransform下
	/// 沿pathWayPoints拖拽beginPt时的动画方法
	/// </summary>
	/// <param name="parentTransform"></param>
	/// <param name="beginPt"></param>
	/// <param name="pathWayPoints"></param>
	public static void ShowFinger(
		Transform parentTransform,
		Vector3 beginPt,
		Vector3[] pathWayPoints,
		float duration = 1.3f,
		int repeatTimes = 10000,
		float repeatDuration = 2f)
	{

        // Recursion ends once the count drops below zero, so repeatTimes 2 plays three times.
        if (repeatTimes < 0)
        {
            return;
        }

		CreateFingerObj ();
		if(parentTransform)
		{
			// Without a parent the finger keeps whatever parent it had before.
			fingerObjTransform.parent=parentTransform;
		}
		fingerObjTransform.position = beginPt;
		fingerObj.SetActive (true);
        Sequence s = DOTween.Sequence();

        s.Append(fingerObjTransform.DOPath(pathWayPoints, duration, PathType.CatmullRom, PathMode.Ignore, 10, Color.white)
            .OnComplete(() => { fingerObj.SetActive(false); })).Append(fingerObjTransform.DOMove(new Vector3(0f, 0f, 0f), repeatDuration, false).SetRelative())
            .OnComplete(() => {
                ShowFinger(parentTransform, beginPt,
        pathWayPoints,
        duration, repeatTimes -1, repeatDuration);
            });
        s.SetId(tweenId);
	}

	public static void ShowFingerLine(
		Transform parentTransform,
		Vector3 beginPt,
		Vector3 endPt,
		float duration = 1.3f,
		int repeatTimes = 10000,
		float repeatDuration = 2f)
	{
		ShowFinger(parentTransform,beginPt,new Vector3[]{endPt},
			duration,repeatTimes,repeatDuration);
	}

	public static void ShowFingerCurve(
		Transform parentTransform,
		Vector3 beginPt,
		Vector3 endPt,
		float duration = 1.3f,
		int repeatTimes = 10000,
		float repeatDuration = 2f)
	{
		Vector3 offset = endPt - beginPt;
		ShowFinger(parentTransform, beginPt, 
			new Vector3[] { new Vector3(beginPt.x + 0.5f*offset.x, Mathf.Max(beginPt.y,endPt.y)+0.5f, beginPt.z),endPt }, 
			duration, repeatTimes, repeatDuration);
	}

	public static void Stop()
	{
		if(fingerObjTransform)
		{
			DOTween.Kill(tweenId);
			fingerObj.SetActive (false);
		}
	}
	#endregion

	#region 私有方法
	private static void CreateFingerObj()
	{
		if (fingerObj != null)
			return;

		GameObject go = new GameObject ();
		go.name = fingerObjName;
		SpriteRenderer sr = go.AddComponent<SpriteRenderer> ();
		sr.sprite = Resources.Load<Sprite>(fingerPath);
		sr.sortingLayerName = "UI";
		fingerObj = go;
		fingerObjTransform = fingerObj.transform;
	}
	#endregion

	#region 私有属性
	static string fingerObjName = "fingTipReserved";
	static string fingerPath = "UI/finger1";
	static GameObject fingerObj;
	static Transform fingerObjTransform;
	static TweenCallback bk;
    static object tweenId = "ShowFingerSequence";
	#endregion
}
