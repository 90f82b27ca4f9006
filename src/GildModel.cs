/*
 * Data row giving a level its double profit and integer cost.
 */
using UnityEngine;

public class GildModel
{
    public GildModel() { }
    public int ID { get; set; }
    public int level { get; set; }
    public double profit { get; set; }
    public int cost { get; set; }
}
