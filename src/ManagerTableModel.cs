/*
 * Manager row tying an id to a businessId, with a BigNumber needMoney, type, float bonus and
 * prizeType.
 */
using UnityEngine;

public class ManagerTableModel {
    public ManagerTableModel() { }
    public int id { get; set; }
    public string name { get; set; }
    public int businessId { get; set; }
    public BigNumber needMoney { get; set; }
    public int type { get; set; }
    public float bonus { get; set; }
    public int prizeType { get; set; }


}
