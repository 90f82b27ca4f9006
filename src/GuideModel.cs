/*
 * Describes one tutorial guide step. Path strings pick the object to highlight and the button to
 * click. Other fields hold dialog text and offsets, arrow direction, mask shape and sizes, delays,
 * and which maps may trigger the step. Steps link to each other through next_step_id, and the
 * class only stores these values.
 */
using UnityEngine;

public class GuideModel
{
    public GuideModel() { }
    public int id { get; set; }
    public int stepid { get; set; }
    public string guide_obj_path { get; set; }
    public string click_btn_path { get; set; }
    public string dialog_text { get; set; }
    public int arrow_dir { get; set; }
    public int next_step_id { get; set; }
    public bool show_mask { get; set; }
    public GuideCheckType check_type { get; set; }
    public string trigger_condition { get; set; }
    public Vector3 click_area_offset { get; set; }
    public Vector3 arrow_offset { get; set; }
    public GuideViewType view_type { get; set; }
    public int click_radius { get; set; }
    public MaskType mask_type { get; set; }
    public Vector2 rect_mask { get; set; }
    public Vector3 dialog_offset { get; set; }
    public ClickEventType click_event_type { get; set; }
    public int relevance_windowid { get; set; }
    public string event_log { get; set; }
    /// <summary>
    /// guide_delay is an integer while delay_next is a float, and neither sets its unit here.
    /// </summary>
    public int guide_delay { get; set; }
    public float delay_next { get; set; }
    /// <summary>
    /// all_map_trigger sits beside separate flags for the home, adventure and event maps, and
    /// nothing here combines them.
    /// </summary>
    public bool all_map_trigger { get; set; }
    public bool home_map_trigger { get; set; }
    public bool adventure_map_trigger { get; set; }
    public bool event_map_trigger { get; set; }
    /// <summary>
    /// The max and min mask radius are stored as given, with no range check in this class.
    /// </summary>
    public float max_mask_radius { get; set; }
    public float min_mask_radius { get; set; }
    public GuideCharacterDialogType character_dialog_type { get; set; }
    public bool circle_mask_anim { get; set; }
    public Vector3 charecter_dialog_root_offset { get; set; }
    public bool delay_hide_mask { get; set; }
}
