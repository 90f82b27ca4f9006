/*
 * Data row giving each map level its BigNumber target.
 */
using UnityEngine;

public class MapLevelModel {
    public MapLevelModel() { }
    public int level { get; set; }
    public BigNumber target { get; set; }
}
