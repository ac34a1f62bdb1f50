using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandUpdatePlayerBobbers implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandUpdatePlayerBobbers : SequencerCommand
    {

        public SequencerCommandUpdatePlayerBobbers()
        {
          
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void Start()
        {
            PlayerDataManager.intance.playerData.playerBobbers = int.Parse(GetParameter(0));
            Stop();
        }
       
    }

}
