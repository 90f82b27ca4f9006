// Stand-in for NGUI's UISprite: a component holding the name of the sprite it shows; it draws nothing.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
}
