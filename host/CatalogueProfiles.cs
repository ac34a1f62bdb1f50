// The profiles' prefabs: the Continue screen's profile entry:
// a button (continuebutton) over the MyButton with the profile's texts and the fill that grows while it is held
// down, its calls wired as the prefab wires them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Catalogue
{
    static void Profiles()
    {
        GameObject entry = Scenes.Make("PlayerEntry", typeof(RectTransform));
        GameObject button = Scenes.Make("Button", entry.transform, typeof(RectTransform), typeof(Button), typeof(continuebutton), typeof(EventTrigger));
        MyButton slot = Scenes.Fill(Scenes.Make("MyButton", button.transform, typeof(RectTransform), typeof(MyButton)).GetComponent<MyButton>());
        slot.fillImage.fillAmount = 0;
        continuebutton click = button.GetComponent<continuebutton>();
        (click.MyButton, click.buttonpress) = (slot, slot.playername);
        Scenes.Fill(click);
        button.GetComponent<Button>().onClick.AddPersistentListener(click, "buttonclick");
        foreach (var (pointer, call) in new[] { (EventTriggerType.PointerDown, "deleteFillStart"), (EventTriggerType.PointerUp, "deleteFillStop") })
        {
            var wired = new EventTrigger.Entry { eventID = pointer };
            wired.callback.AddPersistentListener(slot, call);
            button.GetComponent<EventTrigger>().triggers.Add(wired);
        }
        EngineLoop.RegisterResource("UI\\PlayerEntry", entry);   // built whole first: the prefab leaves the world with its children
    }
}
