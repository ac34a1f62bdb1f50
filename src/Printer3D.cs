/*
 * A 3D printer object: its secondary action plays the open sound and opens the printer UI at its
 * position. Its items array is saved and restored as the items of a DataChest in JSON.
 */
using UnityEngine;
using UnityEngine.UI;

public class Printer3D : BasicObject
{

    public string[] items;
    private void Start()
    {
        // Shifts the object half a unit on x and y, so local (2, 3) becomes (2.5, 3.5).
        transform.localPosition += new Vector3(0.5f, 0.5f, 0);
    }

    public override void secondryAction(string actiondetail = "")
    {
        print("====Open printer UI");
        GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
        OpenPrinter3dUI();
    }

    private void OpenPrinter3dUI()
    {
        
            Printer3DUI.instance.OpenPrinterUI(transform.position);
        
    }
    public override string getSaveString()
    {

        if (items == null || items.Length <= 0)
        {
            // A null or empty array is saved as 21 slots, all null.
            items = new string[21];
        }


       
        return JsonUtility.ToJson(new DataChest() {items=items });
    }
    public override void setSavaString(string s)
    {
        DataChest saveItems = JsonUtility.FromJson<DataChest>(s);
        items = saveItems.items;
    }
}
