/*
 * Upgrade row for a bussinessId, with integer profit and type and a BigNumber price.
 */
using UnityEngine;

public class UpgradeModel {
    public UpgradeModel() { }
    public int id { get; set; }
    public int bussinessId { get; set; }
    public int profit { get; set; }
    public int type { get; set; }
    public BigNumber price { get; set; }
}
