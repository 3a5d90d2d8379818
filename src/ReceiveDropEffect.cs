using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tells its listeners which dragged object was dropped on this one.
/// </summary>
public class ReceiveDropEffect : MonoBehaviour, IDropHandler
{
    public delegate void DropObjectEvent(GameObject droppedObject);
    public event DropObjectEvent dropObjectEvent;

    public void OnDrop(PointerEventData eventData)
    {
        if (dropObjectEvent != null)
        {
            dropObjectEvent(eventData.pointerDrag);
        }
    }
}
