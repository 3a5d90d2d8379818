/*
 * Lets the player drag a curtain or quilt sideways and stores how far it is drawn as a fraction
 * from 0 to 1, which sets the x scale between _bottomScale and _topScale. Start loads that
 * fraction from GameController, OnDrag recomputes it from the pointer's distance to the pivot x,
 * and OnEndDrag writes it back, picking the GameController slot by TypeOfCurtain and pivot side.
 * Every SetScale call raises draggedToFullEvent and, when _canChangeLightInRoom is set, passes the
 * fraction to Room and to the parent SquareWindow. GameController's collider and fuzzy-drag events
 * switch dragging off and back on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragToChangeCurtain : MonoBehaviour, IEndDragHandler, IBeginDragHandler, IDragHandler{

	public enum DraggingPivotPoint{
		LeftSide,RightSide
	};

    public enum TypeOfCurtain
    {
        Normal,
        ShowerCurtain,
        TopBed,
        BottomBed,
        TopBedQuilt,
        BottomBedQuilt,
        LeftBedQuilt,
        RightBedQuilt
    }

    /// <summary>
    /// Listeners get true when the fraction is at least 0.95 and false otherwise, on every scale
    /// change including the one made in Start.
    /// </summary>
    public delegate void DragEvent(bool full);
    public event DragEvent draggedToFullEvent;

    [SerializeField]
    private DraggingPivotPoint _thisDraggingPivotPoint;

    [SerializeField]
    private TypeOfCurtain _thisTypeOfCurtain;

    [SerializeField]
    private bool _isQuilt;

    [SerializeField]
    private float _topScale;
    [SerializeField]
    private float _bottomScale;

    /// <summary>
    /// World-space x distance from the pivot that maps to a fraction of 1; a pointer farther out is
    /// clamped to 1.
    /// </summary>
    [SerializeField]
    private float _dragingRange;

    [SerializeField]
    private bool _canChangeLightInRoom;

    [SerializeField]
    private AudioClip _draggedInCurtainSound;
    [SerializeField]
    private float _volumeForSound;

    private float _procentage;
    private float _currentScale;
    private Vector3 _draggingPosition;

    private float _pivotPoint;

    private Room _thisRoom;
    private SquareWindow _thisWindow;

    private bool _canDrag;

    private BoxCollider2D _thisBoxCollider2D;

    private AudioSource _thisAudioSource;

	private void Awake () {
        _canDrag = true;
        // Room and SquareWindow are looked up only under this flag, and SetScale uses them only
        // under the same flag, so curtains without it need neither object in the scene.
        if (_canChangeLightInRoom) {
            _thisRoom = GameObject.FindGameObjectWithTag("Room").GetComponent<Room>();
            _thisWindow = GetComponentInParent<SquareWindow>();
        }
        _thisBoxCollider2D = GetComponentInChildren<BoxCollider2D>();
        _thisAudioSource = GetComponent<AudioSource>();
	}

    private void Start() {
        GameController.Instance.changeObjectCollidersEvent += EnableCanDrag;
        GameController.Instance.draggingFuzzyEvent += FuzzyIsDragged;
        //Set the procent for the change between colors in the room
        //and change the curtain's scale
        if (_thisTypeOfCurtain == TypeOfCurtain.Normal) {
            // Normal curtains are stored per pivot side only; the other types go through
            // GetProcentageForThisCurtain, which has no Normal case and would return 0 for one.
            _procentage = GameController.Instance.GetCurtainValue(_thisDraggingPivotPoint);
        } else {
            _procentage = GetProcentageForThisCurtain();
        }
        SetScale(_procentage);
        // The pivot is the curtain's x at load; scaling does not move the transform, so this stays
        // the reference point for every later drag.
        _pivotPoint = transform.position.x ;
    }

    private void OnDestroy() {
        // GameController outlives the scene, so its events must not keep this curtain.
        GameController.Instance.changeObjectCollidersEvent -= EnableCanDrag;
        GameController.Instance.draggingFuzzyEvent -= FuzzyIsDragged;
    }

    private float GetProcentageForThisCurtain() {
        float value = 0;
        switch (_thisTypeOfCurtain) {
            case TypeOfCurtain.ShowerCurtain:
                 value =GameController.Instance.showerCurtainValue;
                 break;
            case TypeOfCurtain.TopBed:
            case TypeOfCurtain.BottomBed:
                value = GameController.Instance.GetBedCurtainValue(_thisTypeOfCurtain, _thisDraggingPivotPoint);
                                break;
            case TypeOfCurtain.TopBedQuilt:
            case TypeOfCurtain.BottomBedQuilt:
            case TypeOfCurtain.LeftBedQuilt:
            case TypeOfCurtain.RightBedQuilt:
                value = GameController.Instance.GetQuiltValue(_thisTypeOfCurtain);
                                    break;
        }
        return value;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        // The sound plays on every drag start, even while _canDrag is false.
        if (_draggedInCurtainSound != null) {
            _thisAudioSource.PlayOneShot(_draggedInCurtainSound, _volumeForSound);
        }
    }

	public void OnDrag(PointerEventData eventData) {
        if (_canDrag) {
            //get the position of the mouse
            _draggingPosition = Camera.main.ScreenToWorldPoint(eventData.position);
            //calculate the differnce so we get the new scale and new procentage
            if (_thisDraggingPivotPoint == DraggingPivotPoint.LeftSide)
            {
                // Example: with the pivot at x 1 and a range of 4, a pointer at x 4 gives 0.75; a
                // RightSide curtain needs the pointer at x -2 for the same value.
                _procentage = (_draggingPosition.x - _pivotPoint) / _dragingRange;
            }
            else
            {
                _procentage = (_pivotPoint - _draggingPosition.x) / _dragingRange;
            }

            // A pointer behind the pivot gives a negative value and one beyond the range a value
            // above 1; both are clamped.
            _procentage = Mathf.Clamp01(_procentage);

            SetScale(_procentage);
            
        }
	}

    private void SetScale(float procentage) {
        _currentScale = Mathf.Lerp(_bottomScale, _topScale, procentage);

        //if the curtain is dragged to be 100%
        //call the draggedToFullEvent
        //sending true if it is only if the procentage is >= 0.95
        if (draggedToFullEvent != null) {
            draggedToFullEvent(procentage >= .95f);
        }
        //set the localScale on the x na y axis
        if (_thisDraggingPivotPoint == DraggingPivotPoint.LeftSide && ! _isQuilt) {
            // Left-side curtains are mirrored by a negative x scale; quilts keep a positive scale
            // on either side.
            _currentScale *= -1; //rotate the scale because of mirroring
        }
        transform.localScale = new Vector3(_currentScale, 1, 1);

        //Change the colors and intensity of light in the room
        //Then check if there is any window in the room and chage the
        //sprites for windows according to the room lights
        if (_canChangeLightInRoom) {
            _thisRoom.ChangeLightIntensity(procentage, _thisDraggingPivotPoint);
            // At 0.1 or less the window collider on this side is enabled, and above that it is
            // disabled; SquareWindow also remembers this choice for its own enable events.
            if (procentage <= .1f) {
                _thisWindow.ChangeColliders(_thisDraggingPivotPoint, true);
            } else {
                _thisWindow.ChangeColliders(_thisDraggingPivotPoint, false);
            }
        }
    }

	public void OnEndDrag(PointerEventData eventData) {
        if (_canDrag) {
            // Non-Normal types never have _canDrag cleared, because EnableCanDrag blocks them
            // through their collider instead, so for them this check always passes.
            if (_thisTypeOfCurtain == TypeOfCurtain.Normal) {
                GameController.Instance.SetCurtainValue(_thisDraggingPivotPoint, _procentage);
            } else {
                SetCurtainValueForNonNormalType(_procentage);
            }
        }
	}

    /// <summary>
    /// Mirrors GetProcentageForThisCurtain slot for slot, so a value written here is the one loaded
    /// at the next Start; a Normal type matches no case and writes nothing.
    /// </summary>
    private void SetCurtainValueForNonNormalType(float value) {
        switch (_thisTypeOfCurtain) {
            case TypeOfCurtain.ShowerCurtain:
                GameController.Instance.showerCurtainValue = value;
                break;
            case TypeOfCurtain.TopBed:
            case TypeOfCurtain.BottomBed:
                GameController.Instance.SetBedCurtainValue(_thisTypeOfCurtain, _thisDraggingPivotPoint, value);
                break;
            case TypeOfCurtain.TopBedQuilt:
            case TypeOfCurtain.BottomBedQuilt:
            case TypeOfCurtain.LeftBedQuilt:
            case TypeOfCurtain.RightBedQuilt:
                GameController.Instance.SetQuiltValue(_thisTypeOfCurtain, value);
                break;
        }   
    }
    /// <summary>
    /// disable curtain dragging and prevent conlifct with other objects
    /// </summary>
    private void EnableCanDrag(bool enable) {
        if (_thisTypeOfCurtain == TypeOfCurtain.Normal) {
            _canDrag = enable;
        } else {
            if (_thisBoxCollider2D != null) {
                _thisBoxCollider2D.enabled = enable;
            }
        }
    }

    /// <summary>
    /// GameController reports true while the fuzzy is being dragged, so curtains are disabled for
    /// that time and enabled again when it ends.
    /// </summary>
    private void FuzzyIsDragged(bool isFuzzyDragged) {
        EnableCanDrag(!isFuzzyDragged);
    }
}
