/*
 * Tracks mixing progress from 0 to 100 and reports it through events. When a TouchMoveEvent is on
 * the same object, its begin, move and end callbacks start and stop mixing and the mix sound. In
 * move mode, progress is the touch's MovedDistance over mixDoneLengthNeed. In timed mode, Update
 * adds elapsed seconds while the object sits inside mixEffectRect. Past 99.9 it fires mixDoneCall
 * and stops computing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Serializable so that the float listeners can be assigned in the Inspector.
/// </summary>
[Serializable]
public class MixPercentEvent : UnityEvent<float>
{

}

public class Mix : MonoBehaviour
{
    private float _currentCompletePercent = 0; //当前完成的度

    public MixType typeOfMix; 

    /// <summary>
    /// The default copies Constants.screenRectGame, a pixel-sized rectangle around the origin.
    /// isMixerInEffectRect tests the object's world position against it.
    /// </summary>
    public Rect mixEffectRect = Constants.screenRectGame;    //搅拌器在该区域内块才会积攒搅拌的进度
    
    public bool isStopSoundWhenMixDoneEvenIfItsMoving = true;  //完成的时候无论是否在搅拌，都停止搅拌的音效

    public string mixSoundEffectPath = string.Empty; //搅拌提示

    private float _mixPercent = 0; //搅拌的百分比    0~100

    /// <summary>
    /// The unit depends on the mode: seconds in timed mode, moved distance in move mode.
    /// </summary>
    public float mixDoneLengthNeed = 10000; //完成需要的移动长度
    private float _mixTimeAll = 0;           //移动长度时间

    private bool _isMixing = false;//是否让搅拌器开始搅拌
    private bool _isEffectPlaying = false; //音效是否已播放

    [SerializeField]
    public MixPercentEvent mixCallback = new MixPercentEvent(); //回调接口
    public UnityEvent mixDoneCall = new UnityEvent();
    public UnityEvent mixStartCall = new UnityEvent();
    public UnityEvent mixEndCall = new UnityEvent();

    private TouchMoveEvent _touchMoveComponent; //搅拌器拖到组件

    // Use this for initialization
    void Start()
    {
        MixReady();
    }

    void Update()
    {
        // Timed progress builds only while mixing and inside the rectangle; time spent outside is
        // not counted.
        if (_isMixing && typeOfMix == MixType.kMixerTypeTimed)
        {
            if (isMixerInEffectRect())
            {
                //搅拌器所在矩形内，才会开始搅拌
                _mixTimeAll += Time.deltaTime;//自动累加最大时间
                computeCompleteAndCallback();
            }
        }
    }

    void MixReady()
    {
        // Without a TouchMoveEvent at Start, mixing can only begin through MixBeginManul or the
        // Mixing setter, and move-mode progress never advances.
        TouchMoveEvent touch = transform.GetComponent<TouchMoveEvent>();
        if (touch)
        {
            _touchMoveComponent = touch;
            UnityEngine.Events.UnityAction<Transform> touchBeginCall = MixTouchBegin;
            touch.onTouchBegin.AddListener(touchBeginCall);
            UnityEngine.Events.UnityAction<Transform> touchMoveCall = MixTouchMove;
            touch.onTouchMove.AddListener(touchMoveCall);
            UnityEngine.Events.UnityAction<Transform> touchEndCall = MixTouchEnd;
            touch.onTouchEnd.AddListener(touchEndCall);

        }
    }

    public void MixBeginManul()
    {
        _isMixing = true;
        mixStartCall.Invoke();
    }

    void MixTouchBegin(Transform mixer)
    {
        _isMixing = true;
        mixStartCall.Invoke();
    }

    void MixTouchMove(Transform mixer)
    {
        // The sound starts once per touch. If isStopSoundWhenMixDoneEvenIfItsMoving is set, it
        // does not start at all after completion. MixTouchEnd and StopSoundEffect clear the flag.
        if(!_isEffectPlaying && !(isStopSoundWhenMixDoneEvenIfItsMoving && _mixPercent > 99.9f))
        {
            _isEffectPlaying = true;//避免重复播放
            if (mixSoundEffectPath.Length > 0)
            {
                AudioManager.Instance.PlayMusic(mixSoundEffectPath);
            }
        }
        // Move mode updates only on touch moves, while timed mode is driven by Update.
        if(typeOfMix == MixType.kMixerTypeWithMove)
        {
            computeCompleteAndCallback();
        }       
    }

    void MixTouchEnd(Transform mixer)
    {
        // Clears both flags so the next touch restarts the sound. Progress is kept.
        _isMixing = false;
        _isEffectPlaying = false;
        AudioManager.Instance.StopMusicByPath(mixSoundEffectPath);
        mixEndCall.Invoke();
    }

    //搅拌完成-做其他特效处理
    public void StopSoundEffect()
    {
        _isEffectPlaying = false;
        AudioManager.Instance.StopMusicByPath(mixSoundEffectPath);
    }

    bool isMixerInEffectRect()
    {
        bool result = mixEffectRect.Contains(transform.position);
        return result;
    }

    //计算当前搅拌完成的百分比，并执行回调
    void computeCompleteAndCallback()
    {
        // Once past 99.9 nothing more is computed, so mixDoneCall fires a single time.
        if (_mixPercent > 99.9f)
        {
            return;
        }
        float ratio = 0;

        if (typeOfMix == MixType.kMixerTypeTimed)
        {
            // For example, mixDoneLengthNeed of 5 with 2 s accumulated gives a ratio of 0.4,
            // reported as 40.
            ratio = _mixTimeAll / mixDoneLengthNeed;
        }else if (typeOfMix == MixType.kMixerTypeWithMove && _touchMoveComponent != null)
        {
            ratio = _touchMoveComponent.MovedDistance / mixDoneLengthNeed;
        }
        ratio = Mathf.Clamp(ratio, 0, 1);
        
        _mixPercent = ratio * 100;

        mixCallback.Invoke(_mixPercent);
        // Going past 99.9 needs a ratio above 0.999, that is, nearly all of the needed time or
        // distance.
        if (_mixPercent > 99.9f)
        {
            if(isStopSoundWhenMixDoneEvenIfItsMoving)
            {
                StopSoundEffect();
            }           
            mixDoneCall.Invoke();
        }

    }
  
    public float currentCompletePercent
    {
        get
        {
            return _currentCompletePercent;
        }
    }

    public float MixPercent
    {
        get { return _mixPercent; }
    }

    /// <summary>
    /// This is write-only. Setting it to true lets timed mode accumulate without a touch, but it
    /// fires no mixStartCall.
    /// </summary>
    public bool Mixing
    {
        set { _isMixing = value; }
    }

}
