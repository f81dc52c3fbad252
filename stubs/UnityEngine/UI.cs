// Stand-in for Unity's UnityEngine: not Unity itself. UI, audio and video as state only.
using System.Collections.Generic;

namespace UnityEngine
{
    // a UI object's transform; its anchored position is its local position in the parent's rectangle
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        internal override Component copy_for(GameObject go)
        {
            var t = (RectTransform)base.copy_for(go);
            t.sizeDelta = sizeDelta;
            t.pivot = pivot;
            return t;
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float started = float.NaN, from;
        public bool isPlaying => !float.IsNaN(started) && (loop || clip == null || time < clip.length);
        // seconds into the clip, running with unscaled time as sound does
        public float time
        {
            get => float.IsNaN(started) ? from : from + Time.unscaledTime - started;
            set { from = value; if (!float.IsNaN(started)) started = Time.unscaledTime; }
        }
        public void Play() => started = Time.unscaledTime;
        public void Stop()
        {
            started = float.NaN;
            from = 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        // Unity keeps the amount shown between 0 and 1
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public long frame;
        public ulong frameCount;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; } = new EventSystem();
        // no UI is under the pointer: nothing is drawn
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.Animations
{
    // no constraint of Unity's is used: the namespace only has to exist
    internal static class none { }
}
