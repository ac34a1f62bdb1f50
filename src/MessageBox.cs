/*
 * When a collider tagged "Player" hits this object's 2D collider, ChatDialoagUIManager opens this
 * list's first dialogue entry.
 */
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class MessageBox : MonoBehaviour
{
    public List<DataDialoag> dialoagList;
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            ChatDialoagUIManager.intance.openChatDialoag(0, dialoagList);

        }
    }
}
