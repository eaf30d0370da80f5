/*
 * Unity component that stores two public integers, indexPos and indexType, on its game object.
 */
using UnityEngine;

public class IndexJewels : MonoBehaviour {
    public int indexPos;
    public int indexType;
}
