using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandGiveMoney implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandGiveMoney : SequencerCommand
    {
       
       

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Parameter 0 is an integer amount. It is added both to the current gold and to the
        /// lifetime earnings total. A non-numeric value throws FormatException.
        /// </summary>
        public void Start()
        {
            Debug.Log("Working money");
            PlayerDataManager.intance.playerData.PlayerGold += int.Parse(GetParameter(0));
            PlayerDataManager.intance.playerData.totalGoldEarned += int.Parse(GetParameter(0));
            Stop();
        }
       
    }

}
