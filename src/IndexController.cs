/*
 * Unity component that stores one public integer index on its game object.
 */
using UnityEngine;

public class IndexController : MonoBehaviour {
    public int index;
}
