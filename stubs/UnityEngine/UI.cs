// Stand-in for Unity's uGUI (UnityEngine.UI) with RectTransform and UIBehaviour: Text, Image, Button, Slider,
// Toggle, Dropdown and ScrollRect keep their values as Unity does and raise their UnityEvents on change; EventTrigger
// runs the calls a scene wires to a pointer going down on or up from its object.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    // A Transform with a rectangle: anchoredPosition is the pivot's offset from the anchor point, here
    // the local x/y (anchors and pivot at the parent's reference point).
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = Vector2.zero;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>
    /// Only these two trigger types exist here, and they keep Unity's values 2 and 3; Unity's enum
    /// has more, such as pointer enter, exit and click.
    /// </summary>
    public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

    public class BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// These handlers take BaseEventData here, where Unity's take PointerEventData; nothing in
        /// this stub calls them, while Unity's event system calls them on pointer input.
        /// </summary>
        public virtual void OnPointerDown(BaseEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(BaseEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers)
                if (entry.eventID == id) entry.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Unity keeps the fill in [0, 1].
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        /// <summary>
        /// Nothing here raises onClick or reads interactable; in Unity, a click or submit on an
        /// active, interactable button invokes this event.
        /// </summary>
        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // Changing a limit re-clamps the current value (and notifies if that moves it), as in Unity.
        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        protected virtual void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get { return m_CaptionImage; } set { m_CaptionImage = value; RefreshShownValue(); } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // As in Unity at play time: an unchanged value, or a dropdown without options, ignores the set;
        // otherwise the index is clamped to the options, the caption refreshed and listeners told.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            // A stored index outside the options gives an empty caption and no image here; Unity
            // clamps the index into the options and shows that entry.
            OptionData data = m_Options.Count > 0 && m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (m_CaptionText != null)
            {
                m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
            }
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
            {
                m_Options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }

    // Vertical scrolling of content inside the viewport (or this rect): 1 shows the top, 0 the bottom.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        float m_Normalized = 1f;

        float HiddenHeight
        {
            get
            {
                RectTransform view = viewport != null ? viewport : transform as RectTransform;
                float viewHeight = view != null ? view.sizeDelta.y : 0f;
                return content != null ? content.sizeDelta.y - viewHeight : 0f;
            }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = HiddenHeight;
                // When the content fits inside the view, this returns the last value set (1 at
                // start); Unity instead gives 0 or 1 depending on where the content's bottom lies
                // against the view's.
                if (content == null || hidden <= 0f)
                {
                    return m_Normalized;
                }
                return Mathf.Clamp01(1f - content.anchoredPosition.y / hidden);
            }
            set
            {
                m_Normalized = Mathf.Clamp01(value);
                float hidden = HiddenHeight;
                if (content != null)
                {
                    Vector2 p = content.anchoredPosition;
                    content.anchoredPosition = new Vector2(p.x, hidden > 0f ? (1f - m_Normalized) * hidden : 0f);
                }
            }
        }
    }
}
