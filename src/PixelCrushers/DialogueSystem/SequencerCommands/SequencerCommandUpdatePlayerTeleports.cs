using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandUpdatePlayerTeleports implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandUpdatePlayerTeleports : SequencerCommand
    {

        public SequencerCommandUpdatePlayerTeleports()
        {
          
        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Unlocks teleport number parameter 0 and always takes 10000 gold, with no balance check.
        /// </summary>
        public void Start()
        {
            PlayerDataManager.intance.playerData.teleportsUnlocked[int.Parse(GetParameter(0))] = true;
            PlayerDataManager.intance.playerData.PlayerGold -= 10000;
            Stop();
        }
       
    }

}
