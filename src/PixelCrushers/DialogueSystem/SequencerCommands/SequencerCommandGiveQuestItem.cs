/*
 * Stores the first parameter as a quest item name in the first null or empty slot of the player's
 * quest item array.
 */
using System;
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandGiveQuestItem implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandGiveQuestItem : SequencerCommand
    {

        // Update is called once per frame
        void Update()
        {

        }
        public void Start()
        {
            Debug.Log("Working Quest Item");
            for(int i = 0; i < PlayerDataManager.intance.playerData.questItems.Length; i++)
            {
                Debug.Log(i);
                // If every slot is filled the loop ends without storing the name, and the command
                // still stops.
                if (String.IsNullOrEmpty(PlayerDataManager.intance.playerData.questItems[i]))
                {
                    PlayerDataManager.intance.playerData.questItems[i] = GetParameter(0);
                    break;
                }
            }
            Stop();
        }
       
    }

}
