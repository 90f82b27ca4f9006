/*
 * Data row pairing an Id with a Units string, each property backed by a private field with no
 * extra logic.
 */
using UnityEngine;

public class UnitsModel
{
    public UnitsModel() { }

    private int id;
    public int Id
    {
        set { id = value; }
        get { return id; }
    }

    private string units;
    public string Units
    {
        set { units = value; }
        get { return units; }
    }
}
