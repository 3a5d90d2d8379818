/*
 * Swaps the towel sprite between three looks: hanging when the scene starts, new when a drag
 * begins, and in use once a fuzzy uses it through the IChangeSprite callback registered with its
 * MovableObject. Removing the fuzzy changes nothing, so the towel stays in use until the next
 * drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Towel : MonoBehaviour, IBeginDragHandler, IChangeSprite
{
    enum TowelState
    {
        Hanging, New, InUse
    };

    [SerializeField]
    private Sprite _towelHanging;
    [SerializeField]
    private Sprite _towelIsNew;
    [SerializeField]
    private Sprite _towelInUse;

    private SpriteRenderer _thisSpriteRenderer;

    private void Awake()
    {
        // The renderer is fetched in Awake so it exists before Start sets the hanging sprite.
        _thisSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        SetTowelToHaning();
        GetComponent<MovableObject>().SetChangeSprite(this);
    }

    public void SetTowelToHaning()
    {
        SetSpriteForTowel(TowelState.Hanging);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SetSpriteForTowel(TowelState.New);
    }

    public void ChangeSpriteUpdate(Fuzzy fuzzy, bool wasDropped)
    {
        SetSpriteForTowel(TowelState.InUse);
    }
    public void ChangeSpriteOnRemove()
    {

    }
    private void SetSpriteForTowel(TowelState state)
    {
        switch (state)
        {
            case TowelState.Hanging:
                _thisSpriteRenderer.sprite = _towelHanging;
                break;
            case TowelState.New:
                _thisSpriteRenderer.sprite = _towelIsNew;
                break;
            case TowelState.InUse:
                _thisSpriteRenderer.sprite = _towelInUse;
                break;
        }
    }
}
