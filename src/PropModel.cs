/*
 * Prop row holding an integer price and angelBonus beside a double dollar amount, with time and
 * platform kept as raw strings.
 */
using UnityEngine;

public class PropModel {
    public PropModel() { }
    public int id { get; set; }
    public int type { get; set; }
    public string describe { get; set; }
    public string time { get; set; }
    public int rate { get; set; }
    public int price { get; set; }
    public int angelBonus { get; set; }
    public double dollar { get; set; }
    public string platform { get; set; }
}
