/*
 * Maps a 0 to 100 progress value onto a frame of a sprite sequence and shows it on
 * targetSpriteRender, only ever moving forward. Frame count and per-frame share are computed
 * lazily on the first changePercent call. When the computed index is zero, the renderer's object
 * is activated and firstChangeEvent fires once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 根据传来的百分比切换切片得方法，属于SpriteComponent下方的一种切片播放方式，这种方式比较特殊，
/// 会根据百分比直接跳跃到相应进度的切片，目前主要用在水浪水流的效果上
/// </summary>
public class ChangeSpriteFrameByPercent : MonoBehaviour
{
	/// <summary>
	/// 目标切片的spriteRender
	/// </summary>
	public SpriteRenderer targetSpriteRender;


	/// <summary>
	/// 图片的路径格式，如果整个图片序列在一个图集或以一个单独的图片显示时使用
	/// </summary>
	public string framePathFormat = string.Empty;
    public UnityEvent firstChangeEvent = new UnityEvent();
	/// <summary>
	/// 单个切片精灵帧,如果一个图片包含多张切片图片时，作为帧动画的切片精灵帧使用
	/// </summary>
	public Sprite[] frameSprites;

	/// <summary>
	/// 帧图片开始
	/// </summary>
	public int frameStartIndex;


	/// <summary>
	/// 帧图片序列的最后一张图片序号
	/// </summary>
	public int frameLastIndex;


	bool _isInitParm;
	bool _firstChangeCalled;
	int _totalCount; //总帧数
	int _startIndex; //图片开始的索引
	int _currentIndex; //当前正在显示的图片的序号
	float _perFramePercentIn100;

	void Init ()
	{
		if (frameSprites.Length > 0) {
			_totalCount = frameSprites.Length;
			_startIndex = 0;
		} else if (framePathFormat.Length > 0) {
			_totalCount = frameLastIndex - frameStartIndex + 1;
			_startIndex = frameStartIndex;
		}
		_currentIndex = _startIndex;
		if (_totalCount > 0) {
			// E.g. 20 frames give 5 per frame; percent 12 becomes 13 after the +1 in
			// changePercent, 13 / 5 = 2.6 truncates to 2, and minus one gives index 1.
			_perFramePercentIn100 = 100.0f / (float)_totalCount;
		}
		_isInitParm = true;
	}


	/// <summary>
	/// 传入百分比改变切片，必须是变化大于一个切片的量时，才会开始改变切片
	/// </summary>
	/// <param name="percent"> 百分比的范围在0到100之间</param>
	public void changePercent (float percent)
	{
		if (null == targetSpriteRender)
			return;
		if (!_isInitParm) {
			Init ();
		}
		if (frameSprites.Length > 0) {
			changeUseSprite (percent + 1);
		}
	}

	private void changeUseSprite (float percent)
	{
		int index = getIndexByPercent (percent);
		if (index == 0) {
            targetSpriteRender.gameObject.SetActive(true);
            if (!_firstChangeCalled)
            {
                _firstChangeCalled = true;
                firstChangeEvent.Invoke();
            }
            
		}
		// The index only increases, so a lower percent never rewinds, and the count check keeps it
		// inside frameSprites.
		if (index > _currentIndex && index - _startIndex < _totalCount) {
			targetSpriteRender.sprite = frameSprites [index];
			_currentIndex = index;
		}        
	}


	private int getIndexByPercent (float percent)
	{
		int index = (int)(percent / _perFramePercentIn100) - 1;
		return index;
	}
}
