using UnityEngine;

/// <summary>
/// The room's light: an overlay whose colour follows the weather outside, darkened as the two window
/// curtains close.
/// </summary>
public class Room : MonoBehaviour
{
    [SerializeField]
    private Color[] _weatherLights;
    [SerializeField]
    private Color _closedCurtainsLight;

    private SpriteRenderer _lightOverlay;
    private WeatherTypes _weather;
    private float _leftCurtainProcentage;
    private float _rightCurtainProcentage;

    private void Awake()
    {
        _lightOverlay = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        UpdateLightValues(GameController.Instance.GetWeatherTypeOfCurrentRoom(), true);
    }

    public void ChangeLightIntensity(float procentage, DragToChangeCurtain.DraggingPivotPoint side)
    {
        if (side == DragToChangeCurtain.DraggingPivotPoint.LeftSide)
        {
            _leftCurtainProcentage = procentage;
        }
        else
        {
            _rightCurtainProcentage = procentage;
        }
        ApplyLight();
    }

    /// <summary>
    /// Sets the weather; unless the room is only loading, it is saved so that the window shows it again
    /// after a reload.
    /// </summary>
    public void UpdateLightValues(WeatherTypes weather, bool isLoading)
    {
        _weather = weather;
        if (!isLoading)
        {
            GameController.Instance.SetWeatherTypeOfCurrentRoom(weather);
        }
        ApplyLight();
    }

    private void ApplyLight()
    {
        float closed = (_leftCurtainProcentage + _rightCurtainProcentage) / 2;
        _lightOverlay.color = Color.Lerp(_weatherLights[(int)_weather], _closedCurtainsLight, closed);
    }
}
