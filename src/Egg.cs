/*
 * Makes an egg piece draggable toward a fixed point; when it arrives, the piece is swapped for a
 * cracking frame animation that reports upward when it finishes. AddMoveComponent must be called
 * first, because it records the sort order and attaches the TouchMoveEvent whose begin, return and
 * arrival events call the other handlers.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 鸡蛋碎片类
/// </summary>
public class Egg : MonoBehaviour
{
    /// <summary>
    /// 鸡蛋裂开效果游戏物体
    /// </summary>
    public Transform eggToBroken;

    /// <summary>
    /// Saved in AddMoveComponent so EggBackToStart can undo the raise to order 4 applied while
    /// dragging.
    /// </summary>
    int originSortOrder;

    void Start()
    {

    }

    /// <summary>
    /// 给鸡蛋碎片添加拖拽效果
    /// </summary>
    public void AddMoveComponent()
    {
        originSortOrder = GetComponent<SpriteRenderer>().sortingOrder;
        TouchMoveEvent touchCompoent = transform.gameObject.AddComponent<TouchMoveEvent>();
        // The drop point and its tolerance of 3 are handed to TouchMoveEvent, which decides when
        // the piece has arrived.
        touchCompoent.targetPosition = new Vector2(-0.4f, 0.8f);
        touchCompoent.targetDistanceTolerance = 3;
        touchCompoent.onTouchBegin.AddListener(EggTouchBegin);
        touchCompoent.onDidBackToStart.AddListener(EggBackToStart);
        touchCompoent.onArriveTarget.AddListener(EggArriveTarget);
    }


    public void EggTouchBegin(Transform egg)
    {
        Debug.Log("EggTouchBegin");
        egg.GetComponent<SpriteRenderer>().sortingOrder = 4;
    }

    public void EggBackToStart(Transform egg)
    {
        egg.GetComponent<SpriteRenderer>().sortingOrder = originSortOrder;
    }

    public void EggArriveTarget(Transform egg)
    {
        transform.gameObject.SetActive(false);
        AudioManager.Instance.PlaySoundEffect("Sound/crack egg", 1f);
        if (eggToBroken != null)
        {
            eggToBroken.gameObject.SetActive(true);
            var animation = eggToBroken.GetComponent<FrameAnimation>();
            if (animation)
            {
                animation.Play();
                // SendMessageUpwards lets any parent handle EggBrokenDone without holding a
                // reference to this egg.
                animation.animationDone.AddListener(delegate
                {
                    SendMessageUpwards("EggBrokenDone");
                });

            }
        }
    }
}
