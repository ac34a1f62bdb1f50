using UnityEngine;

public class removeobject : MonoBehaviour
{


    

    // Use this for initialization
    void Start()
    {
        // Runs once when this object starts and needs a MainMenu in the scene.
        FindObjectOfType<MainMenu>().toogleMainMenu();
           
    }




    // Update is called once per frame
    void Update()
    {


    }
}
