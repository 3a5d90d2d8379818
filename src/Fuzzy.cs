using UnityEngine;

/// <summary>
/// The fuzzy creature, kept across scene loads: where it stands, which way it last moved, and the bath
/// it sits in, which it leaves when it is picked up again.
/// </summary>
public class Fuzzy : MonoBehaviour
{
    [SerializeField]
    private Sprite _normalSprite;
    [SerializeField]
    private Sprite _inBathSprite;

    private SpriteRenderer _thisSpriteRenderer;
    private IFuzzyInteractiveObject _currentInteractiveObject;

    public DragAndMoveFuzzy.MovingDirection LastUsedFuzzyDirection { get; set; }

    private void Awake()
    {
        _thisSpriteRenderer = GetComponent<SpriteRenderer>();
        DontDestroyOnLoad(this.gameObject);
    }

    public void SetFuzzyAtPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void SetSortingLayerForFuzzy(SortingLayers layer, bool isInFront)
    {
        _thisSpriteRenderer.sortingLayerName = layer.ToString();
        _thisSpriteRenderer.sortingOrder = isInFront ? 1 : 0;
    }

    public void ShowFuzzyInBath()
    {
        _thisSpriteRenderer.sprite = _inBathSprite;
    }

    public void PlaceFuzzyInBath(IFuzzyInteractiveObject interactiveObject)
    {
        _currentInteractiveObject = interactiveObject;
    }

    public void RemoveFuzzyFromBath()
    {
        // A bath left behind by a reload gives way to the one of the same kind in the new scene.
        if (_currentInteractiveObject is Object bath && bath == null)
        {
            _currentInteractiveObject = FindObjectOfType(bath.GetType()) as IFuzzyInteractiveObject;
        }
        if (_currentInteractiveObject != null)
        {
            _currentInteractiveObject.RemoveFuzzyFromObject();
            _currentInteractiveObject = null;
            _thisSpriteRenderer.sprite = _normalSprite;
        }
    }
}
