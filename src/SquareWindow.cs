/*
 * Scrolls a weather texture across the window each frame and lets a click on either window part
 * cycle to the next weather, which also sets the room's light values and the looping weather
 * sound. Each weather is a vertical texture offset taken from _offsetsForTexture by the weather's
 * index. The window has two colliders, right at child 0 and left at child 1; curtains switch them
 * through ChangeColliders, and GameController's collider event can switch them off without losing
 * what the curtains asked for.
 */
using UnityEngine;

public class SquareWindow : MonoBehaviour
{

    private MeshRenderer _thisWeatherBackground;

    [SerializeField]
    private float _weatherBackgroundSpeed = 1f;
    [SerializeField]
    private Vector2 _textureScale;
    [SerializeField]
    private float _startXOffset;

    private Vector2 _currentOffset;
    private float _xOffsetValue;

    private BoxCollider2D _rightCollider;
    private BoxCollider2D _leftCollider;

    [SerializeField]
    private float[] _offsetsForTexture;
    private int _numberOfBackgroundTextures;
    private int _currentSelectedBackgroundIndex;

    private bool _shouldEnableLeftCollider;
    private bool _shouldEnableRightCollider;

    [SerializeField]
    private ClickedOnObjectPart _mainWindowPart;
    [SerializeField]
    private ClickedOnObjectPart _secondaryWindowPart;

    private Room _thisRoom;

    [SerializeField]
    private AudioClip[] _weatherSounds;
    private AudioSource _thisAudioSource;

    private void Awake()
    {
        _thisWeatherBackground = GetComponentInChildren<MeshRenderer>();
        _thisAudioSource = GetComponent<AudioSource>();
        InitWeatherBackground();
        InitColliders();
    }

    void Start()
    {
        GameController.Instance.changeObjectCollidersEvent += EnableCollider;
        _mainWindowPart.clickedEvent += ChangeBackgroundForWindow;
        _secondaryWindowPart.clickedEvent +=ChangeBackgroundForWindow;
        _thisRoom = GameObject.FindGameObjectWithTag("Room").GetComponent<Room>();
    }

    private void OnDestroy()
    {
        GameController.Instance.changeObjectCollidersEvent -= EnableCollider;
    }

    private void Update()
    {
        UpdateWeatherBackground();
    }
    private void InitWeatherBackground()
    {
        //set sorting layer
        _thisWeatherBackground.sortingLayerName = SortingLayers.StaticWallObjects.ToString();
        _thisWeatherBackground.sortingOrder = 0;

        // Accessing material gives this renderer its own material instance, so the offsets changed
        // here affect only this window.
        _thisWeatherBackground.material.mainTextureScale = _textureScale;
        // The saved weather index must lie within _offsetsForTexture and _weatherSounds, since
        // both arrays are indexed by it without a check.
        _currentSelectedBackgroundIndex = (int)GameController.Instance.GetWeatherTypeOfCurrentRoom();
        SetBackgroundTexture(_currentSelectedBackgroundIndex);
        _numberOfBackgroundTextures = _offsetsForTexture.Length;
    }
    private void InitColliders()
    {
        _rightCollider = transform.GetChild(0).GetComponent<BoxCollider2D>();
        _leftCollider = transform.GetChild(1).GetComponent<BoxCollider2D>();
    }
    private void UpdateWeatherBackground()
    {
        _xOffsetValue = _currentOffset.x;

        _xOffsetValue += _weatherBackgroundSpeed * Time.deltaTime;

        // Only x scrolls; the weather's y offset is carried along in _currentOffset. Example: at
        // speed 0.1 and 60 frames a second, x grows by about 0.0017 a frame until it passes .796
        // and jumps back to _startXOffset.
        if (_xOffsetValue > .796f)
        {
            _xOffsetValue = _startXOffset;
        }

        _currentOffset.x = _xOffsetValue;
        SetOffset(_currentOffset);
    }

    /// <summary>
    /// Enable one of the two colliders for the window
    /// </summary>
    public void ChangeColliders(DragToChangeCurtain.DraggingPivotPoint type, bool enable)
    {
        //Check the type of the collider that should be enable
        //And enable or disable it if is interactive or not
        switch (type)
        {
            case DragToChangeCurtain.DraggingPivotPoint.LeftSide:
                // The flag is kept so that EnableCollider can later restore exactly the colliders
                // the curtains opened.
                _shouldEnableLeftCollider = enable;
                _leftCollider.enabled = enable;
                break;
            case DragToChangeCurtain.DraggingPivotPoint.RightSide:
                _shouldEnableRightCollider = enable;
                _rightCollider.enabled = enable;
                break;
        }
    }
    /// <summary>
    /// Set the texture according to the index in the weather in room
    /// </summary>
    private void SetBackgroundTexture(int backgroundIndex)
    {
        Vector2 offset = new Vector2(_startXOffset, _offsetsForTexture[backgroundIndex]);
        SetOffset(offset);
    }

    /// <summary>
    /// Set Offset for texture
    /// </summary>
    private void SetOffset(Vector2 offset)
    {
        _thisWeatherBackground.material.mainTextureOffset = offset;
        _currentOffset = offset;
    }

    /// <summary>
    /// On click event on one of the two colliders
    /// switch to net texture
    /// </summary>
    public void ChangeBackgroundForWindow()
    {
        // Example with three textures: index 2 wraps to 0. The index is also cast to WeatherTypes,
        // so the arrays must follow that enum's order.
        _currentSelectedBackgroundIndex = (1 + _currentSelectedBackgroundIndex) % _numberOfBackgroundTextures;
        _thisRoom.UpdateLightValues((WeatherTypes)_currentSelectedBackgroundIndex, false);
        SetBackgroundTexture(_currentSelectedBackgroundIndex);
        // The source is stopped before its clip is swapped and then played again from the start.
        _thisAudioSource.Stop();
        _thisAudioSource.clip = _weatherSounds[_currentSelectedBackgroundIndex];
        _thisAudioSource.Play();
    }

    private void EnableCollider(bool enable) {
        //enable/disable colliders if there is no conlifct with other objects
        if (_rightCollider != null) {
            // A collider is on only if GameController allows it and the curtain on that side has
            // asked for it.
            _rightCollider.enabled = enable && _shouldEnableRightCollider;
        }
        if (_leftCollider != null) {
            _leftCollider.enabled = enable && _shouldEnableLeftCollider;
        }
    }
}
