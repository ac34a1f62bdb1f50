// Replacement for NGUI's EventDelegate: a callback kept in the List<EventDelegate> event lists of the NGUI widgets,
// and the helpers that add to and run those lists.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [NonSerialized] Callback mCallback;
    [UnityEngine.SerializeField] UnityEngine.MonoBehaviour mTarget;
    [UnityEngine.SerializeField] string mMethodName;

    // For the engine's copy of serialized fields (Instantiate); the callback, a runtime delegate, is not copied, a
    // target and method name are.
    EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>A delegate kept as a prefab or scene serializes it, by target and method name: an Instantiate copy
    /// calls the copy's target.</summary>
    public EventDelegate(UnityEngine.MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Runs the callback; false when there is none.</summary>
    public bool Execute()
    {
        if (mCallback == null && mTarget != null)
        {
            mTarget.GetType().GetMethod(mMethodName, Type.EmptyTypes).Invoke(mTarget, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null);
            return true;
        }
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    /// <summary>Appends a new delegate for the callback to the list and returns it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>Runs every delegate in the list, in order. The list is copied first, so handlers may clear or add
    /// to it; delegates added while it runs wait for the next execution.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
