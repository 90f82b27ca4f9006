/*
 * Data row linking a place string to a diamond_count, keyed by id.
 */
using UnityEngine;

public class PayShortcutModel {
    public PayShortcutModel() { }
    public int id { get; set; }
    public string place { get; set; }
    public int diamond_count { get; set; }
}
