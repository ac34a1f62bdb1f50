/*
 * Keeps a stack count, defaulting to one, and copies each assigned count onto any attached
 * CollectableItem.
 */
using UnityEngine;

public class Magnesiumore : BasicObject
{
   int quantity=1;
   public int Quantity{
      get{
         return quantity;
      }

      set{
         quantity=value;
         // Only writes through this setter reach the CollectableItem.
         if(this.GetComponent<CollectableItem>()!=null){
            this.GetComponent<CollectableItem>().quantity=quantity;
         }
      }
   }
}
