using UnityEngine;

/// <summary>
/// Hairdryer that animates and shows its air sprite only while it is used on a fuzzy.
/// </summary>
public class Hairdryer : MonoBehaviour, IChangeSprite
{
    private Animator _thisAnimator;

    private SpriteRenderer _blowingAirRenderer;

    private void Awake()
    {
        _thisAnimator = GetComponentInChildren<Animator>();
        _blowingAirRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        // The dryer starts switched off.
        TurnOnHairdryer(false);
    }

    private void Start()
    {
        GetComponent<MovableObject>().SetChangeSprite(this);
    }

    public void ChangeSpriteUpdate(Fuzzy fuzzy, bool wasDropped)
    {
        TurnOnHairdryer(true);
        // The x scale is flipped every time the fuzzy last moved left; nothing here flips it back.
        if (fuzzy.LastUsedFuzzyDirection == DragAndMoveFuzzy.MovingDirection.Left)
        {
            Vector3 newScale = transform.localScale;
            newScale.x *= -1;
            transform.localScale = newScale;
        }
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
