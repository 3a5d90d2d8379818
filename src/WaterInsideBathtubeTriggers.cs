using UnityEngine;

/// <summary>
/// Passes the fill animation's events to the parent Shower and turns the water collider on or off
/// through the global collider event.
/// </summary>
public class WaterInsideBathtubeTriggers : MonoBehaviour {
    
    private Shower _thisShower;
    private BoxCollider2D _thisBoxCollider2D;

    private void Awake() {
        _thisShower = GetComponentInParent<Shower>();
        _thisBoxCollider2D = GetComponent<BoxCollider2D>();
    }

    private void Start() {
        GameController.Instance.changeObjectCollidersEvent += EnableCollider;
    }

    private void OnDestroy() {
        GameController.Instance.changeObjectCollidersEvent -= EnableCollider;
    }

    /// <summary>
    /// Trigger event , called from the animator from the filling water animation
    /// Called at the beginning of the filling water animation(empty tub animation)
    /// </summary>
    public void BeginningOfAnimation() {
        // The fill clip's first frame marks the tub as empty, which also happens when it is played
        // backwards.
        _thisShower.BathTubIsEmpty();
    }
    /// <summary>
    /// Trigger event , called from the animator from the filling water animation
    /// Called at the end of the filling water animation(filled tub animation)
    /// </summary>
    public void EndOfAnimation() {
        _thisShower.BathTubIsFull();
    }
    /// <summary>
    /// Trigger event , called from animator when filling water animation reaches the water spot
    /// </summary>
    public void BathTubeContainWater() {
        _thisShower.BathTubToContainWater();
    }

    private void EnableCollider(bool enable) {
        // A null check, so objects without a collider ignore the event.
        if (_thisBoxCollider2D != null) {
            _thisBoxCollider2D.enabled = enable;
        }
    }
}
