/*
 * Data row giving a free bonus type, number and time_minutes.
 */
using UnityEngine;

public class FreeBonusModel {
    public FreeBonusModel() { }
    public int id { get; set; }
    public int type { get; set; }
    public int number { get; set; }
    public int time_minutes { get; set; }
}
