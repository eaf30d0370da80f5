using System.Linq;
using UnityEngine;

public class SaveGameController : MonoBehaviour {
    /// <summary>
    /// Writes the game state into PlayerPrefs: items as "slot,type,grade" joined by ';'.
    /// </summary>
    public static void SaveAllGame()
    {
        PlayerPrefs.SetInt("Tutorial", GameManager.Tutorial);
        PlayerPrefs.SetInt("totalGem", GameManager.totalGem);
        PlayerPrefs.SetString("listItem", string.Join(";", SystemSetController.listItem.Select(item => string.Join(",", item))));
        PlayerPrefs.SetInt("isVip", SystemVIP.isVip ? 1 : 0);
        PlayerPrefs.SetInt("hasPet2", SystemPet.hasPet2 ? 1 : 0);
        PlayerPrefs.Save();
    }
}
