using UnityEngine;

/// <summary>
/// Passes the soap bubble animation's end event up to the parent Shower.
/// </summary>
public class TriggerSoapBubbles : MonoBehaviour {
    private Shower _thisShower;

    private void Awake() {
        _thisShower = GetComponentInParent<Shower>();
    }

    /// <summary>
    /// Trigger event , called from the animator from the soap bubble fall into bath tub animation
    /// Called at the end of the soap bubble animation
    /// </summary>
    public void ShowSoapBubbles() {
        _thisShower.SoapBubbleReachEnd();
    }
}
