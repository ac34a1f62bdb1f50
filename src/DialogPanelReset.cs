using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogPanelReset : MonoBehaviour
{
    public GameObject[] DialogPanels;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void startPanelReset()
    {
        // Started by name, so resetPanels must keep this exact name.
        StartCoroutine("resetPanels");
    }
    /// <summary>
    /// Waits one second, then hides every direct child of each panel; the panels themselves stay
    /// active.
    /// </summary>
    public IEnumerator resetPanels()
    {
        // The one-second delay lets anything still showing finish before the children are hidden.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < DialogPanels.Length; i++)
        {
            for (int j = 0; j < DialogPanels[i].transform.childCount; j++)
            {
                DialogPanels[i].transform.GetChild(j).gameObject.SetActive(false); 
            }
        }
    }
}
