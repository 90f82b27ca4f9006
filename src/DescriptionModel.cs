/*
 * Data row mapping a Tid key to its English text.
 */
using UnityEngine;

public class DescriptionModel
{
    public DescriptionModel(){ }
    public string Tid { get; set; }
    public string English { get; set; }
}
