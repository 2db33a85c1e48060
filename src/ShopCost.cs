/*
 * Holds a shop entry's star price, character index and buyable flag.
 */
using UnityEngine;

public class ShopCost : MonoBehaviour {

    public int starCost;
    public int theCharacter;
    public bool isBuyable = true;
}
