// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the event system
// (UnityEngine.EventSystems): controls hold what they show, and a press from Input reaches the
// pointer handlers of the object pressed or its nearest parent that has one. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_listCall = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_listCall.Add(call);
        public void RemoveListener(UnityAction call) => m_listCall.Remove(call);
        public void Invoke()
        {
            foreach (var call in m_listCall.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_listCall = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_listCall.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_listCall.Remove(call);
        public void Invoke(T0 arg0)
        {
            foreach (var call in m_listCall.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }

    /// <summary>
    /// Hands Input's press on a UI object to its pointer-down handlers on the press frame and to
    /// its click handlers on the release frame.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public bool IsPointerOverGameObject(int pointerId)
        {
            // pointerId is ignored, and only a held press that began on a UI object counts, unlike
            // Unity, which reports whether that pointer is over any UI object, hover included.
            return Input.m_pressUI != null && Input.touchCount > 0;
        }

        private void Awake()
        {
            current = this;
        }

        private void Update()
        {
            var target = Input.m_pressUI;
            if (target != null && Input.GetMouseButtonDown(0))
            {
                __Execute<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
            }
            // The click goes to the pressed object whatever lies under the release; Unity sends a
            // click only when the release is over the object that was pressed.
            if (target != null && Input.GetMouseButtonUp(0))
            {
                Input.m_pressUI = null;
                __Execute<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData()));
            }
        }

        /// <summary>
        /// An inactive object takes nothing; disabled behaviours are passed over.
        /// </summary>
        private static void __Execute<T>(GameObject target, Action<T> action)
        {
            for (var tran = target.transform; target.activeInHierarchy && tran != null; tran = tran.parent)
            {
                var list = tran.gameObject.m_listComponent.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
                if (list.Count > 0)
                {
                    list.ForEach(action);
                    return;
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>
        /// Sizes the rect to the sprite's texture.
        /// </summary>
        public void SetNativeSize()
        {
            __SetNativeSize();
        }

        private void __SetNativeSize()
        {
            // Unity sizes from the sprite's rect and its pixels per unit, not from the whole
            // texture, and it also sets anchorMax to anchorMin.
            if (sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Setting isOn to another value raises onValueChanged; a click flips it.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool m_isOn;

        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (m_isOn != value)
                {
                    m_isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// This is a plain field here: setting it neither clamps it to a range nor raises an event,
        /// unlike Unity's Slider.value.
        /// </summary>
        public float value;
    }
}
