/*
 * Adds an item to the HUD bag through HUDBagPack from the command's three parameters, the third
 * parsed as an int, and shows a toast when the add reports failure.
 */
using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandGiveItem implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandGiveItem : SequencerCommand
    {

        public SequencerCommandGiveItem()
        {
          
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void Start()
        {
            if (!HUDBagPack.intance.addItemToHDU(GetParameter(0), GetParameter(1), int.Parse(GetParameter(2)), 0))
            {
                MessageToast.intance.showToast("There's no space in your inventory!", 2f, 0.5f, 0.25f);
            }
            // The command ends whether or not the item fit.
            Stop();
        }
       
    }

}
