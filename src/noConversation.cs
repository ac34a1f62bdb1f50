/*
 * When used, waits until the end of the frame and, if no Dialogue System conversation is active
 * then, enables myTrigger set to fire on use.
 */
using UnityEngine;
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine.Events;

public class noConversation : MonoBehaviour
{

    public DialogueSystemTrigger myTrigger;

    public UnityEvent fallbackEvent = new UnityEvent();

    public void OnUse(Transform actor)

    {
        StartCoroutine(DoSomethingIfNoConversation());
    }


    IEnumerator DoSomethingIfNoConversation()
    {                       
        // Checking after the frame ends also counts a conversation started later in the same
        // frame.
        yield return new WaitForEndOfFrame();
        if (!DialogueManager.isConversationActive)
        {
            Debug.Log("Love is sweet");
            myTrigger.enabled = true;
            myTrigger.trigger = DialogueSystemTriggerEvent.OnUse;
        }
    }

    public void updateConversationTrigger()
    {
        myTrigger.enabled = true;
    }
}
