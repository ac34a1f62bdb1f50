/*
 * Shop upgrades. The base class holds a name, type, price and description; its Upgrade only logs,
 * and its GetPrice returns Price. The two bag upgrades grow HUDBagPack's first or second bag by no
 * slots, up to SECOND_BAG_START, and charge PlayerGold the VPriceList price for the bag's current
 * size.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class UpgradeBase : MonoBehaviour
{
    public string Name;
    public string Type;
    public float Price;
    [TextArea]
    public string Description;
    public virtual void Upgrade(int no=1)
    {
        
        print(gameObject.name + " Upgrade ");

    }


    public virtual float GetPrice() {
        return Price;
    }
}
public class FirstBagUpgrade : UpgradeBase
{
    public List<float> VPriceList;
    public override void Upgrade(int no = 1)
    {
        
        print("First bag updated");
        int newValue = HUDBagPack.intance.FirstBagSize + no;
        // A step that would go past SECOND_BAG_START changes nothing and only shows the toast.
        if (newValue <= HUDBagPack.SECOND_BAG_START)
        {
            // The price is read before the size grows: the one the shop showed for this step.
            PlayerDataManager.intance.playerData.PlayerGold -= GetPrice();
            HUDBagPack.intance.FirstBagSize = newValue;
            MessageToast.intance.showToast("1 slot upgraded to farming bag pack.");
        }
        else
        {
            MessageToast.intance.showToast("All slot already upgraded.");

        }
    }
    public override float GetPrice()
    {
        // The index is the size modulo BAG_DEFAULT_SIZE, so a size of BAG_DEFAULT_SIZE + 2 reads
        // entry 2, and a size equal to SECOND_BAG_START reads entry 6; VPriceList must therefore
        // reach both index 6 and index BAG_DEFAULT_SIZE - 1.
        int priceIndex = HUDBagPack.intance.FirstBagSize % HUDBagPack.BAG_DEFAULT_SIZE;
        priceIndex = HUDBagPack.intance.FirstBagSize == HUDBagPack.SECOND_BAG_START ? 6 : priceIndex;
        // % keeps the sign of its left operand, so only a negative size falls back to Price.
        if (priceIndex > -1)
        {
            return VPriceList[priceIndex];
        }
        return Price;

    }
}
public class SecondBagUpgrade : UpgradeBase
{
    public List<float> VPriceList;
    public override void Upgrade(int no = 1)
    {

        print("Second bag updated");
        int newValue = HUDBagPack.intance.SecondBagSize + no;
        if (newValue <= HUDBagPack.SECOND_BAG_START)
        {
            PlayerDataManager.intance.playerData.PlayerGold -= GetPrice();
            HUDBagPack.intance.SecondBagSize = newValue;
            MessageToast.intance.showToast("1 slot upgraded to minral bag pack.");
        }
        else
        {
            MessageToast.intance.showToast("All slot already upgraded.");
        }
    }
    public override float GetPrice()
    {
        // Same indexing as the first bag, but using SecondBagSize.
        int priceIndex = HUDBagPack.intance.SecondBagSize % HUDBagPack.BAG_DEFAULT_SIZE;
        priceIndex = HUDBagPack.intance.SecondBagSize == HUDBagPack.SECOND_BAG_START ? 6 : priceIndex;
        if (priceIndex > -1)
        {
            return VPriceList[priceIndex];
        }
        return Price;
    }
}
