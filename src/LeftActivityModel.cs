/*
 * Left-side activity entry: order and particle_effect are properties, and the names, sprites,
 * ActivityType and prefab are public fields.
 */
using UnityEngine;

public class LeftActivityModel {
    public LeftActivityModel() {
    }
    public string order { get; set; }
    public int particle_effect { get; set; }

    public string name;
    public string iconSprite;
    public string backgroundSprite;
    public ActivityType type;
    public string prefabName;
}
