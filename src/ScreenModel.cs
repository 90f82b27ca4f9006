/*
 * Unity asset, made from Config/ScreenConfig, that stores the design screen width and height as
 * integers.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Config/ScreenConfig")]
public class ScreenModel : ScriptableObject
{
    [Header("设计屏幕宽度")]
    public int ScreenWidth;
    [Header("设计屏幕高度")]
    public int ScreenHeight;
}
