// Replacement for NGUI's EventDelegate: a callback (a delegate, or a target MonoBehaviour and a method name)
// kept in the List<EventDelegate> event lists of the NGUI widgets, and the helpers that add to and run those lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [NonSerialized] Callback mCallback;
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;

    // For the engine's copy of serialized fields (Instantiate); the callback, a runtime delegate, is not copied.
    EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Calls the named method (no parameters, any visibility) on the target, as an inspector-wired
    /// delegate does.</summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Runs the callback; false when there is nothing to call (no callback, destroyed target or no such
    /// method).</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        MethodInfo method = null;
        for (Type t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == mMethodName && m.GetParameters().Length == 0)
                {
                    method = m;
                    break;
                }
            }
        }
        if (method == null)
        {
            return false;
        }
        object result;
        try
        {
            result = method.Invoke(mTarget, null);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
        if (result is IEnumerator routine)
        {
            mTarget.StartCoroutine(routine);
        }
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
