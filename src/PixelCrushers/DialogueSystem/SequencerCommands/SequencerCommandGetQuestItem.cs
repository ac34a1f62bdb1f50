/*
 * Removes one quest item from the player's quest item slots when a dialogue sequence runs this
 * command, taking the item name from the first parameter.
 */
using System;
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandGetQuestItem implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandGetQuestItem : SequencerCommand
    {


        // Update is called once per frame
        void Update()
        {

        }
        public void Start()
        {
            Debug.Log("Getting Item " + GetParameter(0));
            for(int i = 0; i < PlayerDataManager.intance.playerData.questItems.Length; i++)
            {
                // Empty slots are skipped, and only the first slot equal to the name is cleared;
                // if none match, the slots stay as they were.
                if (!String.IsNullOrEmpty(PlayerDataManager.intance.playerData.questItems[i]))
                {
                    if (PlayerDataManager.intance.playerData.questItems[i] == GetParameter(0))
                    {
                        PlayerDataManager.intance.playerData.questItems[i] = string.Empty;
                        break;
                    }
                }
            }
            Stop();
        }
       
    }

}
