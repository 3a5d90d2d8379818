using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An object dragged with the pointer and used on the fuzzy through its IChangeSprite; let go, it goes
/// back to where it lay unless a drop target asked to keep it.
/// </summary>
public class MovableObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [HideInInspector]
    public bool shouldIgnoreDeselect;

    private IChangeSprite _changeSprite;
    private Vector3 _lyingPosition;
    private bool _isOverFuzzy;

    public void SetChangeSprite(IChangeSprite changeSprite)
    {
        _changeSprite = changeSprite;
    }

    public void SetSortingForRenderers(SortingLayers layer, bool isInFront)
    {
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.sortingLayerName = layer.ToString();
            spriteRenderer.sortingOrder = isInFront ? 1 : 0;
        }
    }

    public void PlaceObjectAtPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        shouldIgnoreDeselect = false;
        _lyingPosition = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Camera.main.ScreenToWorldPoint(eventData.position);
        UseOnFuzzy(FuzzyUnderPointer(eventData), false);
    }

    /// <summary>
    /// Called after the drop target's OnDrop, which may have set shouldIgnoreDeselect.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        UseOnFuzzy(FuzzyUnderPointer(eventData), true);
        if (!shouldIgnoreDeselect)
        {
            transform.position = _lyingPosition;
            UseOnFuzzy(null, false);
        }
    }

    private static Fuzzy FuzzyUnderPointer(PointerEventData eventData)
    {
        GameObject target = eventData.pointerCurrentRaycast.gameObject;
        return target != null ? target.transform.GetComponentInParent<Fuzzy>() : null;
    }

    private void UseOnFuzzy(Fuzzy fuzzy, bool wasDropped)
    {
        if (fuzzy != null)
        {
            _isOverFuzzy = true;
            _changeSprite?.ChangeSpriteUpdate(fuzzy, wasDropped);
        }
        else if (_isOverFuzzy)
        {
            _isOverFuzzy = false;
            _changeSprite?.ChangeSpriteOnRemove();
        }
    }
}
