using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandTakeMoney implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandTakeMoney : SequencerCommand
    {

        public SequencerCommandTakeMoney()
        {
          
        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Subtracts parameter 0 from gold with no check on the balance, so gold can go below zero.
        /// </summary>
        public void Start()
        {
            Debug.Log("Taking Money");
            PlayerDataManager.intance.playerData.PlayerGold -= int.Parse(GetParameter(0));
            Stop();
        }
       
    }

}
