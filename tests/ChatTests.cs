/*
 * Each test starts a new game named Alice on the ship, walks the player into the SEEDS scene, and
 * then drives the game only through simulated input and a counted number of engine frames. The
 * chat, dialog, shop and Dialogue System state lives in static singletons and PlayerPrefs, so
 * every check reads them after the frames that let a step finish. OpenSeeds must run first in each
 * test. Most tests end by asserting that the engine logged no errors.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The NPC scene's chats (ChatDialoagUIManager from MessageBox and NPCDialoags), the HUD's dialogs, the
/// conversation that runs the Dialogue System commands and the quest-item Lua functions.</summary>
public class ChatTests : TestWorld
{
    static PlayerData OpenSeeds()
    {
        // The name set here shows up later in Brock's lines, such as "Fresh seeds every morning,
        // Alice!".
        PlayerPrefs.SetString("newgame", "Alice");
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
        Go("SEEDS");
        return PlayerDataManager.intance.playerData;
    }

    static void Go(string scene)
    {
        // The Dialogue System's save system reads "scene@spawnpoint", so this loads the scene with
        // the player placed at its Inside spawn point. The load finishes over several frames, so
        // RunUntil waits for the active scene's name.
        PixelCrushers.SaveSystem.LoadScene(scene + "@Inside");
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene);
        EngineLoop.Run(3);
    }

    /// <summary>A right click on Brock: his chat's line.</summary>
    static string ChatWithBrock()
    {
        // Brock stands at world point (6, -3), so the main camera turns that point into the mouse
        // position. The right button is down for a single frame, and the 160 frames after it let
        // the chat's line finish typing.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(6, -3, 0));
        Input.SetMouseButton(1, true);
        EngineLoop.Step();
        Input.SetMouseButton(1, false);
        EngineLoop.Run(160);
        return ChatDialoagUIManager.intance.displayText.text;
    }

    static void Click(string button)
    {
        // These are NGUI-style buttons that take the OnClick message, and the Step gives the
        // click's effects a frame to run.
        GameObject.Find(button).SendMessage("OnClick");
        EngineLoop.Step();
    }

    /// <summary>
    /// A uGUI button's listeners run at once, with no frame stepped.
    /// </summary>
    static void Press(string button) => GameObject.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

    [Fact]
    public void BumpingTheMessageBoxTypesItsLinesAndAButtonRunsItsAction()
    {
        OpenSeeds();
        ChatDialoagUIManager chat = ChatDialoagUIManager.intance;
        Input.SetMouseButton(0, true);   // held while bumping and while the lines type
        // Walking left runs the player into the message box, and that contact opens the chat.
        Input.SetAxis("Horizontal", -1);
        Scenes.RunUntil(() => chat.isopen);
        Input.SetAxis("Horizontal", 0);
        EngineLoop.Run(60);
        // After 60 frames only part of the line has been typed, so the check covers just its first
        // 16 characters.
        Assert.Equal("Welcome aboard, ", chat.displayText.text.Substring(0, 16));
        Assert.True(GameManager.isMenuOpen);
        EngineLoop.Run(100);
        Input.SetMouseButton(0, false);
        Assert.Equal("Read the captain's note?", chat.displayText.text);
        Assert.Equal("READ", GameObject.Find("Option0").GetComponentInChildren<UILabel>().text);

        Click("Option0");
        EngineLoop.Run(150);

        Assert.False(chat.isopen);
        Assert.Equal("Captain's note: water the seedlings every \nmorning and sell the surplus to Brock.", MessageToast.intance.messageLebel.text);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void RightClickingAVendorChatsTheDaysLineAndShopOpensItsShopWhoseStockIsKeptUnderItsName()
    {
        OpenSeeds();
        Input.SetMouseButton(0, true);   // held while the chat opens: no buttons to show yet
        string line = ChatWithBrock();
        Input.SetMouseButton(0, false);
        Assert.Contains(line, new[] { "Fresh seeds every morning, Alice!", "Spring seeds sell out fast, Alice." });
        Assert.Empty(EngineLoop.errors);

        Click("Option2");
        Assert.True(GameManager.isMenuOpen);
        // The shop is titled with the vendor's name and offers one item.
        Assert.Equal(("Brock", "Stone"), (VendorSellUI.instance.displayText.text, VendorSellUI.instance.printItems.Single().Id));
        Press("VendorClose");

        // Closing the shop stores its stock in PlayerPrefs under a key built from the vendor's
        // name.
        Assert.Contains("\"Id\":\"Stone\"", PlayerPrefs.GetString("Brock_vendor_shop_data"));
        Go("FARM");   // Marla and, back in SEEDS, Slarah load the day's line
        Go("SEEDS");
        // After leaving the scene and coming back, the same day's line is chosen again.
        Assert.Equal(line, ChatWithBrock());
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheNoticeBoardHeldOpensOnceAndOkClosesItWhileTheButtonIsStillHeld()
    {
        OpenSeeds();
        // The notice board is under world point (2.5, -5). The right button stays held for all 160
        // frames, yet the board opens only once.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(2.5f, -5, 0));
        Input.SetMouseButton(1, true);
        EngineLoop.Run(160);
        Assert.Equal("Seeds half price on the first day of each season.", ChatDialoagUIManager.intance.displayText.text);
        Click("Option3");
        EngineLoop.Run(60);
        Assert.False(ChatDialoagUIManager.intance.isopen);
        Assert.False(GameManager.isMenuOpen);
        Input.SetMouseButton(1, false);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ConfirmDialogsYesRunsItsActionAndAMessageDialogPausesUntilOk()
    {
        OpenSeeds();
        bool yes = false;
        ConfirmDialog.intance.show("Sure?", () => yes = true);
        Assert.True(GameManager.isMenuOpen);
        EngineLoop.Run(60);
        ConfirmDialog.intance.yesBtn.gameObject.SendMessage("OnClick");
        EngineLoop.Run(60);
        Assert.True(yes);
        Assert.False(ConfirmDialog.intance.isopen);

        MessageDialog.intance.show("\nIt's late!");
        EngineLoop.Run(60);
        MessageDialog.intance.show("\nGo to bed!");   // while it is open: the new message shows
        EngineLoop.Run(60);
        Assert.True(MessageDialog.intance.isopen);
        Assert.Equal("\nGo to bed!", MessageDialog.intance.messagelbl.text);
        // While the message dialog is open, holding Horizontal at 1 for 20 frames must not move
        // the player. After OK, the player moves right.
        Vector3 at = Player.intance.transform.position;
        Input.SetAxis("Horizontal", 1);
        EngineLoop.Run(20);
        Assert.Equal(at, Player.intance.transform.position);
        MessageDialog.intance.okBtn.gameObject.SendMessage("OnClick");
        EngineLoop.Run(60);
        Assert.False(GameManager.isMenuOpen);
        Assert.True(Player.intance.transform.position.x > at.x);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void UsingTheVendorRunsHisConversationWhoseSequencesRunTheCommands()
    {
        PlayerData data = OpenSeeds();
        GameObject npc = GameObject.Find("BrockShopData");
        // With the trigger turned off, the first Space press starts no conversation. The second
        // press, after the trigger is back on, shows the first subtitle with every value still at
        // zero.
        npc.GetComponent<DialogueSystemTrigger>().enabled = false;
        Input.SetAxis("Horizontal", 1);
        EngineLoop.Run(12);
        Input.SetAxis("Horizontal", 0);
        Input.SetKey(KeyCode.Space, true);
        EngineLoop.Run(2);
        Input.SetKey(KeyCode.Space, false);
        Assert.False(DialogueManager.isConversationActive);
        Assert.True(npc.GetComponent<DialogueSystemTrigger>().enabled);   // noConversation turns it on again

        Input.SetKey(KeyCode.Space, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.Space, false);
        Assert.Equal("You have 0 gold, Zores level 0, teleport A0 false, 0 Key, 0 Letter.", GameObject.Find("SubtitleText").GetComponent<UnityEngine.UI.Text>().text);
        Press("ContinueButton");
        EngineLoop.Run(2);

        // One Continue runs the sequence commands: gold becomes 9500, total earned 30000, and
        // bobbers 2, along with the bag, reputation, unlocks and quest items.
        Assert.Equal((9500f, 30000f, 2), (data.PlayerGold, data.totalGoldEarned, data.playerBobbers));
        Assert.Equal(3, HUDBagPack.intance.hudItems.Find(i => i.itemId == "Stone").NoOfItem);
        Assert.Equal(new double[] { 500, 0, 600, 0, 0, 0 }, data.PlayerReputationRacee);
        Assert.Equal(100, data.PlayerReputationVendor["Brock"]);
        Assert.True(data.suitsUnlocked[1] && data.teleportsUnlocked[0] && data.teleportsUnlocked[1]);   // A1 on the flight deck's menu
        Assert.Equal(new[] { "Key", "Letter" }, data.questItems.Where(q => q != ""));

        Press("ContinueButton");
        EngineLoop.Run(2);
        Assert.True(GameManager.isMenuOpen);
        Press("ContinueButton");
        Press("VendorClose");
        Assert.False(DialogueManager.instance.sequencer.isPlaying);   // the shop's command ended with it
        Assert.Contains("Stone", PlayerPrefs.GetString("Brock_vendor_shop_data"));   // not under the last chatted vendor
        Assert.False(DialogueManager.isConversationActive);
        Input.SetKey(KeyCode.Space, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.Space, false);
        Assert.Equal("You have 9500 gold, Zores level 1, teleport A0 true, 1 Key, 1 Letter.", GameObject.Find("SubtitleText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, data.PlayerReputationRaceLevel(0));
        Press("ContinueButton");
        EngineLoop.Run(2);
        // Talking again raises race 0 from 500 to 975 and its level from 1 to 2.
        Assert.Equal((975, 2), (data.PlayerReputationRacee[0], data.PlayerReputationRaceLevel(0)));   // a level more each time
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheQuestItemLuaFunctionsAddToTheFirstFreeSlotRemoveTheFirstMatchAndCount()
    {
        PlayerData data = OpenSeeds();
        data.questItems[0] = "Map";

        // Trace with slot 0 taken by Map: Key goes to slot 1, Letter to slot 2 and the second Key
        // to slot 3. RemoveItem then clears the first Key, in slot 1, which leaves Map, "",
        // Letter, Key.
        DialogueManager.PlaySequence("AddItem(Key); AddItem(Letter); AddItem(Key); RemoveItem(Key)");

        Assert.Equal(new[] { "Map", "", "Letter", "Key" }, data.questItems.Take(4));
        Assert.Equal((1.0, 0.0), (PlayerDataManager.intance.GetItemCount("Key"), PlayerDataManager.intance.GetItemCount("Rope")));
        Assert.Empty(EngineLoop.errors);
    }
}
