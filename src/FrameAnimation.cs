/*
 * Steps a SpriteRenderer through a sprite array on a fixed timer once Play is called. At the end
 * it either loops or stops, firing animationDone and, if set, destroying its object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class FrameAnimation : MonoBehaviour
{
    public Sprite[] sprites;
    public float duration = 0.5f;
    public bool repeat = false;
    public bool removeSelfWhenAnimationDone = false; //播放完成后删除自己

    int _currentIndex = 0; //当前播放中的帧数

    public UnityEvent animationDone = new UnityEvent(); //播放完成的事件

    public void Play()
    {
        _currentIndex = 0;
        // The first swap comes after one duration and shows sprites[1]. Frame 0 is whatever the
        // renderer already shows, because Play resets the index without assigning a sprite.
        InvokeRepeating("changeToNextFrame", duration, duration);
    }

    void changeToNextFrame()
    {
        _currentIndex += 1;

        if(_currentIndex >= sprites.Length)
        {
            if(repeat)
            {
                _currentIndex = 0;
            }else
            {
                animationDone.Invoke();
                CancelInvoke("changeToNextFrame");
                if(removeSelfWhenAnimationDone)
                {
                    // Destruction waits one more duration, so the last frame stays on screen as
                    // long as the others did.
                    Destroy(gameObject,duration);
                }
                return;
            }
            
        }

        GetComponent<SpriteRenderer>().sprite = sprites[_currentIndex];
    }
}
