/*
 * Lets the player drag an object toward a target, tilting it as it gets closer, then takes over
 * and plays a timed pour. Play runs Init once, which attaches a TouchMoveEvent and wires its
 * callbacks. Each move recomputes the tilt. At 60% of the approach the touch component is
 * destroyed, the object tweens to the pour point, and PourStart schedules the bowl fade-in and
 * PourWillDone by name. PourWillDone rotates the object back, then PourDidDone slides it off to x
 * 7.5, and each stage raises its own event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DragToPour : MonoBehaviour
{
    [Tooltip("移动的目标，用于根据离目标的距离，设置工具相关属性")]
    public Transform moveTargetPosition;
    [Tooltip("开始倾倒的坐标，可moveTargetPosition相同或者不相同")]
    public Transform pourTargetPosition;
    [Tooltip("倾倒时的角度")]
    public float pourLocalRotationZ = 90f;
    [Tooltip("需要倒的时长")]
    public float pourDuration = 2.0f;
    [Tooltip("影子")]
    public Transform shadow;
    [Tooltip("粒子")]
    public Transform particleTransform;
    [Tooltip("碗中物体，用于在倒的过程中，慢慢出现")]
    public Transform inBowlThing;
    public string originSortLayerName;
    public string dragSortLayerName;

    public UnityEventWithTransform pourStartEvent = new UnityEventWithTransform();
    public UnityEventWithTransform pourWillDoneEvent = new UnityEventWithTransform();
    public UnityEventWithTransform pourDidDoneEvent = new UnityEventWithTransform();

    public AudioClip pourEffectClip;

    private TouchMoveEvent _touch;

    private float _startLocalRotationZ = 0; //旋转前的角度
    private Vector2 _moveTargetPosition; //移动目标坐标
    private Vector2 _pourTargetPosition; //开始倾倒的坐标


    bool _inited = false;

    /// <summary>
    /// Caches the start rotation and both target positions in world XY, so moving the target
    /// transforms after Play does not change the tilt or the pour point.
    /// </summary>
    void Init()
    {
        // This guard keeps a second Play from adding another TouchMoveEvent, which would double
        // every listener.
        if (_inited) { return;
        }
        _inited = true;
        
        _startLocalRotationZ = transform.localRotation.eulerAngles.z;
        _moveTargetPosition = new Vector2(moveTargetPosition.position.x, moveTargetPosition.position.y);
        _pourTargetPosition = new Vector2(pourTargetPosition.position.x, pourTargetPosition.position.y);

        _touch = gameObject.AddComponent<TouchMoveEvent>();
        _touch.touchEndHandleType = TouchEndHandleType.kTouchEndHandleTypeBackToStart;
        _touch.targetPosition = moveTargetPosition.position;
        _touch.targetDistanceTolerance = 0;
        _touch.onTouchBegin.AddListener(TouchBeginCall);
        _touch.onTouchMove.AddListener(TouchMoveCall);
        _touch.onTouchEnd.AddListener(TouchEndCall);
        _touch.onWillBackToStart.AddListener(WillBackToStart);
        _touch.onDidBackToStart.AddListener(DidBackToStart);
    }

    public void Play()
    {
        Init();
    }

    /// <summary>
    /// Undoes the drag-time changes: it tweens the tilt back over 0.2 s and restores the sort
    /// layer. An empty originSortLayerName leaves the layers as they are.
    /// </summary>
    void WillBackToStart(Transform tr)
    {
        transform.DOLocalRotate(new Vector3(0f, 0f, _startLocalRotationZ), 0.2f);

        if (originSortLayerName.Length > 0)
        {
            ChangeSortLayerName(transform, originSortLayerName, true);
        }
    }

    /// <summary>
    /// The shadow comes back only after the return has finished, which mirrors TouchBeginCall
    /// hiding it.
    /// </summary>
    void DidBackToStart(Transform tr)
    {
        if (shadow)
        {
            shadow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the shadow and moves the whole hierarchy to dragSortLayerName while the object is
    /// held. WillBackToStart reverses both.
    /// </summary>
    void TouchBeginCall(Transform tr)
    {
        if (shadow)
        {
            shadow.gameObject.SetActive(false);
        }

        if (dragSortLayerName.Length > 0)
        {
            ChangeSortLayerName(transform, dragSortLayerName, true);
        }
    }
    void TouchEndCall(Transform tr)
    {

    }
    void TouchMoveCall(Transform tr)
    {
        CheckDistanceToTarget();
    }

    void CheckDistanceToTarget()
    {
        //检查当前和目标位置的距离，计算当前的倾倒角度
        Vector2 _currentPosition = transform.position;
        //目标坐标和起点坐标的距离-拖到多少距离的时候会倾倒
        float d_fromStartToTarget = (_moveTargetPosition - new Vector2(transform.GetComponent<TouchMoveEvent>().startPosition.x, transform.GetComponent<TouchMoveEvent>().startPosition.y)).magnitude;
        //当前位置和目标位置的距离
        float d_current = (_moveTargetPosition - _currentPosition).magnitude-1f;

        // The ratio is 1 minus the remaining distance (less 1 unit) over the start-to-target
        // distance. For example, starting 5 from the target and now 3 away gives 1 - 2/5 = 0.6.
        // With rotations 0 and 90 that is a 54 degree tilt, and pouring begins.
        float ratio = 0; //当前位置和目标坐标的比例

        float _resultLocalRotatoZ = 0;//结果的角度
        //计算当前旋转的角度
        float ratioSource_current = 1-d_current / d_fromStartToTarget;

        // Clamping holds the tilt at the start angle when the object is dragged farther away than
        // its start, and at the pour angle once it is within 1 unit of the target.
        ratioSource_current = Mathf.Clamp(ratioSource_current, 0f, 1f);

        ratio = ratioSource_current;

        _resultLocalRotatoZ = _startLocalRotationZ + (pourLocalRotationZ - _startLocalRotationZ) * ratio;

        transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, _resultLocalRotatoZ));

        //开始倾倒
        if (ratio >= 0.6)
        {
            // Destroying the touch component ends dragging for good, so no later move or
            // back-to-start can interrupt the pour. The rotation then snaps to the full pour
            // angle.
            Destroy(_touch);
            transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, pourLocalRotationZ));
            MoveToPourPosition();
        }
    }

    /// <summary>
    /// The 0.5 s move must finish before PourStart runs.
    /// </summary>
    void MoveToPourPosition()
    {
        //移动到倾倒开始的坐标处
        transform.DOMove(_pourTargetPosition, 0.5f).OnComplete(delegate {
            PourStart();
        });
        
    }
    /// <summary>
    /// Plays the sound and fires pourStartEvent at once, starts the bowl fade 0.2 s in, and
    /// schedules PourWillDone after pourDuration. Both are invoked by name, so renaming those
    /// methods silently stops them.
    /// </summary>
    void PourStart()
    {
        if(pourEffectClip != null)
        {
            AudioManager.Instance.PlaySoundEffect(pourEffectClip);
        }
        pourStartEvent.Invoke(transform);

        Invoke("InBowlFadeIn", 0.2f);

        //开始倾倒
        Invoke("PourWillDone", pourDuration);

        if (particleTransform)
        {
            particleTransform.gameObject.SetActive(true);
        }
    }
    void InBowlFadeIn()
    {
        if(inBowlThing)
        {
            var sprRender = inBowlThing.GetComponent<SpriteRenderer>();
            if(sprRender)
            {
                // Fading over pourDuration minus the 0.2 s delay makes the fade end when
                // PourWillDone fires. It only shows if the sprite starts out transparent.
                sprRender.DOFade(1, pourDuration - 0.2f);
            }            
        }
    }
    void PourWillDone()
    {
        // Euler z is compared with the start angle using a 0.01 tolerance. If the object is
        // already back, PourDidDone runs at once instead of after the 0.2 s rotation.
        if(Mathf.Abs(transform.localRotation.eulerAngles.z - _startLocalRotationZ) > 0.01f)
        {
            transform.DOLocalRotate(new Vector3(0f, 0f, _startLocalRotationZ), 0.2f).OnComplete(delegate {
                PourDidDone();
            });
        }
        else
        {
            PourDidDone();
        }
        
        

        if (particleTransform)
        {
            Destroy(particleTransform.gameObject);
        }

        pourWillDoneEvent.Invoke(transform);

    }
    /// <summary>
    /// Slides the object to world x 7.5 over 0.5 s. pourDidDoneEvent fires as the slide begins, not
    /// when it ends.
    /// </summary>
    void PourDidDone()
    {
        //倾倒结束-往右边移除把盒子移除掉
        transform.DOMoveX(7.5f, 0.5f).OnComplete(delegate {
            
        });

        pourDidDoneEvent.Invoke(transform);
    }

    /// <summary>
    /// Sets the sorting layer on this transform's SpriteRenderer and on the Renderer of its
    /// ParticleSystem, then on every descendant when recursive is true. Children always recurse
    /// with true, so only the top call's flag matters.
    /// </summary>
    void ChangeSortLayerName(Transform tr,string newSortLayerName,bool recursive = true)
    {
        var render = tr.GetComponent<SpriteRenderer>();
        if (render)
        {
           
            render.sortingLayerName = newSortLayerName;
        }
        var particaleSystem = tr.GetComponent<ParticleSystem>();
        if(particaleSystem)
        {
            var renderParticle= particaleSystem.GetComponent<Renderer>();
            if(renderParticle)
            {
                renderParticle.sortingLayerName = newSortLayerName;
            }
        }

        if (!recursive)
            return;
        foreach (Transform child in tr)
        {
            ChangeSortLayerName(child, newSortLayerName,true);
        }
    }
}
