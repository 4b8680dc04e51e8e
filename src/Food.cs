/*
 * Lets a food sprite be dragged into a dip area and held there while it wobbles and a coated copy
 * fades in over it, then sent on to a plate. Init must run first: it records the original z, sort
 * order and layer, builds per-instance tween ids, and attaches a TouchMoveEvent whose begin, move,
 * end, return and arrival events call into this class. Entering the dip rect swaps sprites,
 * confines movement to the dip area and starts a Mix timer. Mix's start and end events play and
 * pause the wobble and fade tweens, and its done event marks the food dipped, shows particles and
 * hooks the move to the plate.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class Food : MonoBehaviour {
    /// <summary>
    /// 沾的区域
    /// </summary>
    public Rect dipRect;
    /// <summary>
    /// Becomes true the first time the food enters the dip rect and is never reset here, so the dip
    /// setup in touchMoveCall runs once per food.
    /// </summary>
    private bool _foodInDipContainer = false;
    /// <summary>
    /// 食物沾好后移动到盘子的位置
    /// </summary>
    public Vector3 dipDoneTargetPosition;
    /// <summary>
    /// 食物沾好酱料对应的事件
    /// </summary>
    public UnityEventWithTransform dipDoneCall = new UnityEventWithTransform();
    /// <summary>
    /// 食物到达盘子对应的事件
    /// </summary>
    public UnityEventWithTransform arriveAtPlate = new UnityEventWithTransform();
    int originSortOrder;
    string originOrderLayer;
    Transform dipObjTransform;
    TouchMoveEvent touch;
    /// <summary>
    /// The ids include the GameObject's instance id, so each food plays and pauses only its own
    /// tweens by id.
    /// </summary>
    string rotateSequenceId;
    string fadeInSequenceId;
    private string _name = string.Empty;

    /// <summary>
    /// Static, so all foods share one z; each release inside the dip area lowers it by 0.001,
    /// giving every later drop a smaller z than the ones before.
    /// </summary>
    static float _z;
    private bool _dipDone = false;


    public bool IsDipDone
    {
        get
        {
            return _dipDone;
        }
    }

    public void Init()
    {
        // Every Init overwrites the shared _z with this food's local z.
        _z = this.transform.localPosition.z;
        originSortOrder = this.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
        originOrderLayer = this.gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
        rotateSequenceId = "Rotate" + this.gameObject.GetInstanceID();
        fadeInSequenceId = "FadeIn" + this.gameObject.GetInstanceID();
        this._name = GlobalDataManager.getFoodName();

        touch = transform.gameObject.AddComponent<TouchMoveEvent>();
        touch.targetDistanceTolerance = 2f;
        touch.onTouchBegin.AddListener(TouchBeginCall);
        touch.onTouchMove.AddListener(touchMoveCall);
        touch.onTouchEnd.AddListener(touchEndCall);
        touch.onDidBackToStart.AddListener(FoodDidBackToStart);
        touch.onArriveTarget.AddListener(FoodArriveAtPlate);
    }

    public void SetMoveRectToScreenRect()
    {
        touch.moveRect = Constants.screenRectGame;
    }

    /// <summary>
    /// 改变食物移动的目标位置
    /// </summary>
    /// <param name="position"></param>
    public void ChangeTargetPosition(Vector3 position)
    {
        touch.targetPosition = position;
        touch.targetZ = position.z;
    }

    /// <summary>
    /// 食物是否在沾着区域内
    /// </summary>
    /// <returns></returns>
    bool IsFoodIndipRect()
    {
        // Sprite bounds are in the sprite's own units and do not include the transform's scale.
        Bounds bounds = GetComponent<SpriteRenderer>().sprite.bounds;
        Rect foodRect = new Rect();
        foodRect.size = bounds.size;
        foodRect.center = this.transform.position;

        // A food taller than the dip area can never fit inside it, so it counts as inside when the
        // two centres are within 1 unit: centres 0.8 apart pass, 1.2 apart fail. Otherwise both
        // the bottom-left and the top-right corners must lie inside dipRect.
        if (foodRect.size.y > dipRect.size.y)
        {
            Debug.Log("distance:" + Vector2.Distance(dipRect.center, foodRect.center));
            if (Vector2.Distance(dipRect.center, foodRect.center) <= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        else  if (dipRect.Contains(new Vector2(foodRect.xMin, foodRect.yMin)) && dipRect.Contains(new Vector2(foodRect.xMax, foodRect.yMax)))
        {
            return true;
        }
       
        return false;

    }

    /// <summary>
    /// 复位食物图层属性
    /// </summary>
    void RestoreOrderLayer()
    {
        this.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = originOrderLayer;
        if (dipObjTransform)
        {
            dipObjTransform.GetComponent<SpriteRenderer>().sortingLayerName = originOrderLayer;
        }
    }

    /// <summary>
    /// 触摸开始
    /// </summary>
    /// <param name="tr"></param>
    void TouchBeginCall(Transform tr)
    {

        // The UI layer keeps the dragged food and its coating above the scene; RestoreOrderLayer
        // puts back the saved layer.
        this.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
        if (dipObjTransform)
        {
            dipObjTransform.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
        }
        this.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 触摸移动
    /// </summary>
    /// <param name="tr"></param>
    void touchMoveCall(Transform tr)
    {
        Debug.Log("is in:" + IsFoodIndipRect());
        if (!_foodInDipContainer && IsFoodIndipRect())
        {
            // Requires a FoodBeforeDip on this object or a parent, which supplies both the dipping
            // and the dipped sprites.
            transform.GetComponent<SpriteRenderer>().sprite = GetComponentInParent<FoodBeforeDip>().dippingSprite;

            GameObject dipObj = new GameObject();
            dipObj.name = "dipObj";
            SpriteRenderer sr = dipObj.AddComponent<SpriteRenderer>();

            dipObj.transform.parent = this.transform;
            // The tiny negative z offset places the coating just in front of the food along z.
            dipObj.transform.localPosition = Vector3.zero + new Vector3(0, 0, -0.00001f);
            sr.sortingLayerName = this.gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
            sr.sortingOrder = originSortOrder;
            dipObjTransform = dipObj.transform;
            sr.color = new Color(255, 255, 255, 0);
            // The fade is built paused and tagged by id, so foodDipBegin and foodDipEnd can play
            // and pause it in step with mixing.
            sr.DOColor(Color.white, 3).SetId(fadeInSequenceId).Pause();

            sr.sprite = GetComponentInParent<FoodBeforeDip>().dipDoneSprite;
            //4.让食物重新可以被移动，只是把范围缩小了符合沾酱的区域
            //同步让沾后的食物出现
            Rect rect = new Rect();
            Vector3 size = transform.GetComponent<SpriteRenderer>().sprite.bounds.size;

            // Shrinking the dip rect by the sprite size keeps the whole sprite inside while its
            // centre is confined: a 4×3 dip area with a 1×1 sprite gives a 3×2 move area. A sprite
            // taller than the area loses only half its height.
            if (size.y > dipRect.size.y)
            {
                rect.size = dipRect.size - new Vector2(size.x, size.y * 0.5f);
                rect.center = dipRect.center + new Vector2(0, (dipRect.size.y - dipRect.size.y) * 0.5f);
            }
            else
            {
                rect.size = dipRect.size - new Vector2(size.x, size.y);
                rect.center = dipRect.center;

            }


            touch.moveRect = rect;
            // touchEndCall restores the sort layer only when the handling type is the
            // move-back-origin one, which this assignment replaces.
            touch.touchEndHandleType = TouchEndHandleType.kTouchEndHandleTypeStill;
            _foodInDipContainer = true;
            //3.让食物自动持续转动，有呼吸效果
            Mix mix = transform.gameObject.AddComponent<Mix>();
            mix.mixDoneCall.AddListener(foodDipDone);
            mix.mixCallback.AddListener(foodDipCall);
            mix.mixStartCall.AddListener(foodDipBegin);
            mix.mixEndCall.AddListener(foodDipEnd);
            mix.typeOfMix = MixType.kMixerTypeTimed;
            // The required mix length is 3, the same number as the coating fade's duration in
            // seconds.
            mix.mixDoneLengthNeed = 3;
            mix.MixBeginManul();
            // The wobble rotates to 5, then -10, then back to 5 degrees of local z over 0.4 s and
            // loops without end, yoyo-style, controlled by id.
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, 5), 0.1f))
                    .Append(transform.DOLocalRotate(new Vector3(0, 0, -10), 0.2f))
                    .Append(transform.DOLocalRotate(new Vector3(0, 0, 5), 0.1f))
                    .SetLoops(-1, LoopType.Yoyo).SetId(rotateSequenceId);
        }
    }

    /// <summary>
    /// 触摸结束
    /// </summary>
    /// <param name="tr"></param>
    void touchEndCall(Transform tr)
    {
        if (_foodInDipContainer)
        {
            // Each release inside the dip area lowers the shared z before tweening to it, so the
            // food just dropped ends at the lowest z so far.
            _z = _z - 0.001f;
            if (touch.touchEndHandleType == TouchEndHandleType.kTouchEndHandleTypeMoveBackOrigin)
            {
                RestoreOrderLayer();
            }
            transform.DOLocalMoveZ(_z, 0.01f);


        }
    }

    void FoodDidBackToStart(Transform tr)
    {
        RestoreOrderLayer();
    }

    void foodDipBegin()
    {
        Debug.Log("foodDipBegin" + GetInstanceID());
        DG.Tweening.DOTween.Play(rotateSequenceId);
        DG.Tweening.DOTween.Play(fadeInSequenceId);
    }
    void foodDipEnd()
    {
        Debug.Log("foodDipEnd" + GetInstanceID());
        DG.Tweening.DOTween.Pause(rotateSequenceId);
        DG.Tweening.DOTween.Pause(fadeInSequenceId);
    }

    void foodDipCall(float percent)
    {
        if (dipObjTransform)
        {
        }
    }

    void foodDipDone()
    {
        Debug.Log("food dip done");
        AudioManager.Instance.PlaySoundEffect("Sound/draw_success", 1f);
        _dipDone = true;
        ShowDipDoneParticle();
        dipDoneCall.Invoke(this.transform);
        // The listener is added only after dipping completes, so the rotation reset runs only for
        // moves that start once the food is dipped.
        touch.onWillMoveToTarget.AddListener(FoodWillMoveToPlateTarget);
    }

    void FoodWillMoveToPlateTarget(Transform tr)
    {
        tr.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
        // Uses the shared _z, which touchEndCall may have lowered, so the foods keep their drop
        // order in depth.
        transform.DOLocalMoveZ(_z, 0.01f);
    }

    void FoodArriveAtPlate(Transform tr)
    {
        arriveAtPlate.Invoke(this.transform);
    }

    void ShowDipDoneParticle()
    {
        GameObject particle = Instantiate(Resources.Load("Prefabs/dipDoneParticle")) as GameObject;
        if (particle)
        {
            particle.transform.SetParent(transform.parent);
            particle.transform.localPosition = transform.localPosition;
            // The particle object lives for its start lifetime plus its duration, long enough for
            // the last emitted particle to expire.
            Destroy(particle, particle.GetComponent<ParticleSystem>().startLifetime + particle.GetComponent<ParticleSystem>().duration);
        }
    }

    /// <summary>
    /// Downloads the texture at url and, when there was no error, builds a full-size sprite pivoted
    /// at its centre; callBack runs either way, even on failure.
    /// </summary>
    IEnumerator LoadTextureForSprite(string url, SpriteRenderer sr, Action callBack = null)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            var t = www.textureNonReadable;
            sr.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f);
        }
        if (callBack != null)
        {
            callBack();
        }
        www.Dispose();
    }
}
