/*
 * Turns a food piece into something that can be dragged and coated in powder. When the player
 * first drags the whole piece inside the powder area's rectangle, a powdered sprite is added as a
 * child and fades in while the original sprite fades out. Both fades run only while an attached
 * Mix component reports mixing. Init must be called after Awake, because it reads the area's
 * rectangle and registers the touch callbacks. When mixing completes, handleDoneCall fires once.
 * `_z` is static, so every piece shares it and every release moves it further.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Image = UnityEngine.UI.Image;
using DG.Tweening;

public class CoateFood : MonoBehaviour {
    /// <summary>
    /// 抹粉的区域的矩形框的collider
    /// </summary>
    public BoxCollider2D coateRectCollider2d;

    [HideInInspector]
    public BoxCollider2D selfCollider2d;

    [HideInInspector]
    public Vector2 coateDonePosition;

    public UnityEventWithTransform handleDoneCall = new UnityEventWithTransform();

    public UnityEventWithTransform arriveAtDipPlate = new UnityEventWithTransform();

    private TouchMoveEvent _touchMove;

    private string _name = string.Empty;

    private bool _foodInContainer;

    /// <summary>
    /// 抹粉的区域
    /// </summary>
    private Rect coateRect = new Rect();


    private string fadeInSequenceId;//淡入动画的sequenceId

    private string fadeOutSequencdId;

    private static float _z;

    private bool _isCoateDone;

    /// <summary>
    /// Caches the touch and collider components that Init, touchMoveCall and IsFoodInContainerRect
    /// depend on.
    /// </summary>
    void Awake() {
        _touchMove = GetComponent<TouchMoveEvent>();
        selfCollider2d = GetComponent<BoxCollider2D>();
    }

    //初始化
    public void Init() {

        // The food name selects the powdered sprite that touchMoveCall loads from
        // "CoatePowder/food/".
        _name = GlobalDataManager.getFoodName();

        // Because `_z` is static, each piece's Init overwrites the shared value, so the piece
        // initialised last sets the starting depth for all of them.
        _z = transform.localPosition.z;

        // Adding the instance ID makes the tween IDs unique per piece, so DOTween.Play and
        // DOTween.Pause affect only this piece's fades.
        fadeInSequenceId = "FadeIn" + gameObject.GetInstanceID();
        fadeOutSequencdId = "FadeOut" + gameObject.GetInstanceID();

        coateRect.size = coateRectCollider2d.size;
        // The size is the collider's size as it stands, and the centre is the collider object's
        // world position plus its offset.
        coateRect.center = new Vector2(coateRectCollider2d.transform.position.x, coateRectCollider2d.transform.position.y) + coateRectCollider2d.offset;

        _touchMove.startPosition = transform.position;

        UnityAction<Transform> touchBeginCallback = TouchBeginCall;
        _touchMove.onTouchBegin.AddListener(touchBeginCallback);

        UnityAction<Transform> touchMoveCallback = touchMoveCall;
        _touchMove.onTouchMove.AddListener(touchMoveCallback);

        UnityAction<Transform> touchEndCallback = touchEndCall;
        _touchMove.onTouchEnd.AddListener(touchEndCallback);
    }

    #region 触摸状态
    /// <summary>
    /// 触摸开始
    /// </summary>
    private void TouchBeginCall(Transform tr) {
        // Zero duration applies the small z shift at once when a drag starts.
        transform.DOLocalMoveZ(_z - 0.001f, 0);
    }

    /// <summary>
    /// 触摸移动
    /// </summary>
    private void touchMoveCall(Transform tr) {
        Debug.Log("is in:" + IsFoodInContainerRect());
        //食材到达粉槽
        if (!_foodInContainer && IsFoodInContainerRect()) {
            arriveAtDipPlate.Invoke(transform);
            transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);

            GameObject dipObj = new GameObject();
            dipObj.name = "dipObj";
            SpriteRenderer dipObjSprite = dipObj.AddComponent<SpriteRenderer>();
            dipObjSprite.sprite = Resources.Load<Sprite>("CoatePowder/food/" + _name + "0");

            dipObj.transform.parent = transform;
            dipObj.transform.localPosition = Vector3.zero;
            dipObj.transform.rotation = transform.rotation;
            dipObjSprite.sortingLayerName = gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
            dipObjSprite.sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder;

            dipObjSprite.color = new Color(255, 255, 255, 0);
            // The fades are tagged with IDs so that foodDipBegin and foodDipEnd can play and pause
            // them as mixing starts and stops; both use the same 3 as mixDoneLengthNeed.
            dipObjSprite.DOColor(Color.white, 3).SetId(fadeInSequenceId);

            SpriteRenderer originSprite = transform.GetComponent<SpriteRenderer>();
            if (originSprite) {
                // The original sprite fades to half over the coating, then drops to 0, so only the
                // powdered child stays visible.
                originSprite.DOFade(0.5f, 3).SetId(fadeOutSequencdId).OnComplete(()=> {
                    originSprite.DOFade(0, 0.01f);
                });
            }
			
			Rect newRect = new Rect ();

            var spriteSize = transform.GetComponent<SpriteRenderer> ().sprite.bounds.size;

            // Shrinks the drag area by the sprite's size so the whole sprite stays inside it, e.g.
            // a 4x3 area with a 1x1 sprite leaves a 3x2 rectangle for the pivot, on the same
            // centre.
            newRect.size = coateRect.size - new Vector2(spriteSize.x ,spriteSize.y);
            newRect.center = coateRect.center;

            _touchMove.moveRect = newRect;

            _touchMove.touchEndHandleType = TouchEndHandleType.kTouchEndHandleTypeStill;

            _foodInContainer = true;

            // The Mix effect area is the same as the confined drag area, and its four events drive
            // the fades and completion.
            Mix foodMix = transform.gameObject.AddComponent<Mix>();//抹粉
            foodMix.mixEffectRect = _touchMove.moveRect;
            foodMix.mixDoneCall.AddListener(FoodDipDone);
            foodMix.mixCallback.AddListener(foodDipCall);
            foodMix.mixStartCall.AddListener(foodDipBegin);
            foodMix.mixEndCall.AddListener(foodDipEnd);
            foodMix.typeOfMix = MixType.kMixerTypeTimed;
            foodMix.mixDoneLengthNeed = 3;
			foodMix.Mixing = true;
        }
    }

    /// <summary>
    /// 触摸结束
    /// </summary>
    private void touchEndCall(Transform tr) {
        // Each release lowers the shared `_z` by 0.001 and moves there, so with `_z` at 0,
        // successive releases on any pieces give -0.001, -0.002, and so on.
        _z -= 0.001f;
        transform.DOLocalMoveZ(_z, 0.01f);
    }
    #endregion

    #region 抹粉过程
    /// <summary>
    /// Resumes both ID-tagged fades when mixing starts.
    /// </summary>
    private void foodDipBegin() {
        DOTween.Play(fadeInSequenceId);
        DOTween.Play(fadeOutSequencdId);
    }

    /// <summary>
    /// Pauses both fades when mixing stops, so the coating progresses only while the player keeps
    /// mixing.
    /// </summary>
    private void foodDipEnd() {
        DOTween.Pause(fadeInSequenceId);
        DOTween.Pause(fadeOutSequencdId);
    }

    private void foodDipCall(float percent) {

    }

    private void FoodDipDone() {
        // The flag ensures handleDoneCall fires at most once, even if mixDoneCall is raised again.
        if (!_isCoateDone) {
            _isCoateDone = true;
            handleDoneCall.Invoke(transform);
        }
    }
    #endregion

    /// <summary>
    /// 停止接收该Collider的触摸事件
    /// </summary>
    public void DisableTouch() {
        // Removing the TouchMoveEvent component stops this piece from getting the touch callbacks
        // registered in Init.
        Destroy(_touchMove);
    }

    /// <summary>
    /// 食物是否在抹粉的范围内
    /// </summary>
    bool IsFoodInContainerRect() {
        //矩形范围才需要判断
        Bounds bounds = selfCollider2d.bounds;
        // The rectangle takes the collider's bounds size but is centred on the transform position,
        // not on the bounds centre.
        Rect selfRect = new Rect();
        selfRect.size = bounds.size;
        selfRect.center = transform.position;

        var xMin = selfRect.xMin;
        var yMin = selfRect.yMin;
        var xMax = selfRect.xMax;
        var yMax = selfRect.yMax;

        // Because both rectangles are axis-aligned, having both corners inside means the whole
        // piece is inside. Rect.Contains excludes the max edges, so touching the right or top edge
        // counts as outside.
        if (coateRect.Contains(new Vector2(xMin, yMin)) && coateRect.Contains(new Vector2(xMax, yMax))) {
            return true;
        } else {
            return false;
        }
    }
}
