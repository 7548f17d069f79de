/*
 * Turns pointer input on this object into a unit direction from the object's position to the
 * pointer, plus a flag for whether a press is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

    private Vector2 currentDirection = new Vector2(1f, 0f);
    private bool dragging = false;

    public Vector2 GetCurrentDirection() {
        return currentDirection;
    }

    public bool IsDragging() {
        return dragging;
    }

    public void OnPointerDown(PointerEventData eventData) {
        dragging = true;
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData) {
        Vector2 delta = eventData.position - (Vector2)transform.position;
        // A pointer exactly on the object's position keeps the previous direction instead of
        // normalizing a zero vector.
        if (delta != Vector2.zero) {
            currentDirection = delta.normalized;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        dragging = false;
    }
}
