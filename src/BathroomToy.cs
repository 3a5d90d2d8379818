using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A toy that bobs up and down while it is in the tub; starting a drag takes it out.
/// </summary>
public class BathroomToy : MonoBehaviour , IBeginDragHandler {
    private Transform _thisTransform;
    [HideInInspector]
    public bool isInBathTub;

    [SerializeField]
    private float amplitude;
    [SerializeField]
    private float speed;

    private float _yPosition;

    private float _newYPosition;

    private void Awake() {
        _thisTransform = transform;
    }
    private void Update() {
            if (isInBathTub) {
                // The toy bobs around the height at which it was put in; a height that differs from
                // the last bob is a new placement.
                if (_thisTransform.position.y != _newYPosition) {
                    _yPosition = _thisTransform.position.y;
                }
                _newYPosition = _yPosition + amplitude * Mathf.Sin(speed * Time.time);
                _thisTransform.position = new Vector3(_thisTransform.position.x, _newYPosition, _thisTransform.position.z);
            }
    }
    public void OnBeginDrag(PointerEventData eventData) {
        isInBathTub = false;
    }
}
