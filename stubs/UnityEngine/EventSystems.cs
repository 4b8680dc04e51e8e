// Part of the stand-in for the Unity engine: the event system, pointer events and their handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }
        /// <summary>Movement since the previous event of this press.</summary>
        public Vector2 delta { get; set; }
    }

    /// <summary>current is the most recently enabled event system still enabled.</summary>
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current => enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
        }
    }

    /// <summary>
    /// Delivers one pointer's events to the objects the host names, in Unity's order: down, begin
    /// drag, drag..., up, end drag, click. Each event goes to the nearest active object up the
    /// hierarchy with an enabled handler for it, and to every such handler on that object. Up goes
    /// to the object that took the down (or, without one, the click handler's object); drag events
    /// go to the drag handler's object found at the press; click fires when the press did not move
    /// and the click handler's object is the pressed one.
    /// </summary>
    public static class PointerDriver
    {
        static PointerEventData data;
        static GameObject pressed, clickTarget, dragTarget;
        static bool moved, dragging;

        public static void Press(GameObject go, Vector2 screenPos)
        {
            data = new PointerEventData(EventSystem.current) { position = screenPos };
            moved = dragging = false;
            pressed = Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            clickTarget = HandlerObject<IPointerClickHandler>(go);
            pressed = pressed ?? clickTarget;
            dragTarget = HandlerObject<IDragHandler>(go);
        }

        public static void MoveTo(Vector2 screenPos)
        {
            if (data == null)
            {
                return;
            }
            data.delta = screenPos - data.position;
            data.position = screenPos;
            if (!moved)
            {
                moved = true;
                if (dragTarget != null)
                {
                    dragging = true;
                    SendTo<IBeginDragHandler>(dragTarget, h => h.OnBeginDrag(data));
                    if (pressed != dragTarget)
                    {
                        // The press is handed over to the drag: the pressed object gets its up now.
                        SendTo<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                        pressed = null;
                    }
                }
            }
            if (dragging)
            {
                SendTo<IDragHandler>(dragTarget, h => h.OnDrag(data));
            }
        }

        public static void Release(Vector2 screenPos)
        {
            if (data == null)
            {
                return;
            }
            data.delta = screenPos - data.position;
            data.position = screenPos;
            SendTo<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (dragging)
            {
                SendTo<IEndDragHandler>(dragTarget, h => h.OnEndDrag(data));
            }
            if (!moved && pressed != null && clickTarget == pressed)
            {
                SendTo<IPointerClickHandler>(clickTarget, h => h.OnPointerClick(data));
            }
            data = null;
            pressed = clickTarget = dragTarget = null;
        }

        /// <summary>The pointer enters go: go and each of its parents get their enter handlers called.</summary>
        public static void Hover(GameObject go)
        {
            PointerEventData enter = new PointerEventData(EventSystem.current);
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                SendTo<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(enter));
            }
        }

        /// <summary>A tap on no object: nothing stays selected.</summary>
        public static void TapNothing()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> found = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return found;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.enabled))
                {
                    found.Add(c as T);
                }
            }
            return found;
        }

        static GameObject HandlerObject<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static void SendTo<T>(GameObject go, System.Action<T> call) where T : class
        {
            foreach (T h in Handlers<T>(go))
            {
                // As in Unity, a handler's exception is logged and the other handlers still run.
                try
                {
                    call(h);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }

        static GameObject Send<T>(GameObject go, System.Action<T> call) where T : class
        {
            GameObject target = HandlerObject<T>(go);
            SendTo(target, call);
            return target;
        }
    }
}
