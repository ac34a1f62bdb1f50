// The HUD's chats and dialogs every game scene holds, and an NPC scene (SEEDS, spawn point Inside): a vendor with
// its chat, its stock and its conversation (the game's data, in their plainest form), a MessageBox the player bumps,
// a notice board (Messages), a sign (OpenMessage) and the vendor's shop (VendorSellUI) as far as opening it goes.
using System;
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The chat popup (ChatDialoagUIManager: text with its typewriter, four option buttons "Option0".."Option3"
    /// in a grid), the toast, and the dialogs with their tween: MessageDialog, ConfirmDialog and the two cave dialogs.</summary>
    static void Dialogs()
    {
        ChatDialoagUIManager chat = Make("ChatDialoag", typeof(UIPanel), typeof(TweenAlpha), typeof(ChatDialoagUIManager)).GetComponent<ChatDialoagUIManager>();
        chat.popUpTween = chat.GetComponent<TweenAlpha>();
        chat.popUpTween.enabled = false;
        chat.displayText = Make("ChatText", chat.transform, typeof(UILabel), typeof(TypewriterEffect), typeof(UIButton)).GetComponent<UILabel>();
        GameObject options = Make("Options", chat.transform, typeof(UIGrid));
        chat.optionBtn = Enumerable.Range(0, 4).Select(i => Make("Option" + i, options.transform, typeof(UIButton)).GetComponent<UIButton>()).ToArray();
        foreach (UIButton option in chat.optionBtn) Make("Label", option.transform, typeof(UILabel));
        chat.npcIcons = Enumerable.Range(0, 12).Select(i => new Sprite()).ToList();
        Fill(chat);
        Fill(Make("MessageToast", typeof(MessageToast)).GetComponent<MessageToast>());
        foreach (Type dialog in new[] { typeof(MessageDialog), typeof(ConfirmDialog), typeof(CavemessageDailog), typeof(CaveExitDoorMessage) })
        {
            GameObject panel = Make(dialog.Name, typeof(UIPanel), typeof(TweenAlpha), dialog);
            panel.GetComponent<TweenAlpha>().enabled = false;
            dialog.GetField("tweener").SetValue(panel.GetComponent(dialog), panel.GetComponent<TweenAlpha>());
            Fill((MonoBehaviour)panel.GetComponent(dialog));
        }
    }

    /// <summary>What conversations give besides gold and bag: reputations, suits, bobbers, teleports, quest items.</summary>
    static void ReportProgress(PlayerData d) =>
        Console.WriteLine("Reputation: races " + string.Join(" ", d.PlayerReputationRacee) + ", levels " + string.Join(" ", d.PlayerReputationLevel)
            + ", vendors " + string.Join(" ", d.PlayerReputationVendor.Where(v => v.Value != 0).Select(v => v.Key + " " + v.Value))
            + "; suits " + string.Join("", d.suitsUnlocked.Select(b => b ? 1 : 0)) + ", bobbers " + d.playerBobbers
            + ", teleports " + string.Join("", d.teleportsUnlocked.Select(b => b ? 1 : 0)) + ", quest items " + string.Join(" ", d.questItems.Where(q => q != "")));

    static List<DataDialoag> Lines(params string[] texts) =>
        texts.Select(t => new DataDialoag { DialoagText = t, buttons = new List<DataDialoagBTNSetting>() }).ToList();

    static void Seeds()
    {
        GameScene("Inside");

        // Brock the vendor, right of the spawn point: a right click near him chats (SHOP, OK), the use key (Space)
        // beside him runs his conversation.
        GameObject npc = Make("BrockShopData", typeof(BoxCollider2D), typeof(NPCDialoags), typeof(Usable), typeof(DialogueSystemTrigger), typeof(noConversation));
        npc.transform.position = new Vector3(6, -3, 0);
        npc.GetComponent<BoxCollider2D>().isTrigger = true;
        npc.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        NPCDialoags vendor = npc.GetComponent<NPCDialoags>();
        (vendor.vendorName, vendor.functions, vendor.randomQuantities) = ("Brock", false, new[] { 1 });
        vendor.dialoagList = Lines("Fresh seeds every morning, [PlayerName]!", "Spring seeds sell out fast, [PlayerName].");
        vendor.vendorInitShopData = "{\"items\":[{\"Id\":\"Stone\",\"Type\":\"Rock\",\"SellPrice\":5,\"PrintPrice\":3,\"Unlocked\":true,\"VendorItem\":true}],\"upgradeItems\":[]}";
        npc.GetComponent<DialogueSystemTrigger>().conversation = "Brock";
        npc.GetComponent<noConversation>().myTrigger = npc.GetComponent<DialogueSystemTrigger>();
        DialogueManager.AddConversation(new Conversation { Title = "Brock", dialogueEntries = {
            new DialogueEntry { DialogueText = "You have [var=Cash] gold, Zores level [var=ZoresRep], teleport A0 [var=TELEPORT_A0], [lua(GetItemCount(Key))] Key, [lua(GetItemCount(Letter))] Letter." },
            new DialogueEntry { DialogueText = "Take these for the road.", Sequence = "GiveMoney(30000); TakeMoney(500); GiveItem(Rock, Stone, 3); GiveRaceRep(2, 600); " +
                "GiveRaceRepLevel(0); GiveVendorRep(Brock, 100); UnlockSuit(1); UpdatePlayerBobbers(2); UpdatePlayerTeleports(0); UpdatePlayerTeleports(1); " +
                "GiveQuestItem(Key); GiveQuestItem(Map); GetQuestItem(Map); AddItem(Letter); AddItem(Letter); RemoveItem(Letter)" },
            new DialogueEntry { DialogueText = "Have a look at my wares.", Sequence = "StartShopMenu(Brock, 0)" } } });

        // The Slarah's sign: a vendor with no shop whose SHOP shows help; a notice board; a sign read by right click.
        GameObject help = Make("Slarah", typeof(BoxCollider2D), typeof(NPCDialoags));
        help.transform.position = new Vector3(4, -5, 0);
        NPCDialoags helper = help.GetComponent<NPCDialoags>();
        (helper.vendorName, helper.message) = ("Slarah", "Slarah has nothing to sell yet: come back in summer.");
        helper.dialoagList = Lines("Hello, [PlayerName].", "Summer comes soon, [PlayerName].");
        GameObject board = Make("NoticeBoard", typeof(BoxCollider2D), typeof(Messages));
        board.transform.position = new Vector3(2.5f, -5, 0);
        (board.GetComponent<Messages>().vendorName, board.GetComponent<Messages>().dialoagList) = ("NoticeBoard", Lines("", ""));
        board.GetComponent<Messages>().vendorInitShopData = "Seeds half price on the first day of each season.";
        GameObject sign = Make("Sign", typeof(BoxCollider2D), typeof(OpenMessage));
        sign.transform.position = new Vector3(5.5f, -5, 0);
        sign.GetComponent<OpenMessage>().Message = "Seed shop: open every day from six in the morning until eight in the evening, closed in winter.";

        // The MessageBox left of the spawn point: bumping it opens its dialogue; READ shows a toast, NO ends it.
        GameObject box = Make("MessageBox", typeof(BoxCollider2D), typeof(MessageBox));
        box.transform.position = new Vector3(1, -3, 0);
        box.GetComponent<MessageBox>().dialoagList = Lines("Welcome aboard, [PlayerName]!", "Read the captain's note?");
        box.GetComponent<MessageBox>().dialoagList[0].autoNextDialoag = true;
        box.GetComponent<MessageBox>().dialoagList[1].buttons = new List<DataDialoagBTNSetting> {
            new DataDialoagBTNSetting { btnText = "READ", btnColorIndex = 0, EndOnClick = true, onClick = new EventDelegate(() =>
                MessageToast.intance.showToast("Captain's note: water the seedlings every morning and sell the surplus to Brock.")) },
            new DataDialoagBTNSetting { btnText = "NO", btnColorIndex = 3, EndOnClick = true } };

        // The vendor's shop, as far as opening it with a vendor's stock and closing it ("VendorClose"); the game
        // scene holds the 3D printer it asks which schematics are unlocked.
        VendorSellUI shop = Make("VendorSellUI", typeof(UIPanel), typeof(TweenAlpha), typeof(randomItemControl), typeof(VendorSellUI)).GetComponent<VendorSellUI>();
        shop.popUpTween = shop.GetComponent<TweenAlpha>();
        shop.popUpTween.enabled = false;
        (shop.GetComponent<randomItemControl>().randomItemQuantities, shop.GetComponent<randomItemControl>().randomItemIndexes) = (new[] { 1 }, new[] { 0 });
        GameObject scroll = Make("ScrollView", shop.transform, typeof(ScrollViewNavigator));
        scroll.GetComponent<ScrollViewNavigator>().enabled = false;
        Make("ScrollBar", scroll.transform, typeof(UIScrollBar));
        Fill(shop);
        Fill(shop.GetComponent<randomItemControl>());
        Button("VendorClose", shop.CloseVendorSellUI);
        SeedsWalkers();
    }
}
