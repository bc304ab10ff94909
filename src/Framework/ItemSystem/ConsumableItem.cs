/*
 * Item that also carries a count, which starts at zero; SetCount accepts any int.
 */
using UnityEngine;

namespace Framework.ItemSystem
{
  public class ConsumableItem : Item
  {
    private int count;

    public int GetCount()
    {
      return count;
    }

    public void SetCount( int count )
    {
      this.count = count;
    }
  }
}
