// Part of the stand-in for the Unity engine: the UI components (data only; nothing is drawn).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        /// <summary>The camera a Screen Space - Camera canvas maps through (null: overlay, screen pixels).</summary>
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        /// <summary>A null camera is a Screen Space - Overlay canvas: world units are screen pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>Where the ray through the screen point meets the rect's plane; false when it does not.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float facing = Vector3.Dot(ray.direction, normal);
            float distance = Mathf.Abs(facing) < 1e-6f ? -1f : Vector3.Dot(rect.position - ray.origin, normal) / facing;
            worldPoint = distance >= 0f ? ray.GetPoint(distance) : Vector3.zero;
            return distance >= 0f;
        }

        /// <summary>The screen point in the rect's local space (pixels from its pivot).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
    }

    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>A pointer press on it selects it (EventSystem.currentSelectedGameObject).</summary>
    public class Selectable : MonoBehaviour, IPointerDownHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>Runs onClick when the button is active and enabled.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        /// <summary>
        /// 0 shows the bottom of the content, 1 its top (the ScrollRect's own rect is the view and
        /// the content is its child). Setting it moves the content vertically.
        /// </summary>
        public float verticalNormalizedPosition
        {
            set
            {
                float viewMin, viewSize, contentMin, contentSize;
                if (!Extents(out viewMin, out viewSize, out contentMin, out contentSize))
                {
                    return;
                }
                Vector3 p = content.localPosition;
                p.y += viewMin - value * (contentSize - viewSize) - contentMin;
                content.localPosition = p;
            }
        }

        // Vertical extents of the view and of the content in the view's space; a content shorter
        // than the view counts as view-sized around its pivot.
        bool Extents(out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            RectTransform view = transform as RectTransform;
            viewMin = viewSize = contentMin = contentSize = 0f;
            if (content == null || view == null)
            {
                return false;
            }
            viewMin = view.rect.yMin;
            viewSize = view.rect.height;
            float scale = content.localScale.y;
            contentSize = content.rect.height * scale;
            contentMin = content.localPosition.y + content.rect.yMin * scale;
            if (contentSize < viewSize)
            {
                contentMin -= (viewSize - contentSize) * content.pivot.y;
                contentSize = viewSize;
            }
            return true;
        }
    }
}
