/*
 * Holds the static isVip flag, which BuySuccessVip sets and SaveAllGame stores.
 */
using UnityEngine;

public class SystemVIP : MonoBehaviour {
    public static bool isVip;

    public void BuySuccessVip()
    {
        isVip = true;
    }
}
