using UnityEngine;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// SequencerCommandStartShopMenu implementation for the Dialogue System.
    /// </summary>
    public class SequencerCommandStartShopMenu : SequencerCommand
    {
       
       

        // Update is called once per frame
        void Update()
        {
         
        }
        /// <summary>
        /// Parameter 0 is the vendor name, used to find the scene object "&lt;name&gt;ShopData".
        /// Parameter 1 picks the MarketPlaceIcon sprite.
        /// </summary>
        public void Start()
        {
            string vendorName = GetParameter(0);
            int vendorIconIndex = int.Parse(GetParameter(1));
            Debug.Log(GameObject.Find(vendorName + "ShopData"));
            string vendorInitShopData = GameObject.Find(vendorName + "ShopData").GetComponent<NPCDialoags>().vendorInitShopData;
            // The items the vendor returns are saved under this vendor's key when the menu closes,
            // and the command ends there, so the sequence goes on.
            VendorSellUI.instance.OpenVendorSellUI(vendorName, Resources.Load("Graphics/Market Place UI/MarketPlaceIcon" + vendorIconIndex) as Sprite, vendorInitShopData, (items) => {
                PlayerPrefs.SetString(vendorName + "_vendor_shop_data", items);
                Stop();
            });
        }
       
    }

}
