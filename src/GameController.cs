/*
 * Keeps one instance alive across reloads and holds the state other scripts save before a reload
 * and read back after it: curtain and quilt values, shower conditions and the weather. Each getter
 * returns its type's default, 0, false or Sunny, for a key never set, so a new game starts from
 * those values. The two events pass collider changes and fuzzy dragging on to their subscribers,
 * and with no subscribers the calls do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scene loads, it holds the room state that the scripts restore after a reload, and
/// tells the room when to turn its colliders off and when the fuzzy is dragged.
/// </summary>
public class GameController : MonoBehaviour
{
    public delegate void ChangeObjectCollidersEvent(bool enable);
    public event ChangeObjectCollidersEvent changeObjectCollidersEvent;

    public delegate void DraggingFuzzyEvent(bool isFuzzyDragged);
    public event DraggingFuzzyEvent draggingFuzzyEvent;

    /// <summary>
    /// A plain public field with no getter or setter, so scripts read and write it directly.
    /// </summary>
    [HideInInspector]
    public float showerCurtainValue;

    private readonly Dictionary<DragToChangeCurtain.DraggingPivotPoint, float> _curtainValues = new Dictionary<DragToChangeCurtain.DraggingPivotPoint, float>();
    /// <summary>
    /// Keyed by curtain type and side together, so each side of each bed curtain is saved on its
    /// own.
    /// </summary>
    private readonly Dictionary<(DragToChangeCurtain.TypeOfCurtain, DragToChangeCurtain.DraggingPivotPoint), float> _bedCurtainValues = new Dictionary<(DragToChangeCurtain.TypeOfCurtain, DragToChangeCurtain.DraggingPivotPoint), float>();
    private readonly Dictionary<DragToChangeCurtain.TypeOfCurtain, float> _quiltValues = new Dictionary<DragToChangeCurtain.TypeOfCurtain, float>();
    private readonly Dictionary<Shower.ShowerConditions, bool> _bathRoomConditions = new Dictionary<Shower.ShowerConditions, bool>();
    private WeatherTypes _weatherTypeOfCurrentRoom;

    public static GameController Instance { get; private set; }

    private void Awake()
    {
        // A copy built by a later load destroys its whole object and returns, so the first
        // instance and its saved values stay in Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public float GetCurtainValue(DragToChangeCurtain.DraggingPivotPoint side)
    {
        // A side never set reads as 0.
        return _curtainValues.GetValueOrDefault(side);
    }

    public void SetCurtainValue(DragToChangeCurtain.DraggingPivotPoint side, float value)
    {
        _curtainValues[side] = value;
    }

    public float GetBedCurtainValue(DragToChangeCurtain.TypeOfCurtain bed, DragToChangeCurtain.DraggingPivotPoint side)
    {
        return _bedCurtainValues.GetValueOrDefault((bed, side));
    }

    public void SetBedCurtainValue(DragToChangeCurtain.TypeOfCurtain bed, DragToChangeCurtain.DraggingPivotPoint side, float value)
    {
        _bedCurtainValues[(bed, side)] = value;
    }

    public float GetQuiltValue(DragToChangeCurtain.TypeOfCurtain quilt)
    {
        return _quiltValues.GetValueOrDefault(quilt);
    }

    public void SetQuiltValue(DragToChangeCurtain.TypeOfCurtain quilt, float value)
    {
        _quiltValues[quilt] = value;
    }

    public bool GetBathRoomCondition(Shower.ShowerConditions condition)
    {
        return _bathRoomConditions.GetValueOrDefault(condition);
    }

    public void SetBathRoomConditions(Shower.ShowerConditions condition, bool value)
    {
        _bathRoomConditions[condition] = value;
    }

    public WeatherTypes GetWeatherTypeOfCurrentRoom()
    {
        return _weatherTypeOfCurrentRoom;
    }

    public void SetWeatherTypeOfCurrentRoom(WeatherTypes weather)
    {
        _weatherTypeOfCurrentRoom = weather;
    }

    /// <summary>
    /// Every subscriber gets the same flag.
    /// </summary>
    public void ChangeObjectColliders(bool enable)
    {
        if (changeObjectCollidersEvent != null)
        {
            changeObjectCollidersEvent(enable);
        }
    }

    public void DraggingFuzzy(bool isFuzzyDragged)
    {
        if (draggingFuzzyEvent != null)
        {
            draggingFuzzyEvent(isFuzzyDragged);
        }
    }
}
