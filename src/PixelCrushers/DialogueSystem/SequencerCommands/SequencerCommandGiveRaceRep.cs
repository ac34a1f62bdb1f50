using System;
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandGiveRaceRep implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandGiveRaceRep : SequencerCommand
    {

        public SequencerCommandGiveRaceRep()
        {
          
        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Parameter 0 is the race index and parameter 1 is the amount, parsed as a double and
        /// added to that race's reputation.
        /// </summary>
        public void Start()
        {
            Debug.Log("Working Race Rep");
            PlayerDataManager.intance.playerData.PlayerReputationRacee[int.Parse(GetParameter(0))] += Double.Parse(GetParameter(1));
            Stop();
        }
       
    }

}
