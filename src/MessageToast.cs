/*
 * Shows toast messages that type out one character at a time, stay for showTime seconds, then
 * erase from the end. Each showToast starts its own coroutine; one started while a toast is
 * visible waits until the label is hidden, then half a second more.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MessageToast : MonoBehaviour {

    public static MessageToast intance;
    public UILabel messageLebel;

    // Use this for initialization
    void Start () {
        messageLebel.gameObject.SetActive(false);
        intance = this;
    }
	
    public void showToast(string messageText,float showTime = 2,float openTime = 0.5f,float closeTime = 0.25f)
    {
        StartCoroutine(showingToast(messageText, showTime,openTime,closeTime));
    }

    IEnumerator showingToast(string messageText, float showTime, float openTime, float closeTime)
    {
        if (messageLebel.gameObject.activeSelf)
        {
            yield return new WaitUntil(delegate ()
            {
                return !messageLebel.gameObject.activeSelf;
            });
            yield return new WaitForSeconds(0.5f);
        }

        messageLebel.gameObject.SetActive(true);
        // Text is wrapped at 45 characters before the timing is worked out, so per-character
        // delays use the wrapped length.
        messageText = WrapText(messageText, 45);
        messageLebel.text = string.Empty;
        // openTime is spread over the characters: 0.5 seconds over 50 characters waits 0.01
        // seconds per step.
        float delay = openTime / messageText.Length; 

        for (int i = 1; i < messageText.Length; i++)
        {
            messageLebel.text = messageText.Substring(0, i);
            yield return new WaitForSeconds(delay);
        }

        yield return new WaitForSeconds(showTime);

        delay = closeTime / messageText.Length;

        for (int i = (messageText.Length -1); i > 0; i--)
        {
            messageLebel.text = messageText.Substring(0, i);
            yield return new WaitForSeconds(delay);
        }
        messageLebel.gameObject.SetActive(false);

    }

    string WrapText(string sentence, int columnWidth)
    {

        //Break the string down into individual words.
        string[] words = sentence.Split(' ');

        //Var to track each word as we build each line.
        string line = string.Empty;

        StringBuilder newWord = new StringBuilder();

        foreach (string word in words)
        {
            // A word starts a new line when the line so far plus the word would pass the width.
            // Example: width 10 and "aaaa bbbb cccc" give "aaaa bbbb " and then "cccc "; each word
            // keeps a trailing space.
            if ((line + word).Length > columnWidth)
            {
                newWord.AppendLine(line);
                line = string.Empty;
            }
            line += string.Format("{0} ", word);
        }

        if (line.Length > 0)
        {
            //Add the remaining words onto the StringBuilder
            newWord.Append(line);
        }
        return newWord.ToString();

    }

}
