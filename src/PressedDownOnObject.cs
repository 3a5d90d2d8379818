using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tells its listeners that the pointer was pressed down on this object.
/// </summary>
public class PressedDownOnObject : MonoBehaviour, IPointerDownHandler
{
    public delegate void PressDownEvent();
    public event PressDownEvent pressDownEvent;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pressDownEvent != null)
        {
            pressDownEvent();
        }
    }
}
