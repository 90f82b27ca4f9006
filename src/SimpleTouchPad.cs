using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A touch pad: gives the drag's direction from where the touch began, normalised, and zero once
/// the touch is released.
/// </summary>
public class SimpleTouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private Vector2 origin;
    private Vector2 direction;

    public void OnPointerDown(PointerEventData data)
    {
        origin = data.position;
        direction = Vector2.zero;
    }

    public void OnDrag(PointerEventData data)
    {
        direction = (data.position - origin).normalized;
    }

    public void OnPointerUp(PointerEventData data)
    {
        direction = Vector2.zero;
    }

    public Vector2 GetDirection()
    {
        return direction;
    }
}
