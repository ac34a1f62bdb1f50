/*
 * Craftable recipe component that round-trips through JSON via CraftItemData. Loading a save
 * string copies the id, type, icon, ingredients and craft time onto the item, then refreshes the
 * icon shown in its child sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Ingredient
{
    public string Id;
    public string Type;
    public int quantity;
}
public class CraftItem : MonoBehaviour {
    public string Id { get; set; }
    public string Type { get; set; }
    public string Icon;
    public List<Ingredient> ingradients;
    public int craftMinutes;
    public int craftHours;

    private void updateUIView()
    {
        if (GetComponentInChildren<UI2DSprite>() != null)
        {
            Sprite icon;
            Sprite[] romanSet = Resources.LoadAll<Sprite>("Crafting/emeralds");
            // Icon picks the sprite in three ways. An empty Icon loads the Id under Crafting, and
            // a name without "emeralds" is loaded by that name. Otherwise the number after the
            // first underscore indexes the emeralds sheet, so "emeralds_3" shows romanSet[3].
            if (Icon == string.Empty)
                icon = Resources.Load<Sprite>("Crafting/" + Id);
            else if (!Icon.Contains("emeralds"))
                icon = Resources.Load<Sprite>("Crafting/" + Icon);
            else
                icon = romanSet[int.Parse(Icon.Split('_')[1])];
            GetComponentInChildren<UI2DSprite>().sprite2D = icon;
        }
    }

    public string getSaveString()
    {
        CraftItemData d = new CraftItemData { Id = this.Id, Type = this.Type, ingradients = ingradients, Icon = Icon, craftHours = craftHours, craftMinutes = craftMinutes };
        return JsonUtility.ToJson(d);
    }

    public void setSavaString(string s)
    {
        CraftItemData d = JsonUtility.FromJson<CraftItemData>(s);
        this.Type = d.Type;
        this.Id = d.Id;
        Icon = d.Icon;
        ingradients = d.ingradients;
        craftHours = d.craftHours;
        craftMinutes = d.craftMinutes;
        updateUIView();
    }
}
