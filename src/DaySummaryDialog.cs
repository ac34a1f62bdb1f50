using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-day summary on the "SummaryDialog" canvas: the money made today from fishing, farming
/// and mining, and their total.
/// </summary>
public class DaySummaryDialog : MonoBehaviour
{
    public Text fishText;
    public Text farmText;
    public Text mineText;
    public Text totalText;

    public void showdata(float fish, float farm, float mine)
    {
        fishText.text = fish.ToString("C", GameManager.frenchCulture);
        farmText.text = farm.ToString("C", GameManager.frenchCulture);
        mineText.text = mine.ToString("C", GameManager.frenchCulture);
        totalText.text = (fish + farm + mine).ToString("C", GameManager.frenchCulture);

        // The tallies are per day, so they start again from zero once they have been shown.
        if (Playeritem.intance)
        {
            Playeritem.intance.ItemClear();
        }
    }

    /// <summary>The player closes the summary to go on: it hides, the black screen of the sleep lifts and time
    /// runs again. Time starts after the lift, so a close made during the sleep's fade to black is not
    /// undone when that fade stops time.</summary>
    public void close()
    {
        GetComponent<Canvas>().enabled = false;
        StartCoroutine(lift());
    }

    IEnumerator lift()
    {
        yield return StartCoroutine(GameManager.intance.m_blackScreenCover.FadeOut());
        Time.timeScale = 1;
    }
}
