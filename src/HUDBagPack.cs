using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's backpack and hot bar. hudItems are the bag slots: the first bag from slot 0 takes
/// the types in HUDItem.firstBagTypes, the second bag from slot 14 takes every other type, and each
/// bag is open up to FirstBagSize / SecondBagSize slots. roundPenelItems are the tool slots. One
/// index selects a slot over both lists, bag slots first, then tools.
/// </summary>
public class HUDBagPack : MonoBehaviour
{
    public static HUDBagPack intance;

    /// <summary>
    /// Stack size of one slot.
    /// </summary>
    public const int BAG_MAX_LIMIT = 99;
    public const int SECOND_BAG_START = 14;
    public const int BAG_DEFAULT_SIZE = 7;
    /// <summary>
    /// Tools are prefabs under Resources "Tool\&lt;id&gt;"; a tool slot saves as "Tool &lt;id&gt;".
    /// </summary>
    public const string TOOL_TYPE = "Tool";
    /// <summary>
    /// The tools of a new game: the farming gun (FarmingTool: vacuum, plough, water), the pickage
    /// and the fishing rod. The fishing slot's object is named "Fishing", which Player and
    /// FishingTool look for.
    /// </summary>
    public static readonly string[] defaultTools = { "FarmingTool", "Pickage", "Fishing" };

    public List<HUDItem> hudItems = new List<HUDItem>();
    public List<HUDItem> roundPenelItems = new List<HUDItem>();
    public int FirstBagSize = BAG_DEFAULT_SIZE;
    public int SecondBagSize = BAG_DEFAULT_SIZE;
    /// <summary>
    /// Selected slot: 0..hudItems.Count-1 a bag slot, from hudItems.Count on a tool slot, -1 none.
    /// </summary>
    public int currentSelected = -1;
    /// <summary>
    /// Optional frame moved onto the selected slot.
    /// </summary>
    public Transform selectionFrame;

    static readonly KeyCode[] numberKeys =
    {
        KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5,
        KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0
    };

    bool isLoaded;
    string onHeadKey = string.Empty;
    int drawnFirstBagSize = -1;
    int drawnSecondBagSize = -1;

    /// <summary>
    /// The selected slot, empty or not; null when nothing is selected.
    /// </summary>
    public HUDItem currentHUDItemBagSelected
    {
        get
        {
            return slotAt(currentSelected);
        }
    }

    /// <summary>
    /// The selected slot when it holds an item or a tool, otherwise null. Using up the last item
    /// of the selected stack makes this null while the slot stays selected.
    /// </summary>
    public HUDItem currentSelectedHUDItem
    {
        get
        {
            HUDItem item = currentHUDItemBagSelected;
            if (item == null || (item.isTool ? !hasTool(item) : item.isEmpty))
            {
                return null;
            }
            return item;
        }
    }

    /// <summary>
    /// The selected tool of the round panel, or null when the selection is not a tool.
    /// </summary>
    public HUDItem currentRoundPenelItemSelected
    {
        get
        {
            HUDItem item = currentSelectedHUDItem;
            if (item == null || !item.isTool)
            {
                return null;
            }
            return item;
        }
    }

    string saveFilePath
    {
        get
        {
            // Same per-save folder as GridDataManager: <persistentDataPath>/<newgame>/HUDBagPack.ms
            return Application.persistentDataPath + Path.DirectorySeparatorChar + PlayerPrefs.GetString("newgame") + Path.DirectorySeparatorChar + "HUDBagPack.ms";
        }
    }

    void Awake()
    {
        if (intance == null)
        {
            intance = this;
        }
    }

    void Start()
    {
        int count = slotCount();
        for (int i = 0; i < count; i++)
        {
            HUDItem slot = slotAt(i);
            UIEventTrigger trigger = slot != null ? slot.GetComponent<UIEventTrigger>() : null;
            if (trigger == null)
            {
                continue;
            }
            int index = i;
            EventDelegate.Add(trigger.onClick, delegate ()
            {
                selectHUDItem(index);
            });
        }

        // A reset for a new game (GridDataManager, GameManager) may already have run; then the
        // old file is not read over it.
        if (!isLoaded)
        {
            LoadData();
        }
        refreshView();
    }

    void Update()
    {
        if (!GameManager.isMenuOpen && !GameManager.isGamePause && !(Player.intance != null && Player.intance.isShooting))
        {
            readSelectionInput();
        }
        updateOnHeadSprite();
        if (drawnFirstBagSize != FirstBagSize || drawnSecondBagSize != SecondBagSize)
        {
            UpdateUnloackedBagsBG();
        }
    }

    #region Adding items
    public bool addItemToHDU(string type, string id, int noOfItem, int quality = 0)
    {
        if (!addItem(type, id, noOfItem, quality))
        {
            return false;
        }
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
        {
            source.Play();
        }
        return true;
    }

    public bool addItemToHDUSlient(string type, string id, int noOfItem, int quality = 0)
    {
        return addItem(type, id, noOfItem, quality);
    }

    /// <summary>
    /// All or nothing: the items first top up open stacks of the same type, id and quality, then
    /// fill free slots of their bag in slot order. When they do not all fit nothing changes and
    /// false is returned, so the caller can throw them on the ground.
    /// </summary>
    bool addItem(string type, string id, int noOfItem, int quality)
    {
        if (noOfItem <= 0)
        {
            return true;
        }
        bool stackable = !HUDItem.NotStackable.Contains(type);

        int room = 0;
        List<HUDItem> stacks = new List<HUDItem>();
        List<HUDItem> freeSlots = new List<HUDItem>();
        for (int i = 0; i < hudItems.Count; i++)
        {
            HUDItem slot = hudItems[i];
            if (slot == null || slot.isTool || !isUnlocked(i))
            {
                continue;
            }
            if (slot.isEmpty)
            {
                if (isBagFor(i, type))
                {
                    freeSlots.Add(slot);
                    room += stackable ? BAG_MAX_LIMIT : 1;
                }
            }
            else if (stackable && slot.NoOfItem < BAG_MAX_LIMIT && slot.itemType.Equals(type) && slot.itemId.Equals(id) && slot.Quality == quality)
            {
                stacks.Add(slot);
                room += BAG_MAX_LIMIT - slot.NoOfItem;
            }
        }
        if (room < noOfItem)
        {
            return false;
        }

        int left = noOfItem;
        foreach (HUDItem slot in stacks)
        {
            int amount = Mathf.Min(left, BAG_MAX_LIMIT - slot.NoOfItem);
            slot.NoOfItem += amount;
            left -= amount;
            if (left == 0)
            {
                return true;
            }
        }
        foreach (HUDItem slot in freeSlots)
        {
            int amount = stackable ? Mathf.Min(left, BAG_MAX_LIMIT) : 1;
            slot.isTool = false;
            slot.itemType = type;
            slot.itemId = id;
            slot.NoOfItem = amount;
            slot.Quality = quality;
            left -= amount;
            if (left == 0)
            {
                break;
            }
        }
        return true;
    }

    bool isBagFor(int index, string type)
    {
        bool firstBag = HUDItem.firstBagTypes.Contains(type);
        return firstBag ? index < SECOND_BAG_START : index >= SECOND_BAG_START;
    }

    bool isUnlocked(int index)
    {
        return index < SECOND_BAG_START ? index < FirstBagSize : index < SECOND_BAG_START + SecondBagSize;
    }
    #endregion

    #region Selection
    /// <summary>
    /// Mouse wheel steps through the hot bar, number keys 1-9 and 0 pick its first ten entries:
    /// the tools first, then the open slots of the first and second bag.
    /// </summary>
    void readSelectionInput()
    {
        List<int> order = hotBarOrder();
        if (order.Count == 0)
        {
            return;
        }
        int position = order.IndexOf(currentSelected);
        float wheel = Input.GetAxis("Mouse ScrollWheel");
        if (wheel < 0)
        {
            selectHUDItem(order[(position + 1) % order.Count]);
        }
        else if (wheel > 0)
        {
            selectHUDItem(order[position <= 0 ? order.Count - 1 : position - 1]);
        }
        for (int i = 0; i < numberKeys.Length && i < order.Count; i++)
        {
            if (Input.GetKeyDown(numberKeys[i]))
            {
                selectHUDItem(order[i]);
            }
        }
    }

    List<int> hotBarOrder()
    {
        List<int> order = new List<int>();
        for (int i = 0; i < roundPenelItems.Count; i++)
        {
            HUDItem tool = roundPenelItems[i];
            if (tool != null && hasTool(tool))
            {
                order.Add(hudItems.Count + i);
            }
        }
        for (int i = 0; i < hudItems.Count; i++)
        {
            if (hudItems[i] != null && !hudItems[i].isTool && isUnlocked(i))
            {
                order.Add(i);
            }
        }
        return order;
    }

    void selectHUDItem(int index)
    {
        if (slotAt(index) == null)
        {
            return;
        }
        currentSelected = index;
        refreshView();
    }

    void updateOnHeadSprite()
    {
        HUDItem item = currentSelectedHUDItem;
        string key = (item == null || item.isTool) ? string.Empty : item.itemType + "\\" + item.itemId;
        if (key.Equals(onHeadKey))
        {
            return;
        }
        onHeadKey = key;
        setOnHeadSprite(key.Equals(string.Empty) ? null : itemSprite(item.itemType, item.itemId));
    }

    /// <summary>
    /// Shows the held item over the player's head; null clears it.
    /// </summary>
    public void setOnHeadSprite(Sprite sprite)
    {
        if (Player.intance != null && Player.intance.onHeadSprite != null)
        {
            Player.intance.onHeadSprite.sprite = sprite;
        }
        if (sprite == null)
        {
            onHeadKey = string.Empty;
        }
    }
    #endregion

    #region Tools
    /// <summary>
    /// Gives the listed default tools to the round panel slots and selects the first tool when
    /// nothing usable is selected.
    /// </summary>
    public void InitHudDefaultTool()
    {
        for (int i = 0; i < defaultTools.Length && i < roundPenelItems.Count; i++)
        {
            if (roundPenelItems[i] != null)
            {
                setupTool(roundPenelItems[i], defaultTools[i]);
            }
        }
        if (currentSelectedHUDItem == null && roundPenelItems.Count > 0)
        {
            currentSelected = hudItems.Count;
        }
        isLoaded = true;
        refreshView();
    }

    void setupTool(HUDItem slot, string id)
    {
        slot.isTool = true;
        slot.itemType = TOOL_TYPE;
        slot.itemId = id;
        slot.name = id;
        slot.NoOfItem = 1;
        UI2DSprite icon = slot.GetComponentInChildren<UI2DSprite>();
        if (icon != null)
        {
            // The slot keeps its own art when Resources has no picture for the tool.
            Sprite sprite = itemSprite(TOOL_TYPE, id);
            if (sprite != null)
            {
                icon.sprite2D = sprite;
            }
            icon.enabled = true;
        }
    }

    /// <summary>
    /// Runs the selected tool's primaryAction on the tile under the cursor. SpriteAnim calls it
    /// when the shoot animation started by a tool click has played through.
    /// </summary>
    public void performToolAction()
    {
        HUDItem tool = currentSelectedHUDItem;
        if (tool == null || !tool.isTool)
        {
            return;
        }
        // The tools act on the highlighted target; a hidden highlight means it is out of reach.
        if (Player.intance == null || Player.intance.selectionImage == null || Player.intance.selectionImage.color.a == 0)
        {
            return;
        }
        BasicObject toolObject = getToolObject(tool);
        if (toolObject == null)
        {
            Debug.Log("No tool object for " + tool.itemType + "\\" + tool.itemId);
            return;
        }
        toolObject.primaryAction(string.Empty);
    }

    /// <summary>
    /// The object that does the tool's work: a tool component on the slot itself, else the live
    /// tool of the scene (FarmingTool and FishingTool keep water, bobber and UI state there), else
    /// the tool prefab from Resources.
    /// </summary>
    BasicObject getToolObject(HUDItem tool)
    {
        BasicObject own = tool.GetComponent<BasicObject>();
        if (own != null)
        {
            return own;
        }
        GameObject prefab = Resources.Load<GameObject>(tool.itemType + "\\" + tool.itemId);
        BasicObject prefabTool = prefab != null ? prefab.GetComponent<BasicObject>() : null;

        if (prefabTool is FishingTool || tool.name.Equals("Fishing"))
        {
            if (FishingTool.instance != null) return FishingTool.instance;
            if (Player.intance.fishingTool != null) return Player.intance.fishingTool;
        }
        else if (prefabTool is FarmingTool || tool.itemId.Equals("FarmingTool"))
        {
            if (FarmingTool.instance != null) return FarmingTool.instance;
        }
        else if (prefabTool is Pickage || tool.itemId.Equals("Pickage"))
        {
            Pickage live = FindObjectOfType<Pickage>();
            if (live != null) return live;
        }
        else if (prefabTool is WaterGun || tool.itemId.Equals("WaterGun"))
        {
            WaterGun live = FindObjectOfType<WaterGun>();
            if (live != null) return live;
        }
        else if (prefabTool is Vacuum || tool.itemId.Equals("Vacuum"))
        {
            Vacuum live = FindObjectOfType<Vacuum>();
            if (live != null) return live;
        }
        return prefabTool;
    }
    #endregion

    #region Eating and DNA
    /// <summary>
    /// Asks whether to eat the held item. Yes adds its Health and Energy to the player's and uses
    /// one up.
    /// </summary>
    public void showEatingDailoag()
    {
        HUDItem item = currentSelectedHUDItem;
        if (item == null || item.isTool || ConfirmDialog.intance == null || ConfirmDialog.intance.isopen)
        {
            return;
        }
        GameObject prefab = Resources.Load<GameObject>(item.itemType + "\\" + item.itemId);
        BasicObject basic = prefab != null ? prefab.GetComponent<BasicObject>() : null;
        if (basic == null)
        {
            return;
        }
        HUDBasicInformation info = basic.hudInformation;
        string itemName = (info == null || string.IsNullOrEmpty(info.ItemName)) ? item.itemId : info.ItemName;
        int health = info != null ? info.Health : 0;
        int energy = info != null ? info.Energy : 0;
        string type = item.itemType;
        string id = item.itemId;

        ConfirmDialog.intance.show("Do you want to eat " + itemName + "?\n\nHealth +" + health + "   Energy +" + energy, delegate ()
        {
            // The slot may have changed while the dialog was open.
            if (item.isEmpty || !item.itemType.Equals(type) || !item.itemId.Equals(id))
            {
                return;
            }
            if (Player.intance != null)
            {
                Player.intance.Player_Health += health;
                Player.intance.Player_Energy += energy;
            }
            item.NoOfItem--;
            GameObject sound = GameObject.Find("ClickSound");
            if (sound != null && sound.GetComponent<ClickSound>() != null)
            {
                sound.GetComponent<ClickSound>().Drink();
            }
        });
    }

    /// <summary>
    /// Empties every bag slot holding DNA: an item whose id, type, or HUD name or type says DNA.
    /// </summary>
    public void RemoveDNA()
    {
        for (int i = 0; i < hudItems.Count; i++)
        {
            HUDItem item = hudItems[i];
            if (item != null && !item.isTool && !item.isEmpty && isDNA(item))
            {
                clearSlot(item, false);
            }
        }
    }

    bool isDNA(HUDItem item)
    {
        if (hasDNA(item.itemId) || hasDNA(item.itemType))
        {
            return true;
        }
        GameObject prefab = Resources.Load<GameObject>(item.itemType + "\\" + item.itemId);
        BasicObject basic = prefab != null ? prefab.GetComponent<BasicObject>() : null;
        if (basic == null || basic.hudInformation == null)
        {
            return false;
        }
        return hasDNA(basic.hudInformation.ItemName) || hasDNA(basic.hudInformation.ItemType);
    }

    static bool hasDNA(string s)
    {
        return s != null && s.IndexOf("DNA", StringComparison.OrdinalIgnoreCase) >= 0;
    }
    #endregion

    #region Save and load
    /// <summary>
    /// Writes every slot's save string, the selection and both bag sizes, as Base64 of the JSON
    /// like the other .ms save files.
    /// </summary>
    public void SaveData()
    {
        DataHUDBagPack data = new DataHUDBagPack();
        int count = slotCount();
        data.Items = new string[count];
        for (int i = 0; i < count; i++)
        {
            HUDItem slot = slotAt(i);
            if (slot == null)
            {
                data.Items[i] = string.Empty;
            }
            else if (isToolSlot(i))
            {
                data.Items[i] = hasTool(slot) ? "Tool " + slot.itemId : "Tool ";
            }
            else
            {
                data.Items[i] = slot.isEmpty ? string.Empty : slot.getSaveString();
            }
        }
        data.currentSelected = currentSelected;
        data.FirstBagSize = FirstBagSize;
        data.SecondBagSize = SecondBagSize;

        string path = saveFilePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        using (StreamWriter file = new StreamWriter(fs))
        {
            file.WriteLine(Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(JsonUtility.ToJson(data))));
        }
        fs.Close();
    }

    /// <summary>
    /// Reads the bag of the current save. Without a file the bag keeps its scene contents and gets
    /// the default tools if it has none.
    /// </summary>
    public void LoadData()
    {
        isLoaded = true;
        string path = saveFilePath;
        if (!File.Exists(path))
        {
            if (!hasAnyTool())
            {
                InitHudDefaultTool();
            }
            return;
        }
        DataHUDBagPack data;
        using (StreamReader file = new StreamReader(path))
        {
            data = JsonUtility.FromJson<DataHUDBagPack>(System.Text.Encoding.Default.GetString(Convert.FromBase64String(file.ReadToEnd().Trim())));
        }
        if (data == null)
        {
            return;
        }
        FirstBagSize = Mathf.Clamp(data.FirstBagSize, BAG_DEFAULT_SIZE, SECOND_BAG_START);
        SecondBagSize = Mathf.Clamp(data.SecondBagSize, BAG_DEFAULT_SIZE, SECOND_BAG_START);
        int count = slotCount();
        for (int i = 0; i < count; i++)
        {
            HUDItem slot = slotAt(i);
            if (slot == null)
            {
                continue;
            }
            string s = (data.Items != null && i < data.Items.Length) ? data.Items[i] : string.Empty;
            if (s == null)
            {
                s = string.Empty;
            }
            if (isToolSlot(i))
            {
                string id = s.StartsWith("Tool ") ? s.Substring(5).Trim() : string.Empty;
                if (id.Equals(string.Empty))
                {
                    clearSlot(slot, true);
                }
                else
                {
                    setupTool(slot, id);
                }
            }
            else if (s.Equals(string.Empty) || s.StartsWith("Tool "))
            {
                clearSlot(slot, false);
            }
            else
            {
                slot.setSavaString(s);
            }
        }
        currentSelected = slotAt(data.currentSelected) != null ? data.currentSelected : -1;
        refreshView();
    }

    /// <summary>
    /// New game: every slot emptied, tools included, both bags back to their first seven slots
    /// and nothing selected. InitHudDefaultTool gives the tools back.
    /// </summary>
    public void ResetHudBagPack()
    {
        int count = slotCount();
        for (int i = 0; i < count; i++)
        {
            HUDItem slot = slotAt(i);
            if (slot != null)
            {
                clearSlot(slot, isToolSlot(i));
            }
        }
        FirstBagSize = BAG_DEFAULT_SIZE;
        SecondBagSize = BAG_DEFAULT_SIZE;
        currentSelected = -1;
        isLoaded = true;
        refreshView();
    }

    void clearSlot(HUDItem slot, bool tool)
    {
        if (tool)
        {
            // A tool slot keeps its place in the round panel but holds no tool.
            slot.isTool = true;
            slot.itemId = string.Empty;
            slot.NoOfItem = 0;
            UI2DSprite icon = slot.GetComponentInChildren<UI2DSprite>();
            if (icon != null)
            {
                icon.enabled = false;
            }
            return;
        }
        slot.setSavaString(JsonUtility.ToJson(new DataHUDItem()));
    }

    static bool hasTool(HUDItem slot)
    {
        return slot.isTool && (!string.IsNullOrEmpty(slot.itemId) || slot.NoOfItem > 0);
    }

    bool hasAnyTool()
    {
        foreach (HUDItem tool in roundPenelItems)
        {
            if (tool != null && hasTool(tool))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region View
    int slotCount()
    {
        return hudItems.Count + roundPenelItems.Count;
    }

    /// <summary>
    /// Round panel slots are tool slots whatever their flag says; a bag slot is one if flagged.
    /// </summary>
    bool isToolSlot(int index)
    {
        HUDItem slot = slotAt(index);
        return index >= hudItems.Count || (slot != null && slot.isTool);
    }

    HUDItem slotAt(int index)
    {
        if (index < 0)
        {
            return null;
        }
        if (index < hudItems.Count)
        {
            return hudItems[index];
        }
        index -= hudItems.Count;
        return index < roundPenelItems.Count ? roundPenelItems[index] : null;
    }

    void refreshView()
    {
        HUDItem selected = currentHUDItemBagSelected;
        if (selectionFrame != null)
        {
            selectionFrame.gameObject.SetActive(selected != null);
            if (selected != null)
            {
                selectionFrame.position = selected.transform.position;
            }
        }
        UpdateUnloackedBagsBG();
        updateOnHeadSprite();
    }

    /// <summary>
    /// Slots 7-13 and 21-27 are the parts of each bag bought with upgrades; locked ones are drawn
    /// black, as in the inventory screens.
    /// </summary>
    void UpdateUnloackedBagsBG()
    {
        drawnFirstBagSize = FirstBagSize;
        drawnSecondBagSize = SecondBagSize;
        for (int i = 0; i < hudItems.Count; i++)
        {
            if (hudItems[i] == null || hudItems[i].isTool)
            {
                continue;
            }
            UISprite background = hudItems[i].GetComponent<UISprite>();
            if (background != null)
            {
                background.color = isUnlocked(i) ? Color.white : Color.black;
            }
        }
    }

    Sprite itemSprite(string type, string id)
    {
        GameObject prefab = Resources.Load<GameObject>(type + "\\" + id);
        if (prefab == null)
        {
            return null;
        }
        BasicObject basic = prefab.GetComponent<BasicObject>();
        if (basic != null && basic.iconSprite != null)
        {
            return basic.iconSprite;
        }
        SpriteRenderer renderer = prefab.GetComponentInChildren<SpriteRenderer>();
        return renderer != null ? renderer.sprite : null;
    }
    #endregion
}
