/*
 * View row per product id: a sequence sprite name, its sprite_num count, plus icon_scale and
 * speed_level floats.
 */
using UnityEngine;

public class ProductViewConfigModel {
    public ProductViewConfigModel() { }
    public string id { get; set; }
    public string icon_sequencesprite { get; set; }
    public int sprite_num { get; set; }
    public float icon_scale { get; set; }
    public float speed_level { get; set; }
}
