using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tells its listeners that this part of an object was clicked.
/// </summary>
public class ClickedOnObjectPart : MonoBehaviour, IPointerClickHandler
{
    public delegate void ClickedEvent();
    public event ClickedEvent clickedEvent;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (clickedEvent != null)
        {
            clickedEvent();
        }
    }
}
