/*
 * Shows the hairdryer's blowing animation and air sprite only while a fuzzy uses it, through the
 * IChangeSprite callbacks it registers with its MovableObject, and turns it to face the fuzzy's
 * last moving direction.
 */
using UnityEngine;

public class Hairdryer : MonoBehaviour, IChangeSprite
{
    private Animator _thisAnimator;

    private SpriteRenderer _blowingAirRenderer;

    private Vector3 _ownScale;

    private void Awake()
    {
        _thisAnimator = GetComponentInChildren<Animator>();
        _blowingAirRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        // The original scale is kept so each flip is computed from it rather than from a scale
        // that is already flipped.
        _ownScale = transform.localScale;
        TurnOnHairdryer(false);
    }

    private void Start()
    {
        GetComponent<MovableObject>().SetChangeSprite(this);
    }

    public void ChangeSpriteUpdate(Fuzzy fuzzy, bool wasDropped)
    {
        TurnOnHairdryer(true);
        // The x scale is the negated own one while the fuzzy last moved left, and the own one otherwise.
        Vector3 newScale = _ownScale;
        if (fuzzy.LastUsedFuzzyDirection == DragAndMoveFuzzy.MovingDirection.Left)
        {
            newScale.x *= -1;
        }
        transform.localScale = newScale;
    }

    public void ChangeSpriteOnRemove()
    {
        TurnOnHairdryer(false);
    }
    private void TurnOnHairdryer(bool turnOn)
    {
        _thisAnimator.enabled = turnOn;
        _blowingAirRenderer.enabled = turnOn;
    }
}
