/*
 * Slides UI elements in from off screen. putUITOSceneBorder parks a RectTransform just past the
 * screen edge named by direction, keeping the other axis from targetPoint. moveUIIntoScene calls
 * it first and then tweens the anchored position back to targetPoint over half a second with
 * DOTween.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 动作工具类
/// </summary>
public class ActionHelper
{
	/// <summary>
	/// 将UI移到场景外缘的位置
	/// </summary>
	/// <param name="uiRectTransform"></param>
	/// <param name="targetPoint"></param>
	/// <param name="direction"></param>
	public static void putUITOSceneBorder(
		RectTransform uiRectTransform, Vector2 targetPoint, MoveDirection direction)
	{
		float x = targetPoint.x;
		float y = targetPoint.y;
		#region 调整x或y的值
		switch (direction)
		{
			case MoveDirection.LEFT:
				// Half the screen plus half the element puts it fully past the edge; e.g. a 1080
				// wide screen and 200 wide element give x = -540 - 100 = -640.
				x = -Screen.width * 0.5f
					- uiRectTransform.rect.width * 0.5f;
				break;
			case MoveDirection.RIGHT:
				x = Screen.width * 0.5f
					+ uiRectTransform.rect.width * 0.5f;
				break;
			case MoveDirection.TOP:
				y = Screen.height * 0.5f
					+ uiRectTransform.rect.height * 0.5f;
				break;
			case MoveDirection.BOTTOM:
				y = -Screen.height * 0.5f
					- uiRectTransform.rect.height * 0.5f;
				break;
		}
		#endregion
		uiRectTransform.anchoredPosition = new Vector2(x, y);
	}

	public static void moveUIIntoScene(
		RectTransform uiRectTransform, 
		Vector2 targetPoint, 
		MoveDirection direction)
	{
		//先将UI放置到场景外部
		putUITOSceneBorder(uiRectTransform, targetPoint
			, direction);
		uiRectTransform.DOAnchorPos(targetPoint, 0.5f);
	}
}
