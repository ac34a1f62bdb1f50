/*
 * Shows a hover info panel for an inventory box holding a quest item: the box's first child must
 * carry questItemInfo, whose text and the child's name fill the shared labels, and turnOffInfoBox
 * hides the panel again.
 */
using System.Collections.Generic;
using UnityEngine;

public class questItemBox : MonoBehaviour
{
    public GameObject infoBox;
    public UILabel infoText;
    public UILabel infoTitle;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnMouseEnter()
    {
        Debug.Log("Working");
        if (transform.GetChild(0).GetComponent<questItemInfo>())
        {

            infoBox.SetActive(true);
            Debug.Log(transform.position.y);
            infoBox.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            infoText.text = transform.GetChild(0).GetComponent<questItemInfo>().itemInfo;
            infoTitle.text = transform.GetChild(0).gameObject.name;


        }
    }
    public void updateInfoBox()
    {

        // Unlike OnMouseEnter, this checks for a child first, since GetChild(0) throws on an empty
        // box.
        if (transform.childCount>0)
        {
            if (transform.GetChild(0).GetComponent<questItemInfo>())
            {

                infoBox.SetActive(true);
            
                infoBox.transform.position = new Vector3(transform.position.x, transform.position.y+.3f, transform.position.z);
                infoText.text = transform.GetChild(0).GetComponent<questItemInfo>().itemInfo;
                // Instantiated copies are named with a seven-character "(Clone)" suffix, which
                // this drops, so a copy named "Key(Clone)" shows as "Key".
                infoTitle.text = transform.GetChild(0).gameObject.name.Remove(transform.GetChild(0).gameObject.name.Length - 7);
            }
        }
    }
    public void turnOffInfoBox()
    {
        infoBox.SetActive(false);
    }
}
