using System.Collections.Generic;
using UnityEngine;

public class SystemSetController : MonoBehaviour {
    /// <summary>
    /// The player's items, each a slot (0 to 5), a type and a grade.
    /// </summary>
    public static List<int[]> listItem = new List<int[]>();
    /// <summary>
    /// How many items the player holds in each slot, as TinhItem last counted them.
    /// </summary>
    public static int[] countItem = new int[6];

    public void AddItemToList(int slot, int type, int grade)
    {
        listItem.Add(new[] { slot, type, grade });
    }

    public void TinhItem()
    {
        countItem = new int[6];
        foreach (int[] item in listItem)
        {
            countItem[item[0]]++;
        }
    }
}
