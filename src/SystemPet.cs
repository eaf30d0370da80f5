/*
 * Holds the static hasPet2 flag, which BuySuccessPet2 sets and SaveAllGame stores.
 */
using UnityEngine;

public class SystemPet : MonoBehaviour {
    public static bool hasPet2;

    public void BuySuccessPet2()
    {
        hasPet2 = true;
    }
}
