// Stand-in for the Unity engine's UI and event system (not the engine): components that keep their
// state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        /// <summary>
        /// The alpha is set at once and duration is ignored, unlike Unity, which fades over that
        /// time.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public bool fillClockwise = true;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<UnityAction> calls = new List<UnityAction>();
            public void AddListener(UnityAction call) => calls.Add(call);
            public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }

            // A copied button calls the copies of the components its original called.
            internal ButtonClickedEvent CopyFor(Dictionary<Object, Object> map)
            {
                var copy = new ButtonClickedEvent();
                foreach (UnityAction call in calls)
                    copy.calls.Add(call.Target is Object t && map.TryGetValue(t, out Object mapped)
                        ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), mapped, call.Method)
                        : call);
                return copy;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
