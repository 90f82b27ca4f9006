/*
 * Product row with a string id, BigNumber base revenue and cost, and double rate and need_time,
 * doing no calculations.
 */
using UnityEngine;

public class ProductDataConfig {
    public ProductDataConfig() { }
    public string id { get; set; }
    public string name { get; set; }
    public BigNumber baseRevenue { get; set; }
    public BigNumber baseCost { get; set; }
    public double rate { get; set; }
    public double need_time { get; set; }
}
