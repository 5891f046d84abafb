/*
 * Holds an item's x and y grid indices as plain fields.
 */
using UnityEngine;

public class ItemIndex : MonoBehaviour {
    public int xIndex;
    public int yIndex;
}
