using System;
using UnityEngine;

/// <summary>
/// Teleport map menu. A portal (Teleport2) opens it, and its TeleportScenc entries or the main
/// menu close it again; the panel fades with a TweenAlpha like MapGPS.
/// </summary>
public class Mapgpsmenu : MonoBehaviour
{
    public Boolean isopen;
    public Boolean isPlaying;
    public static Mapgpsmenu intance;

    void Awake()
    {
        if (intance == null)
        {
            intance = this;
        }
    }

    void Start()
    {
        EventDelegate.Add(GetComponent<TweenAlpha>().onFinished, onFinish);
    }

    public void toogleMapGPS()
    {
        // Ignored while the fade plays, so isopen stays in step with what is shown.
        if (isPlaying)
        {
            return;
        }
        isPlaying = true;
        isopen = !isopen;
        GetComponent<TweenAlpha>().Toggle();
    }

    public void onFinish()
    {
        isPlaying = false;
    }
}
