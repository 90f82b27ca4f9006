/*
 * Bonus row pairing a long need_number with speed, long profit and an effectBussinessId string.
 */
using UnityEngine;

public class ProductAchieveBonus 
{
    public ProductAchieveBonus() { }
    public long need_number { get; set; }
    public int speed { get; set; }
    public long profit { get; set; }
    public string effectBussinessId { get; set; }
}
