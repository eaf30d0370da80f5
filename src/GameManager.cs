using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Tutorial step the player has reached; the shop sets up the store from step 4 on.
    /// </summary>
    public static int Tutorial;
    public static int totalGem;
}
