/*
 * Data row pairing an ID with an integer multiplier, holding no logic.
 */
using UnityEngine;

public class GildMoneyCostModel
{
    public GildMoneyCostModel() { 
    }

    public int ID { get; set; }
    public int multiplier { get; set; }
}
