/*
 * Runs the bathtub: the showerhead, plug, water level, soap bubbles, bath sound, a fuzzy in the
 * tub and a floating toy. Start restores every condition from GameController, then
 * UpdateAllWaterForTheShower sets the filling animator's Speed to 1 to fill, -1 to drain or 0 to
 * pause. The clip's events, relayed by WaterInsideBathtubeTriggers and TriggerSoapBubbles, come
 * back as BathTubIsEmpty, BathTubToContainWater, BathTubIsFull and SoapBubbleReachEnd. Each toggle
 * writes its new state to GameController, so a reload shows the same bath.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Shower : MonoBehaviour, IFuzzyInteractiveObject
{
    public enum ShowerConditions
    {
        WaterInBathTub,
        ShowerheadWaterRunning,
        BathTubPlugedIn,
        SoapBubblesInWater,
        HasFuzzyInBathTub
    }
    [Header("Clickable Parts")]
    [SerializeField]
    private ClickedOnObjectPart _clickedOnShowerheadWater;
    [SerializeField]
    private ClickedOnObjectPart _clickedOnSoapBottle;
    [SerializeField]
    private PressedDownOnObject _pressedDownOnBathTubPlug;

    [SerializeField]
    private Transform _bathTubPlug;
    [SerializeField]
    private Transform _showerWaters;
    [SerializeField]
    private Transform _bathTubWaters;

    [Header("Animators")]
    [SerializeField]
    private Animator _soapBubbleAnimator;
    [SerializeField]
    private Animator _waterInsideBathTubAnimator;

    [Header("AudioSources")]
    [SerializeField]
    private AudioSource _showerheadAudioSource;
    [SerializeField]
    private AudioSource _bathTubPlugAudioSource;
    private AudioSource _bathAudioSource;
    [Header("AudioClips")]
    [SerializeField]
    private AudioClip _showerheadSound;
    [SerializeField]
    private AudioClip _bathTubPlugOffWithWaterSound;
    [SerializeField]
    private AudioClip _bathTubPlugOffNOWaterSound;
    

    private SpriteRenderer _bathTubPlugIn;
    private SpriteRenderer _bathTubPlugOut;
    private bool _isBathTubPlugedIn;

    private SpriteRenderer _showerheadWater;
    private bool _isShowerheadWaterRunning;

    private SpriteRenderer _waterInsideBathTub;
    private BoxCollider2D _waterInsideBathTubCollider;
    private SpriteRenderer _waterOutsideBathTub;

    private SpriteRenderer _soapBubbles;

    private bool _isBathTubeFullOfWater;

    private bool _doesBathTubContainWater;

    /// <summary>
    /// Static, so the value is shared by any Shower and outlives the object; SetupShowerWaters
    /// still overwrites it from GameController on each Start.
    /// </summary>
    private static bool _hasFuzzyInsideBathTube;
    private float _startTimeWaterRemoved;
    private float _startTimeWaterFilled;

    [SerializeField]
    private Vector3 _offsetPosition;

    public static Shower Instance { get; private set; }

    private void Awake()
    {
        // A newer duplicate's object is destroyed and Instance stays as it is.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        // Order matters: SetupShowerWaters sets _isShowerheadWaterRunning, which SetupAudio reads,
        // and UpdateAllWaterForTheShower needs the flags from all three setups.
        SetupShowerWaters();
        SetupWaterInBathTub();
        SetupBathTubPlug();
        SetupAudio();

        UpdateAllWaterForTheShower();

        _pressedDownOnBathTubPlug.pressDownEvent += SwitchBathTubPlug;
        _clickedOnShowerheadWater.clickedEvent += SwitchShowerheadWater;
        _clickedOnSoapBottle.clickedEvent += ShowSoapBubbleFallIntoBathtub;
        // Toys are taken only through the water collider, which is enabled only while the tub is
        // full.
        _waterInsideBathTubCollider.GetComponent<ReceiveDropEffect>().dropObjectEvent += PlaceBathTubToy;
    }

    private void SetupShowerWaters()
    {
        _showerheadWater = _showerWaters.GetChild(0).GetComponentInChildren<SpriteRenderer>();
        _waterInsideBathTub = _bathTubWaters.GetChild(0).GetComponent<SpriteRenderer>();
        _waterOutsideBathTub = _bathTubWaters.GetChild(1).GetComponent<SpriteRenderer>();
        _waterInsideBathTubCollider = _waterInsideBathTub.GetComponent<BoxCollider2D>();
        _soapBubbles = _waterInsideBathTub.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>();
        
        ShowShowerheadWaterSprites(GameController.Instance.GetBathRoomCondition(ShowerConditions.ShowerheadWaterRunning));
        ShowSoapBobblesSprites(GameController.Instance.GetBathRoomCondition(ShowerConditions.SoapBubblesInWater));
        // This runs before SetupAudio assigns _bathAudioSource, which is why UpdateBathSound
        // checks it for null.
        HasFuzzyInsideBathTube(GameController.Instance.GetBathRoomCondition(ShowerConditions.HasFuzzyInBathTub));
    }

    private void SetupBathTubPlug()
    {
        _bathTubPlugIn = _bathTubPlug.GetChild(0).GetComponent<SpriteRenderer>();
        _bathTubPlugOut = _bathTubPlug.GetChild(1).GetComponent<SpriteRenderer>();
        _isBathTubPlugedIn = GameController.Instance.GetBathRoomCondition(ShowerConditions.BathTubPlugedIn);
        ShowBathTubPlugPluggedInSprites(_isBathTubPlugedIn);
    }

    private void SetupWaterInBathTub()
    {
        _isBathTubeFullOfWater = GameController.Instance.GetBathRoomCondition(ShowerConditions.WaterInBathTub);
        // Both flags come from the same saved condition, so a loaded tub is either full or empty,
        // never partly filled.
        _doesBathTubContainWater = GameController.Instance.GetBathRoomCondition(ShowerConditions.WaterInBathTub);
        // A normalized time of 1 jumps to the last frame of the clip and 0 to the first.
        _waterInsideBathTubAnimator.Play("FillingWithWater",0,_isBathTubeFullOfWater ? 1 :0);
        // No end event comes from the jump, so the water takes drops only if the tub is loaded full.
        _waterInsideBathTubCollider.enabled = _isBathTubeFullOfWater;
        // A full tub gets no speed change here, while an empty one gets -1;
        // UpdateAllWaterForTheShower then sets the final speed.
        IsBathTubGettingFilledWithWater(_isBathTubeFullOfWater);
    }

    private void SetupAudio()
    {
        _bathAudioSource = GetComponent<AudioSource>();
        _bathAudioSource.loop = true;
        _showerheadAudioSource.clip = _showerheadSound;
        _showerheadAudioSource.loop = true;
        // The sounds follow the conditions loaded above, so a reload keeps them playing.
        if (_isShowerheadWaterRunning)
        {
            _showerheadAudioSource.Play();
        }
        UpdateBathSound();
    }

    private void UpdateAllWaterForTheShower()
    {
        // Trace: water on and plugged fills; water on and unplugged overflows and pauses; water
        // off pauses. The last branch is reached only with the showerhead off.
        if (_isShowerheadWaterRunning && _isBathTubPlugedIn)
        {
            ShowWaterRunningOutOfBathTub(false);
            IsBathTubGettingFilledWithWater(true);
        }
        else if (_isShowerheadWaterRunning && !_isBathTubPlugedIn)
        {
            ShowWaterRunningOutOfBathTub(true);
            // Without the plug the tub does not fill on.
            PauseFillingWaterIntoBathTub();
        }
        else if (_isBathTubPlugedIn || !_isShowerheadWaterRunning)
        {
            ShowWaterRunningOutOfBathTub(false);
            PauseFillingWaterIntoBathTub();
        }

        // Checked after the branches above so it overrides them: any water in an unplugged tub
        // runs out, and the clip plays backward toward BathTubIsEmpty.
        if (_doesBathTubContainWater && !_isBathTubPlugedIn)
        {
            ShowWaterRunningOutOfBathTub(true);
            IsBathTubGettingFilledWithWater(false);
        }
    }

    private void IsBathTubGettingFilledWithWater(bool isGettingFilled)
    {
        // A full tub is not sped up again; a request to fill it leaves the current speed in place,
        // which after BathTubIsFull is the pause.
        if (isGettingFilled && !_isBathTubeFullOfWater)
        {
            _waterInsideBathTubAnimator.SetFloat("Speed", 1);
        }
        else if(!isGettingFilled)
        {
            _waterInsideBathTubAnimator.SetFloat("Speed", -1);
        }
    }

    /// <summary>
    /// Trigger event, called from the filling water animation
    /// Called at the end of the filling animation
    /// </summary>
    public void PauseFillingWaterIntoBathTub()
    {
        _waterInsideBathTubAnimator.SetFloat("Speed", 0);
    }
    /// <summary>
    /// Trigger event , called from the animator from the filling water animation
    /// Called at the beginning of the filling water animation(empty tub animation)
    /// </summary>
    public void BathTubIsEmpty()
    {
        // The clip's first frame also fires at the start of a fill from empty; with both flags
        // false nothing happens then.
        if (_isBathTubeFullOfWater || _doesBathTubContainWater)
        {
            _isBathTubeFullOfWater = false;
            ShowWaterRunningOutOfBathTub(false);
            _doesBathTubContainWater = false;
            _waterInsideBathTubCollider.enabled = false;
            PauseFillingWaterIntoBathTub();
            // While the shower still runs, UpdateAllWaterForTheShower shows the outflow that was
            // hidden above, since water keeps running through an unplugged tub.
            if (_isShowerheadWaterRunning)
            {
                UpdateAllWaterForTheShower();
            }
            ShowSoapBobblesSprites(false);
            GameController.Instance.SetBathRoomConditions(ShowerConditions.WaterInBathTub, false);
            UpdateBathSound();
        }
    }

    /// <summary>
    /// Trigger event , called from the animator from the filling water animation
    /// Called at the end of the filling water animation(filled tub animation)
    /// </summary>
    public void BathTubIsFull()
    {
        // Reaching the last frame counts as full only with the plug in; the collider then starts
        // accepting toys.
        if (!_isBathTubeFullOfWater && _isBathTubPlugedIn)
        {
            _isBathTubeFullOfWater = true;
            _waterInsideBathTubCollider.enabled = true;
            PauseFillingWaterIntoBathTub();
            GameController.Instance.SetBathRoomConditions(ShowerConditions.WaterInBathTub, true);
            UpdateBathSound();
        }
    }
    /// <summary>
    /// Trigger event , called from animator when filling water animation reaches the water spot
    /// </summary>
    public void BathTubToContainWater()
    {
        // Set partway through the fill, so the drain and soap bubble logic treat a partly filled
        // tub as holding water.
        _doesBathTubContainWater = true;
    } 

    private void SwitchBathTubPlug()
    {
        _isBathTubPlugedIn = !_isBathTubPlugedIn;
        ShowBathTubPlugPluggedInSprites(_isBathTubPlugedIn);

        
        if (!_isBathTubPlugedIn)
        {
            // Only a tub marked full gets the with-water clip; a tub that holds water but is below
            // full plays the no-water clip.
            if (_isBathTubeFullOfWater)
            {
                _bathTubPlugAudioSource.PlayOneShot(_bathTubPlugOffWithWaterSound);
            }
            else
            {
                _bathTubPlugAudioSource.PlayOneShot(_bathTubPlugOffNOWaterSound);
            }
        }
       
        UpdateAllWaterForTheShower();
    }

    private void SwitchShowerheadWater()
    {
        // UpdateShowheadWater passes the toggled value back through ShowShowerheadWaterSprites,
        // which stores it again and saves it.
        _isShowerheadWaterRunning = !_isShowerheadWaterRunning;
        if (_isShowerheadWaterRunning)
        {
            _showerheadAudioSource.Play();
        }
        else
        {
            _showerheadAudioSource.Stop();
        }
        UpdateShowheadWater();
    }

    private void UpdateShowheadWater()
    {
        ShowShowerheadWaterSprites(_isShowerheadWaterRunning);
        UpdateAllWaterForTheShower();
    }

    private void ShowBathTubPlugPluggedInSprites(bool showPlugPluggedInSprite)
    {
        _bathTubPlugIn.enabled = showPlugPluggedInSprite;
        _bathTubPlugOut.enabled = !showPlugPluggedInSprite;
        GameController.Instance.SetBathRoomConditions(ShowerConditions.BathTubPlugedIn, showPlugPluggedInSprite);
    }
    private void ShowShowerheadWaterSprites(bool showShowerheadWater)
    {
        _showerheadWater.enabled = showShowerheadWater;
        // This setter is where the running flag and the saved condition are kept equal.
        _isShowerheadWaterRunning = showShowerheadWater;
        GameController.Instance.SetBathRoomConditions(ShowerConditions.ShowerheadWaterRunning, showShowerheadWater);
    }
    private void ShowSoapBubbleFallIntoBathtub()
    {
        _soapBubbleAnimator.SetBool("Show", true);
    }
    public void SoapBubbleReachEnd()
    {
        _soapBubbleAnimator.SetBool("Show", false);
        // Bubbles that land in a tub without water are not shown, and their state is not saved.
        if (_doesBathTubContainWater)
        {
            ShowSoapBobblesSprites(true);
        }
    }

    private void UpdateBathSound()
    {
        // The looped bath sound plays only when a fuzzy is in the tub and the tub is full; each
        // change to either of those calls this method.
        if (_hasFuzzyInsideBathTube && _isBathTubeFullOfWater)
        {
            if (_bathAudioSource != null)
            {
                _bathAudioSource.Play();
            }
        }
        else
        {
            if (_bathAudioSource != null)
            {
                _bathAudioSource.Stop();
            }
        }
    }

    private void ShowSoapBobblesSprites(bool show)
    {
        _soapBubbles.enabled = show;
        GameController.Instance.SetBathRoomConditions(ShowerConditions.SoapBubblesInWater, show);
    }

    private void ShowWaterRunningOutOfBathTub(bool showWaterRunningOut)
    {
        _waterOutsideBathTub.enabled = showWaterRunningOut;
    }

    private void HasFuzzyInsideBathTube(bool hasFuzzy)
    {
        _hasFuzzyInsideBathTube = hasFuzzy;
        UpdateBathSound();
        GameController.Instance.SetBathRoomConditions(ShowerConditions.HasFuzzyInBathTub, _hasFuzzyInsideBathTube);
    }

    public void FuzzyFallInToThisBath(Fuzzy fuzzy)
    {
        // A second fuzzy falling in while one is already in the tub is ignored.
        if (!_hasFuzzyInsideBathTube)
        {
            fuzzy.SetFuzzyAtPosition(transform.position + _offsetPosition);
            fuzzy.SetSortingLayerForFuzzy(SortingLayers.StaticBackgroundObject, false);
            fuzzy.ShowFuzzyInBath();
            fuzzy.PlaceFuzzyInBath(this);
            HasFuzzyInsideBathTube(true);
        }
    }

    public void RemoveFuzzyFromObject()
    {
        HasFuzzyInsideBathTube(false);
    }
    public void PlaceBathTubToy(GameObject go)
    {
        // Only the bath toy is placed; anything else dropped on the water goes back as usual.
        BathroomToy toy = go.GetComponent<BathroomToy>();
        if (toy == null)
        {
            return;
        }
        MovableObject mo = go.GetComponent<MovableObject>();
        mo.shouldIgnoreDeselect = true;

        mo.SetSortingForRenderers(SortingLayers.PlacedBackgroundObject, false);

        float x = go.transform.position.x;
        // The toy's x is capped at -3.6 and its height is fixed at -1.5, so a toy dropped at x -2
        // lands at (-3.6, -1.5, 0), while one dropped at x -5 keeps its x.
        if (x > -3.6f)
        {
            x = -3.6f;
        }
        Vector3 newPos = new Vector3(x, -1.5f, 0);
        mo.PlaceObjectAtPosition(newPos);
        // BathroomToy then bobs around this height each frame until a drag starts.
        toy.isInBathTub = true;
    }
}
