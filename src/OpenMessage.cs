using UnityEngine;

/// <summary>
/// Shows Message as a toast when the player right-clicks this object within reach.
/// </summary>
public class OpenMessage : MonoBehaviour
{

    [TextArea]
    public string Message;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnMouseOver()
    {
        // GetMouseButton is true every frame the button is held, so this repeats while held over
        // the collider.
        if (Input.GetMouseButton(1))
        {
            Vector2 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 Characterpos = Player.intance.transform.position;

            // The click sound plays even when the player is too far away for the message.
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
            // Range is 3 world units between the cursor and the player.
            if (Vector2.Distance(mousepos, Characterpos) < 3f)
            {
                MessageToast.intance.showToast(Message, 2, 0.5f, 0.25f);
            }
        }
    }



    // Update is called once per frame
    void Update()
    {

    }




}
