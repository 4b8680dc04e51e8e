// Part of the working replacement of the DOTween tween library: the DOTweenAnimation component.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    /// <summary>What a DOTweenAnimation tweens to endValueV3: Move (the anchored position on a RectTransform,
    /// else the world position) or Scale.</summary>
    public enum DOTweenAnimationType { Move, Scale }

    /// <summary>A tween set up on the object; it plays at Start when autoPlay is set, or on DOPlay, and then runs onComplete.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1f;
        public float delay;
        public bool isRelative;
        public Ease easeType = Ease.OutQuad;
        public bool autoPlay = true;
        public UnityEvent onComplete = new UnityEvent();

        Tween tween;

        void Start()
        {
            if (autoPlay) DOPlay();
        }

        /// <summary>Resumes the tween if it is running, else starts it anew from the current values.</summary>
        public void DOPlay()
        {
            if (tween != null && !tween.killed)
            {
                tween.paused = false;
                return;
            }
            tween = Create().SetDelay(delay).SetRelative(isRelative).SetEase(easeType)
                .OnComplete(() => onComplete.Invoke());
        }

        Tweener Create()
        {
            if (animationType == DOTweenAnimationType.Scale) return transform.DOScale(endValueV3, duration);
            RectTransform rt = transform as RectTransform;
            return rt != null ? rt.DOAnchorPos(new Vector2(endValueV3.x, endValueV3.y), duration) : transform.DOMove(endValueV3, duration);
        }
    }
}
