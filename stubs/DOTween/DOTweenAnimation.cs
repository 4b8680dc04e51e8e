// Part of the working replacement of the DOTween tween library: the DOTweenAnimation component.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>What a DOTweenAnimation tweens: Move (the anchored position on a RectTransform, else the
    /// world position), LocalMove, Rotate and Scale use endValueV3; Fade uses endValueFloat on the object's
    /// SpriteRenderer, Graphic or CanvasGroup.</summary>
    public enum DOTweenAnimationType { Move, LocalMove, Rotate, Scale, Fade }

    /// <summary>A tween set up on the object; it plays at Start when autoPlay is set, or on DOPlay, and then runs onComplete.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float endValueFloat;
        public float duration = 1f;
        public float delay;
        public bool isRelative;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public string id = "";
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
            tween = Create().SetDelay(delay).SetRelative(isRelative).SetEase(easeType).SetLoops(loops, loopType)
                .SetId(id).OnComplete(() => onComplete.Invoke());
        }

        Tweener Create()
        {
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    RectTransform rt = transform as RectTransform;
                    return rt != null ? rt.DOAnchorPos(new Vector2(endValueV3.x, endValueV3.y), duration) : transform.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove: return transform.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.Rotate: return transform.DORotate(endValueV3, duration);
                case DOTweenAnimationType.Scale: return transform.DOScale(endValueV3, duration);
            }
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null) return sr.DOFade(endValueFloat, duration);
            Graphic g = GetComponent<Graphic>();
            if (g != null) return g.DOFade(endValueFloat, duration);
            return GetComponent<CanvasGroup>().DOFade(endValueFloat, duration);
        }
    }
}
