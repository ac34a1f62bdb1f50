using System;
using System.Collections.Generic;
using UnityEngine;

public class FishingUpgrade : UpgradeBase
{
    public List<float> VPriceList;
    /// <summary>
    /// Raises playerBobbers by no (default 1) up to a ceiling of 2 at FishigMessgae 3 and 3 at
    /// FishigMessgae 5; any other state of level and bobbers shows nothing.
    /// </summary>
    public override void Upgrade(int no = 1)//max 2  
    {
        print("Fishing updated");
        int m = PlayerDataManager.intance.playerData.playerBobbers + no;
        // First step: needs exactly 1 bobber and level 3, so with no = 1, m is 2.
        if (m <= 2&& Player.intance.FishigMessgae>=3 && PlayerDataManager.intance.playerData.playerBobbers==1)
        {
            // Gold is taken with no balance check here, so a caller that needs one must check
            // before calling. The price is read before the bobbers grow.
            PlayerDataManager.intance.playerData.PlayerGold -= GetPrice();
            PlayerDataManager.intance.playerData.playerBobbers = m;
            MessageToast.intance.showToast("Fishing Distance Increased!", 2, 0.5f, 0.25f);
            // Looks the sound object up by name on each upgrade; renaming "Unlock Sound" in the
            // scene breaks this line.
            GameObject.Find("Unlock Sound").GetComponent<AudioSource>().Play();
        }
        else if(Player.intance.FishigMessgae < 3 && m <= 2 && PlayerDataManager.intance.playerData.playerBobbers == 1)
        { 
            MessageToast.intance.showToast("Fishing needs to be at least level 3.", 2, 0.5f, 0.25f);
        }
        else if(Player.intance.FishigMessgae < 3 && m <= 2 && PlayerDataManager.intance.playerData.playerBobbers == 0)
        {
            MessageToast.intance.showToast("You need the Fishing Tool to upgrade it.", 2, 0.5f, 0.25f);
        }
        else if (m >= 3 && Player.intance.FishigMessgae >= 5 && PlayerDataManager.intance.playerData.playerBobbers==2)
        {
            PlayerDataManager.intance.playerData.PlayerGold -= GetPrice();
            PlayerDataManager.intance.playerData.playerBobbers = m;
            MessageToast.intance.showToast("Fishing Distance Increased!", 2, 0.5f, 0.25f);
            GameObject.Find("Unlock Sound").GetComponent<AudioSource>().Play();
            
        } else if(m >= 3 && Player.intance.FishigMessgae < 5 && PlayerDataManager.intance.playerData.playerBobbers == 2)
        {
            MessageToast.intance.showToast("Fishing needs to be at least level 5.", 2, 0.5f, 0.25f);
        }
        else if (m >= 3 && Player.intance.FishigMessgae >= 5 && PlayerDataManager.intance.playerData.playerBobbers == 3)
        {
            MessageToast.intance.showToast("Fishing already maxed out.", 2, 0.5f, 0.25f);
        }
    }
    /// <summary>
    /// The price index is the bobber count the upgrade starts from; past the end of VPriceList the
    /// base Price applies, e.g. with 2 entries an index of 2 returns Price.
    /// </summary>
    public override float GetPrice()
    {
        int m = PlayerDataManager.intance.playerData.playerBobbers;
        if (m < VPriceList.Count)
        {
            return VPriceList[m];
        }
        else
        {
            return Price;
        }
    }
}
