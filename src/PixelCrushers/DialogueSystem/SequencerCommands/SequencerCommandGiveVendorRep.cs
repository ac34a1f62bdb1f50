using System;
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandGiveVendorRep implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandGiveVendorRep : SequencerCommand
    {

        public SequencerCommandGiveVendorRep()
        {
          
        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Parameter 0 is the vendor key and parameter 1 is the amount added. The key must already
        /// exist in PlayerReputationVendor.
        /// </summary>
        public void Start()
        {
            Debug.Log("Working Vendor Rep");
            PlayerDataManager.intance.playerData.PlayerReputationVendor[GetParameter(0)] += Double.Parse(GetParameter(1));
            Stop();
        }
       
    }

}
