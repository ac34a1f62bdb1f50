// Replacement for NGUI's input-side components used by src: UIButtonColor/UIButton (state colours, onClick list),
// UIToggle (grouped toggles), UIScrollBar, UIEventTrigger (event lists) and UICamera (the UI camera).
// Nothing raycasts here: a click, hover, press or drag is the message the start sends to the object (UICamera's part).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    /// <summary>Object whose UIWidget is coloured by the state; this object when null.</summary>
    public GameObject tweenTarget;
    public Color hover = new Color(0.9f, 0.8f, 0.6f, 1f);
    public Color pressed = new Color(0.7f, 0.65f, 0.5f, 1f);
    public Color disabledColor = Color.gray;

    Color mDefaultColor = Color.white;
    bool mDefaultSet;
    State mState = State.Normal;

    /// <summary>The Normal colour; taken from the target widget's colour when first needed unless set.</summary>
    public Color defaultColor
    {
        get
        {
            if (!mDefaultSet)
            {
                UIWidget w = TargetWidget();
                if (w != null)
                {
                    mDefaultColor = w.color;
                    mDefaultSet = true;
                }
            }
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mDefaultSet = true;
        }
    }

    /// <summary>Enters the state and gives the target widget that state's colour (at once, whether instant or
    /// not).</summary>
    public void SetState(State state, bool instant)
    {
        Color normal = defaultColor;
        mState = state;
        UIWidget w = TargetWidget();
        if (w == null)
        {
            return;
        }
        switch (state)
        {
            case State.Hover: w.color = hover; break;
            case State.Pressed: w.color = pressed; break;
            case State.Disabled: w.color = disabledColor; break;
            default: w.color = normal; break;
        }
    }

    UIWidget TargetWidget()
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        return go.GetComponent<UIWidget>();
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>UICamera's click message: runs the onClick delegates.</summary>
    void OnClick() => EventDelegate.Execute(onClick);
}

public class UIToggle : MonoBehaviour
{
    /// <summary>Toggles sharing a non-zero group on active objects are exclusive: turning one on turns the
    /// others off.</summary>
    public int group;
    /// <summary>Value taken at Start when nothing set the value before.</summary>
    public bool startsActive;
    /// <summary>Executed whenever the value changes (for the toggle turned on and for each one turned off).</summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mValueSet;

    public bool value
    {
        get { return mIsActive; }
        set { Set(value, true); }
    }

    void Start()
    {
        if (!mValueSet && startsActive)
        {
            Set(true, false);
        }
    }

    /// <summary>UICamera's click message: a click turns the toggle over; one of a group stays on.</summary>
    void OnClick()
    {
        if (group == 0 || !value) value = !value;
    }

    public void Set(bool state, bool notify)
    {
        mValueSet = true;
        if (mIsActive == state)
        {
            return;
        }
        mIsActive = state;
        if (state && group != 0)
        {
            foreach (UIToggle other in EngineLoop.Live<UIToggle>())
            {
                if (other != this && other.enabled && other.group == group && other.mIsActive)
                {
                    other.Set(false, notify);
                }
            }
        }
        if (notify)
        {
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>The toggle that is on in the group, among enabled toggles on active objects; null if none.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle t in EngineLoop.Live<UIToggle>())
        {
            if (t.enabled && t.group == group && t.mIsActive)
            {
                return t;
            }
        }
        return null;
    }
}

public class UIScrollBar : MonoBehaviour
{
    /// <summary>Executed on every assignment of value, changed or not.</summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float mValue;

    /// <summary>Scroll position, 0 to 1.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onHoverOver = new List<EventDelegate>();
    public List<EventDelegate> onHoverOut = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
    public List<EventDelegate> onDragStart = new List<EventDelegate>();
    public List<EventDelegate> onDragEnd = new List<EventDelegate>();
    public List<EventDelegate> onDragOver = new List<EventDelegate>();
    public List<EventDelegate> onDragOut = new List<EventDelegate>();
    public List<EventDelegate> onDrag = new List<EventDelegate>();

    /// <summary>UICamera's click message.</summary>
    void OnClick() => EventDelegate.Execute(onClick);

    /// <summary>UICamera's pointer messages: hover, press and release, selection, and a drag's start, passing over,
    /// leaving and end.</summary>
    void OnHover(bool isOver) => EventDelegate.Execute(isOver ? onHoverOver : onHoverOut);
    void OnPress(bool pressed) => EventDelegate.Execute(pressed ? onPress : onRelease);
    void OnSelect(bool selected) { if (selected) EventDelegate.Execute(onSelect); }
    void OnDragStart() => EventDelegate.Execute(onDragStart);
    void OnDragOver(GameObject dragged) => EventDelegate.Execute(onDragOver);
    void OnDragOut(GameObject dragged) => EventDelegate.Execute(onDragOut);
    void OnDragEnd() => EventDelegate.Execute(onDragEnd);
}

public class UICamera : MonoBehaviour
{
    /// <summary>The Camera of the first enabled UICamera on an active object; null when there is none.</summary>
    public static Camera currentCamera
    {
        get
        {
            foreach (UICamera ui in EngineLoop.Live<UICamera>())
            {
                if (ui.enabled)
                {
                    Camera cam = ui.GetComponent<Camera>();
                    if (cam != null)
                    {
                        return cam;
                    }
                }
            }
            return null;
        }
    }
}
