/*
 * Starts a game on the ship as Alice and plays one dialogue sequence of three commands, then
 * checks the player's gold, total earnings and bag slot. It then fills the bag with stones and
 * expects a second GiveItem to show the no-space toast instead of adding anything.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A dialogue sequence runs the game's own SequencerCommands: money and items given to the player.</summary>
public class SequenceTests : TestWorld
{
    [Fact]
    public void SequenceGivesMoneyAndItemsThroughTheGamesCommands()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
        PlayerData data = PlayerDataManager.intance.playerData;
        float gold = data.PlayerGold;

        DialogueManager.PlaySequence("GiveMoney(500); GiveItem(Rock, Stone, 3); TakeMoney(20)");
        EngineLoop.Run(2);

        // 500 given less 20 taken raises the gold by 480, while the earned total counts only the
        // 500 given.
        Assert.Equal(gold + 480, data.PlayerGold);
        Assert.Equal(500, data.totalGoldEarned);
        HUDItem slot = HUDBagPack.intance.hudItems.Find(i => i.itemId == "Stone");
        Assert.Equal(3, slot.NoOfItem);
        Assert.Empty(Object.FindObjectsOfType<SequencerCommand>());

        while (HUDBagPack.intance.addItemToHDU("Rock", "Stone", 1)) { }   // the bag full of stones
        DialogueManager.PlaySequence("GiveItem(Rock, Stone, 3)");
        Scenes.RunUntil(() => MessageToast.intance.messageLebel.text.StartsWith("There's no space"), 400);
        Assert.StartsWith("There's no space", MessageToast.intance.messageLebel.text);
        Assert.Empty(EngineLoop.errors);
    }
}
