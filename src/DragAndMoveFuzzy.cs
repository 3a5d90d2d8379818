/*
 * Moves the fuzzy with the pointer during a drag and records which way it last moved. Beginning a
 * drag switches off room colliders and takes the fuzzy out of its bath. Ending the drag restores
 * the colliders and drops the fuzzy into an IFuzzyInteractiveObject under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags the fuzzy with the pointer; the room's colliders and curtains are off while it is dragged, and
/// let go over a bath, the fuzzy falls into it.
/// </summary>
public class DragAndMoveFuzzy : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public enum MovingDirection
    {
        Left,
        Right
    }

    private Fuzzy _thisFuzzy;

    private void Awake()
    {
        _thisFuzzy = GetComponent<Fuzzy>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        GameController.Instance.ChangeObjectColliders(false);
        GameController.Instance.DraggingFuzzy(true);
        _thisFuzzy.RemoveFuzzyFromBath();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position);
        // An equal x changes nothing, so a purely vertical drag keeps the previous direction.
        if (position.x < transform.position.x)
        {
            _thisFuzzy.LastUsedFuzzyDirection = MovingDirection.Left;
        }
        else if (position.x > transform.position.x)
        {
            _thisFuzzy.LastUsedFuzzyDirection = MovingDirection.Right;
        }
        _thisFuzzy.SetFuzzyAtPosition(position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GameController.Instance.ChangeObjectColliders(true);
        GameController.Instance.DraggingFuzzy(false);
        GameObject target = eventData.pointerCurrentRaycast.gameObject;
        // The search walks up from the hit object, so a bath's child parts also count.
        IFuzzyInteractiveObject bath = target != null ? target.transform.GetComponentInParent<IFuzzyInteractiveObject>() : null;
        if (bath != null)
        {
            bath.FuzzyFallInToThisBath(_thisFuzzy);
        }
    }
}
