/*
 * Slots row giving each id a type, num and integer weight.
 */
using UnityEngine;

public class SlotsModel {
    public SlotsModel() { }
    public int id { get; set; }
    public int type { get; set; }
    public int num { get; set; }
    public int weight { get; set; }

}
