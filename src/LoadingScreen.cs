/*
 * Each frame copies the save system's current async load progress to a slider, and shows the
 * slider full when no operation is running or it is done.
 */
using UnityEngine;
using PixelCrushers;

public class LoadingScreen : MonoBehaviour
{
    public UnityEngine.UI.Slider progressSlider;

    void Update()
    {
        if (progressSlider == null) return;
        if (SaveSystem.currentAsyncOperation != null && !SaveSystem.currentAsyncOperation.isDone)
        {
            progressSlider.value = SaveSystem.currentAsyncOperation.progress;
        }
        else
        {
            progressSlider.value = 1;
        }
    }
   
}
