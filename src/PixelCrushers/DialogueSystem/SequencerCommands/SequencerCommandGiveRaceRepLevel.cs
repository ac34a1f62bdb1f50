/*
 * Sets the reputation for the race index in the first parameter to the value
 * PlayerReputationRaceNextLevelXP returns for that index.
 */
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandGiveRaceRepLevel implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandGiveRaceRepLevel : SequencerCommand
    {

        public SequencerCommandGiveRaceRepLevel()
        {
          
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void Start()
        {
            Debug.Log("Working Race Rep");
            double nextReputation = PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(int.Parse(GetParameter(0)));
            // Adding the difference lands exactly on the target: with 120 now and 200 next, 80 is
            // added to make 200; a value already above the target gives a negative difference and
            // is lowered to it.
            double amountNeeded = nextReputation - PlayerDataManager.intance.playerData.PlayerReputationRacee[int.Parse(GetParameter(0))];
            PlayerDataManager.intance.playerData.PlayerReputationRacee[int.Parse(GetParameter(0))] += amountNeeded;
            Stop();
        }
       
    }

}
