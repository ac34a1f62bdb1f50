/*
 * Steps a scroll bar forward and back in fractions of a parent's child count, and enables or
 * disables the next and previous buttons to match whether the bar sits at either end.
 */
using UnityEngine;

public class ScrollViewNavigator : MonoBehaviour
{
    public UIScrollBar scrollBar;
    public Transform _parrent;
    public UIButton nextBtn;
    public UIButton prevBtn;
    public int scrollItem = 1;
    
    int itemsCount
    {
        get
        {
            return _parrent.childCount;
        }
    }

    float scrollAmount
    {
        get
        {
            // One child is one equal share of the 0..1 range: 4 children give 0.25; no children
            // give infinity, so Next clamps straight to 1.
            return 1f / itemsCount;
        }
    }
    


    void Start()
    {
        
        EventDelegate.Add(scrollBar.onChange, delegate 
        {
            // Clamp in Next and Prev returns the bound itself, so stepping past an end lands
            // exactly on 0 or 1 here.
            if (scrollBar.value == 0f)
            {
                nextBtn.GetComponent<Collider>().enabled = true;
                prevBtn.GetComponent<Collider>().enabled = false;
                nextBtn.SetState(UIButtonColor.State.Normal, true);
                prevBtn.SetState(UIButtonColor.State.Disabled, true);
            }
            
            else if (scrollBar.value == 1f)
            {
                nextBtn.GetComponent<Collider>().enabled = false;
                prevBtn.GetComponent<Collider>().enabled = true;
                nextBtn.SetState(UIButtonColor.State.Disabled, true);
                prevBtn.SetState(UIButtonColor.State.Normal, true);
            }
            
            else
            {
                nextBtn.GetComponent<Collider>().enabled = true;
                prevBtn.GetComponent<Collider>().enabled = true;
                nextBtn.SetState(UIButtonColor.State.Normal, true);
                prevBtn.SetState(UIButtonColor.State.Normal, true);
            }
        });
        
        scrollBar.value = 0;
        Prev();
    } 

    public void Next()
    {
        // scrollItem multiplies the step: 4 children with scrollItem 2 move 0.5 per call.
        scrollBar.value = Mathf.Clamp(scrollBar.value + (scrollAmount * scrollItem), 0, 1f);
    }

    public void Prev()
    {
        scrollBar.value = Mathf.Clamp(scrollBar.value - (scrollAmount * scrollItem), 0, 1f);
    }

}
