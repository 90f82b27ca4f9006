/*
 * Plain data row pairing an id and body string with head and leg x/y positions.
 */
using UnityEngine;

public class ClothModel {
    public ClothModel() { }
    public int id { get; set; }
    public string body { get; set; }
    public float head_pos_x { get; set; }
    public float head_pos_y { get; set; }
    public float leg_pos_x { get; set; }
    public float leg_pos_y { get; set; }

}
