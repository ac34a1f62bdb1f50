/*
 * Marks the suit at the first parameter's index as unlocked, records that index under the
 * PlayerPrefs key Clickvalue, and then calls UpdateClick on the player's Playerdress component.
 */
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandUnlockSuit implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandUnlockSuit : SequencerCommand
    {
      
       

        // Update is called once per frame
        void Update()
        {

        }
        public void Start()
        {
            // The index is parsed for this first use before anything is written, so a non-numeric
            // parameter throws before any state changes.
            PlayerDataManager.intance.playerData.suitsUnlocked[int.Parse(GetParameter(0))] = true;
            Debug.Log(PlayerDataManager.intance.playerData.suitsUnlocked[int.Parse(GetParameter(0))]);
            PlayerPrefs.SetInt("Clickvalue", int.Parse(GetParameter(0)));
            Player.intance.gameObject.GetComponent<Playerdress>().UpdateClick();
            Stop();
        }
       
    }

}
