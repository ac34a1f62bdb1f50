using UnityEngine;

/// <summary>
/// Menu button click sound; menu scripts find it by the name "menuclick".
/// </summary>
public class menuclick : MonoBehaviour
{
    public void Click()
    {
        GetComponent<AudioSource>().Play();
    }
}
