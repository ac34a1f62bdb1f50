/*
 * Runs one NGUI dialog popup that types out text beside an icon and then shows option buttons.
 * There are three ways to open it: a scripted multi-entry chat, a vendor chat with SHOP and OK,
 * and a one-line message with OK. Each one checks and sets the shared isopen/isPlaying flags,
 * mirrors isopen into GameManager.isMenuOpen, toggles the popup tween and runs its setup method
 * 0.3 seconds later. Each setup rebinds handlers on the reused typewriter and optionBtn objects,
 * and every way out goes through EndChat into closeChatDialoag. DataDialoag and
 * DataDialoagBTNSetting hold the inspector-edited entries the scripted chat walks through.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatDialoagUIManager : MonoBehaviour
{
    /// <summary>
    /// The entry the scripted chat is showing now; Update reads its buttons while the mouse is
    /// held.
    /// </summary>
    private DataDialoag dd;

    [Header("Popup")]
    public UITweener popUpTween;

    /// <summary>
    /// True from a toggle until the tween's onFinished fires, or until closeChatDialoag clears it,
    /// so an open request during the animation is ignored.
    /// </summary>
    public bool isPlaying = false;

    public bool isopen = false;

    /// <summary>
    /// True only for the scripted chat; Update uses it to choose between dd.buttons and the
    /// vendor/message buttons.
    /// </summary>
    public bool chating = false;

    [Header("ChatDialoag")]
    public UILabel displayText;

    public UI2DSprite displayIcon;

    /// <summary>
    /// Shared by all three modes: scripted entries pick slots 0 to 3 through btnColorIndex, while
    /// vendor and message chats use slots 2 and 3.
    /// </summary>
    public UIButton[] optionBtn;

    [Space]
    public List<Sprite> npcIcons;

    public List<DataDialoag> dialoagList;

    public int dialoagIndex = 0;

    /// <summary>
    /// The first instance to run Start becomes the static reference; later instances leave it
    /// unchanged.
    /// </summary>
    public static ChatDialoagUIManager intance;

    private string vendorName;

    private UIButton buttonOk;
    private UIButton buttonShop;

    private UIButton button;

    private UIButton buttonOkMessage;
    /// <summary>
    /// Chooses what SHOP does: true shows message1 through HelpScript, false opens the vendor sell
    /// UI.
    /// </summary>
    private bool functions;

    private Sprite vendorIcon;
    private string vendorShopData;

    public string message1;

    public GameObject VendorSellUIObject;

    void Start()
    {
        if (intance == null) { intance = this; }

        EventDelegate.Add(popUpTween.onFinished, delegate ()
        {
            isPlaying = false;
        });
    }

    public void openChatDialoag(int index = 0, List<DataDialoag> listOfDialoag = null)
    {
        dialoagIndex = index;

        // The index set above is overwritten by StartChat, which always begins at entry 0. A null
        // or empty list returns before any state changes.
        if (isPlaying || isopen || listOfDialoag == null || listOfDialoag.Count == 0) { return; }

        chating = true;
        isopen = true;
        GameManager.isMenuOpen = isopen;
        popUpTween.Toggle();
        isPlaying = true;

        dialoagList = listOfDialoag;
        // Sets dd right away so Update has a current entry during the 0.3 second delay before
        // StartChat runs.
        dd = dialoagList[0];
        Invoke(nameof(StartChat), 0.3f);
    }

    public void closeChatDialoag()
    {
        isopen = false;
        GameManager.isMenuOpen = isopen;
        popUpTween.Toggle();
        isPlaying = false;


        displayIcon.sprite2D = null;
        // Finishes the typing before the label is cleared, so the text is empty when the popup
        // opens next time.
        displayText.GetComponent<TypewriterEffect>().Finish();
        displayText.text = string.Empty;
    }

    public void StartChat()
    {
        dialoagIndex = 0;
        setupDialoagUI();
    }

    public void EndChat()
    {
        closeChatDialoag();
    }

    public void setupDialoagUI()
    {
        // Walking past the last entry closes the chat. For example, with 3 entries, advancing from
        // index 2 to 3 ends it.
        if (dialoagIndex >= dialoagList.Count)
        {
            EndChat();
            return;
        }

        dd = dialoagList[dialoagIndex];

        // The same buttons and label are reused for every entry, so old handlers are removed
        // first; otherwise each step would stack another handler.
        foreach (var button in optionBtn)
        {
            button.onClick.Clear();
            button.gameObject.SetActive(false);
        }

        displayText.GetComponent<TypewriterEffect>().onFinished.Clear();
        displayText.GetComponent<UIButton>().onClick.Clear();

        displayText.text = string.Empty;

        // npcIcons must hold at least npcIconIndex + 1 sprites; the inspector range allows indexes
        // up to 11.
        displayIcon.sprite2D = npcIcons[dd.npcIconIndex];

        // Replaces every "[PlayerName]" token with the saved player name before typing starts.
        displayText.text = dd.DialoagText.Replace("[PlayerName]", PlayerDataManager.intance.playerData.PlayerName);

        if (dd.autoNextDialoag)
        {
            // When typing ends, the chat moves to the next entry after 0.1 seconds, with no button
            // needed.
            displayText.GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(delegate ()
            {
                dialoagIndex++;
                Invoke(nameof(setupDialoagUI), 0.1f);
                print("Hello Invoke");
            }));


            // Tapping the text skips the typing, which fires the onFinished advance above.
            displayText.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
            {
                displayText.GetComponent<TypewriterEffect>().Finish();
            }));
        }
        else
        {
            displayText.GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(delegate ()
            {
                foreach (var item in dd.buttons)
                {
                    // Two settings with the same btnColorIndex share one button: the later label
                    // replaces the earlier one, and both click handlers run.
                    var bt = optionBtn[item.btnColorIndex];
                    bt.gameObject.SetActive(true);
                    bt.GetComponentInChildren<UILabel>().text = item.btnText;

                    bt.onClick.Add(new EventDelegate(delegate ()
                    {
                        // The setting's own delegate always runs first. nextDialoag then wins over
                        // EndOnClick, and a button with neither flag stays open.
                        if (item.onClick != null)
                            item.onClick.Execute();

                        if (item.nextDialoag)
                        {
                            GameObject.Find("ClickSound").GetComponent<ClickSound>().PlaySound();
                            dialoagIndex++;
                            Invoke(nameof(setupDialoagUI), 0.2f);
                        }
                        else if (item.EndOnClick)
                        {
                            GameObject.Find("ClickSound").GetComponent<ClickSound>().Close();
                            EndChat();
                        }
                    }));
                }
            }));
            // Runs now, while every button is still hidden; the buttons turn on later in
            // onFinished.
            optionBtn[2].GetComponentInParent<UIGrid>().Reposition();
        }

        // Restarts the typewriter on the new text, so onFinished fires again for this entry.
        displayText.GetComponent<TypewriterEffect>().ResetToBeginning();
    }

    public void openChatDialoagSingle(string name,string vendorData, Sprite vIcon, bool function, string message, int index = 0, List<DataDialoag> listOfDialoag = null)
    {
        vendorName = name;
        dialoagIndex = index;
        dialoagList = listOfDialoag;
        vendorIcon = vIcon;
        functions = function;
        message1 = message;
        vendorShopData = vendorData;

        // Vendor fields are stored before the guard, so a call that the guard rejects still
        // replaces them for openvendersell.
        if (isPlaying || isopen) { return; }
        chating = false;
        isopen = true;
        GameManager.isMenuOpen = isopen;
        popUpTween.Toggle();
        isPlaying = true;
        // A vendor chat has SHOP and OK: a held button shows these two.
        buttonShop = optionBtn[2];
        buttonOk = optionBtn[3];

        // The invoke is delayed, so the clearing loop below runs first and the setup binds its
        // handlers onto clean buttons.
        Invoke(nameof(setupSingleDialoagUI), 0.3f);
        
        foreach (var button in optionBtn)
        {
            button.onClick.Clear();
            button.gameObject.SetActive(false);
        }
        
        
    }



    public void openvendersell()
    {
        // Opens with the vendor fields saved by the last single or message open. The callback
        // stores the returned items under the vendor's key.
        VendorSellUI.instance.OpenVendorSellUI(vendorName, vendorIcon, vendorShopData, (items) =>
        {
            SaveVendorShopData(items);
        });
    }

    

    public void setupSingleDialoagUI()
    {

       
        if (dialoagIndex >= dialoagList.Count)
        {
            EndChat();
            return;
        }

        displayText.GetComponent<TypewriterEffect>().onFinished.Clear();
        displayText.GetComponent<UIButton>().onClick.Clear();

        displayText.text = string.Empty;

        displayIcon.sprite2D = vendorIcon;

        DataDialoag dd = dialoagList[dialoagIndex];

        displayText.text = dd.DialoagText.Replace("[PlayerName]", PlayerDataManager.intance.playerData.PlayerName);


        buttonShop = optionBtn[2];
        buttonShop.GetComponentInChildren<UILabel>(true).text = "SHOP";

        // Handlers are added without clearing here because the open method already cleared them,
        // and this setup runs once per open.
        buttonShop.onClick.Add(new EventDelegate(delegate
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
            EndChat();
            // EndChat runs before either follow-up UI opens, so the chat popup is already closing
            // when the next one appears.
            if (functions == true)
            {
                HelpScript.intance.show(message1, vendorName);
            }
            else
            {
                VendorSellUI.instance.OpenVendorSellUI(vendorName, vendorIcon, vendorShopData, (items) =>
                {
                    SaveVendorShopData(items);
                });
            }
        }));


        buttonOk = optionBtn[3];
        buttonOk.GetComponentInChildren<UILabel>(true).text = "OK";

       
        buttonOk.onClick.Add(new EventDelegate(delegate
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Close();
            EndChat();
        }));

        // SHOP and OK appear only after typing ends, unless the mouse is held; the grid then lays
        // out the visible buttons.
        displayText.GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(delegate
        {
            buttonShop.gameObject.SetActive(true);
            buttonOk.gameObject.SetActive(true);
            optionBtn[0].GetComponentInParent<UIGrid>().Reposition();
        }));

        displayText.GetComponent<TypewriterEffect>().ResetToBeginning();
    }

    public void openChatDialoagSingleMessage(string name, string vendorData, Sprite vIcon, int index = 0, List<DataDialoag> listOfDialoag = null)
    {
        vendorName = name;
        dialoagIndex = index;
        dialoagList = listOfDialoag;
        vendorIcon = vIcon;
        vendorShopData = vendorData;

        if (isPlaying || isopen) { return; }
        chating = false;
        isopen = true;
        GameManager.isMenuOpen = isopen;
        popUpTween.Toggle();
        isPlaying = true;
        // A message chat has no SHOP: a held button shows its OK only.
        buttonShop = buttonOk = optionBtn[3];

        Invoke(nameof(setupSingleDialoagMessaeUI), 0.3f);

        foreach (var button in optionBtn)
        {
            button.onClick.Clear();
            button.gameObject.SetActive(false);
        }
    }

    public void setupSingleDialoagMessaeUI()
    {
        if (dialoagIndex >= dialoagList.Count)
        {
            EndChat();
            return;
        }

        displayText.GetComponent<TypewriterEffect>().onFinished.Clear();
        displayText.GetComponent<UIButton>().onClick.Clear();

        displayText.text = string.Empty;

        displayIcon.sprite2D = vendorIcon;

        DataDialoag dd = dialoagList[dialoagIndex];

        displayText.text = dd.DialoagText.Replace("[PlayerName]", PlayerDataManager.intance.playerData.PlayerName);


        // Uses slot 3, the same button that openChatDialoagSingleMessage assigned to both
        // buttonShop and buttonOk for Update.
        buttonOkMessage = optionBtn[3];
        buttonOkMessage.GetComponentInChildren<UILabel>(true).text = "OK";

        buttonOkMessage.onClick.Add(new EventDelegate(delegate
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Close();
            EndChat();
        }));

        displayText.GetComponent<TypewriterEffect>().onFinished.Add(new EventDelegate(delegate
        {
            buttonOkMessage.gameObject.SetActive(true);
            optionBtn[0].GetComponentInParent<UIGrid>().Reposition();
        }));

        displayText.GetComponent<TypewriterEffect>().ResetToBeginning();
    }

    private void Update()
    {
        // Holding the mouse button shows the option buttons before typing ends. A scripted chat
        // uses its current entry, a vendor or message chat its own buttons, in every scene.
        if (Input.GetMouseButton(0) && isopen)
        {
            if (chating)
            {
                foreach (var item in dd.buttons)
                {
                    var bt = optionBtn[item.btnColorIndex];
                    bt.gameObject.SetActive(true);
                    bt.GetComponentInChildren<UILabel>().text = item.btnText;
                }
                optionBtn[2].GetComponentInParent<UIGrid>().Reposition();
            }
            else
            {
                buttonShop.gameObject.SetActive(true);
                buttonOk.gameObject.SetActive(true);
                optionBtn[0].GetComponentInParent<UIGrid>().Reposition();
            }
        }
       }

    public void SaveVendorShopData(string items)
    {
        // Stores one string per vendor name. For example, vendorName "Baker" writes the key
        // "Baker_vendor_shop_data".
        PlayerPrefs.SetString(vendorName + "_vendor_shop_data", items);
    }
}

[System.Serializable]
public class DataDialoag
{
    [Range(0, 11)]
    public int npcIconIndex;

    [TextArea]
    public string DialoagText;

    public bool autoNextDialoag;

    /// <summary>
    /// An empty list shows no buttons, so a non-auto entry can only end through another path.
    /// </summary>
    public List<DataDialoagBTNSetting> buttons;
}

[System.Serializable]
public class DataDialoagBTNSetting
{
    public string btnText;
    [Range(0, 3)]
    public int btnColorIndex;
    [Space]
    public bool nextDialoag;
    /// <summary>
    /// Checked only when nextDialoag is false.
    /// </summary>
    public bool EndOnClick;
    public EventDelegate onClick;
}
