/*
 * Marked Serializable so Unity can store it inside serialized objects, and it holds three strings.
 */
using UnityEngine;

[System.Serializable]
public class ProductViewConfig {
    public string icon;
    public string background;
    public string item;
}
