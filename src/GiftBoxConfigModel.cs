/*
 * Gift box row whose ID, reqirement and reward are public fields, not properties.
 */
using UnityEngine;

public class GiftBoxConfigModel {
    public GiftBoxConfigModel() { }
    public int ID;
    public int reqirement;
    public string reward;
}
