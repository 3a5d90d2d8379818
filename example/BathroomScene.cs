/*
 * Builds the bathroom's objects and components with Make and Add, runs as the build step of
 * Engine.LoadScene before any Awake or Start, and moves the tub and soap animator clips forward
 * frame by frame. Add sets each serialized field by name through reflection, so every name and
 * value type passed here must match a field of that script. The static _fuzzy outlives Reload, so
 * a fuzzy is built only while it compares equal to null. PlayClips looks up InsideWater and
 * SoapBottle by name on each call, so they must exist in the loaded scene.
 */
using UnityEngine;

/// <summary>
/// Lays out the bathroom as its scene file would, and plays its two animation clips as the Animator
/// would. Sprites and sounds are blank named placeholders.
/// </summary>
public static class BathroomScene
{
    /// <summary>
    /// Seconds the fill clip takes to run from 0 to 1 at Speed 1; for example, Speed 1 over one
    /// 1/60 s frame moves normalizedTime by 1/240.
    /// </summary>
    private const float FillSeconds = 4f;
    /// <summary>
    /// Normalized fill time taken as the point where the tub holds water; crossing it in either
    /// direction sends BathTubeContainWater.
    /// </summary>
    private const float WaterSpot = 0.2f;
    /// <summary>
    /// Seconds for one pass of the soap bubble fall clip.
    /// </summary>
    private const float SoapFallSeconds = 1f;

    /// <summary>
    /// Being static, this stays set across Reload, so Build skips making a second fuzzy.
    /// </summary>
    private static GameObject _fuzzy;

    public static void Load()
    {
        Engine.LoadScene(Build);
    }

    public static void Reload()
    {
        // Passing false destroys only root objects not marked as kept on load, so the rebuilt
        // scene meets the kept GameController and fuzzy again.
        Engine.UnloadScene(false);
        Load();
    }

    public static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields, given as name and value pairs.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        // Fields alternate name then value, so i steps by two; an odd count makes fields[i + 1]
        // throw, and a name that is not a string throws on the cast.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // An unknown field name makes GetField return null, so SetValue throws and the build
            // stops there.
            Engine.SetSerializedField(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    private static Sprite Art(string name) => new Sprite { name = name };
    private static AudioClip Sound(string name) => new AudioClip { name = name };

    private static void Build()
    {
        // Added again on every build; once Awake runs, GameController destroys this new copy when
        // an earlier Instance was kept.
        Add<GameController>(Make("GameController", null, 0, 0));

        GameObject room = Make("Room", null, 0, 0);
        room.tag = "Room";
        Add<SpriteRenderer>(room);
        // Room indexes _weatherLights by (int)WeatherTypes, so the three colours go with Sunny,
        // Rainy and Snowy in that order.
        Add<Room>(room,
            "_weatherLights", new[] { new Color(1f, 0.95f, 0.8f), new Color(0.6f, 0.65f, 0.75f), new Color(0.85f, 0.9f, 1f) },
            "_closedCurtainsLight", new Color(0.3f, 0.3f, 0.4f));

        GameObject window = Make("Window", null, 0, 2);
        Add<MeshRenderer>(window);
        Add<AudioSource>(window);
        GameObject windowRight = Make("WindowRight", window, 0.5f, 2);
        GameObject windowLeft = Make("WindowLeft", window, -0.5f, 2);
        Add<SquareWindow>(window, "_weatherBackgroundSpeed", 0.1f, "_textureScale", new Vector2(0.2f, 0.33f),
            "_offsetsForTexture", new[] { 0f, 0.33f, 0.66f }, "_weatherSounds", new[] { Sound("Birds"), Sound("Rain"), Sound("Wind") },
            "_mainWindowPart", AddClickablePart(windowRight), "_secondaryWindowPart", AddClickablePart(windowLeft));
        AddCurtain(Make("LeftCurtain", window, -1, 2), DragToChangeCurtain.DraggingPivotPoint.LeftSide, DragToChangeCurtain.TypeOfCurtain.Normal, true);
        AddCurtain(Make("RightCurtain", window, 1, 2), DragToChangeCurtain.DraggingPivotPoint.RightSide, DragToChangeCurtain.TypeOfCurtain.Normal, true);

        BuildShower();
        // Unlike the two window curtains, this one passes false, so dragging it does not change
        // the room light.
        AddCurtain(Make("ShowerCurtain", null, -6, 0), DragToChangeCurtain.DraggingPivotPoint.LeftSide, DragToChangeCurtain.TypeOfCurtain.ShowerCurtain, false);

        GameObject towel = Make("Towel", null, 5, 0);
        Add<SpriteRenderer>(towel);
        Add<Towel>(towel, "_towelHanging", Art("TowelHanging"), "_towelIsNew", Art("TowelNew"), "_towelInUse", Art("TowelInUse"));
        Add<MovableObject>(towel);

        GameObject hairdryer = Make("Hairdryer", null, 6, 1);
        Add<SpriteRenderer>(Make("Air", hairdryer, 5.5f, 1));
        Add<Animator>(hairdryer);
        Add<Hairdryer>(hairdryer);
        Add<MovableObject>(hairdryer);

        GameObject toy = Make("BathToy", null, 4, -2);
        Add<SpriteRenderer>(toy);
        Add<BathroomToy>(toy, "amplitude", 0.05f, "speed", 3f);
        Add<MovableObject>(toy);

        if (_fuzzy == null)
        {
            Sprite normalSprite = Art("Fuzzy");
            _fuzzy = Make("Fuzzy", null, 2, -2);
            Add<SpriteRenderer>(_fuzzy).sprite = normalSprite;
            Add<Fuzzy>(_fuzzy, "_normalSprite", normalSprite, "_inBathSprite", Art("FuzzyInBath"));
            Add<DragAndMoveFuzzy>(_fuzzy);
        }
    }

    private static void BuildShower()
    {
        GameObject shower = Make("Shower", null, -4.5f, -1.5f);
        Add<AudioSource>(shower).clip = Sound("Bath");

        GameObject showerhead = Make("Showerhead", shower, -5, 2);
        Add<SpriteRenderer>(Make("ShowerheadWater", showerhead, -5, 0.5f));

        GameObject plug = Make("Plug", shower, -4, -2.2f);
        Add<SpriteRenderer>(Make("PlugIn", plug, -4, -2.2f));
        Add<SpriteRenderer>(Make("PlugOut", plug, -4, -2));

        GameObject soapBottle = Make("SoapBottle", shower, -3, -0.8f);
        Add<TriggerSoapBubbles>(soapBottle);

        GameObject bathWaters = Make("BathWaters", shower, -4.5f, -1.5f);
        GameObject insideWater = Make("InsideWater", bathWaters, -4.5f, -1.5f);
        Add<SpriteRenderer>(insideWater);
        // Starts disabled, so Program's Hit treats InsideWater as missed and drops on it reach no
        // handler until something enables this collider.
        Add<BoxCollider2D>(insideWater).enabled = false;
        Add<WaterInsideBathtubeTriggers>(insideWater);
        Add<ReceiveDropEffect>(insideWater);
        Add<SpriteRenderer>(Make("SoapBubbles", insideWater, -4.5f, -1.4f));
        Add<SpriteRenderer>(Make("OutsideWater", bathWaters, -4.5f, -2.5f));

        // The Add calls in this argument list run before Shower itself is added, so its animators,
        // audio sources and click parts exist when its fields are set.
        Add<Shower>(shower,
            "_clickedOnShowerheadWater", AddClickablePart(showerhead), "_clickedOnSoapBottle", AddClickablePart(soapBottle),
            "_pressedDownOnBathTubPlug", Add<PressedDownOnObject>(plug),
            "_bathTubPlug", plug.transform, "_showerWaters", showerhead.transform, "_bathTubWaters", bathWaters.transform,
            "_soapBubbleAnimator", Add<Animator>(soapBottle), "_waterInsideBathTubAnimator", Add<Animator>(insideWater),
            "_showerheadAudioSource", Add<AudioSource>(showerhead), "_bathTubPlugAudioSource", Add<AudioSource>(plug),
            "_showerheadSound", Sound("ShowerheadWater"), "_bathTubPlugOffWithWaterSound", Sound("PlugOutWithWater"),
            "_bathTubPlugOffNOWaterSound", Sound("PlugOutNoWater"), "_offsetPosition", new Vector3(0, 0.5f, 0));
    }

    private static ClickedOnObjectPart AddClickablePart(GameObject part)
    {
        // The collider is what Program's Hit checks: while it is disabled, clicks on this part
        // reach nothing.
        Add<BoxCollider2D>(part);
        return Add<ClickedOnObjectPart>(part);
    }

    private static void AddCurtain(GameObject curtain, DragToChangeCurtain.DraggingPivotPoint pivot, DragToChangeCurtain.TypeOfCurtain type, bool changesLight)
    {
        Add<AudioSource>(curtain);
        Add<BoxCollider2D>(curtain);
        Add<DragToChangeCurtain>(curtain, "_thisDraggingPivotPoint", pivot, "_thisTypeOfCurtain", type, "_topScale", 1f, "_bottomScale", 0.2f,
            "_dragingRange", 2f, "_canChangeLightInRoom", changesLight, "_draggedInCurtainSound", Sound("Curtain"), "_volumeForSound", 0.5f);
    }

    /// <summary>
    /// Moves the tub's fill clip by its Speed and the soap bubble clip while Show is set, calling their
    /// events by name as the Animator does.
    /// </summary>
    public static void PlayClips(float deltaTime)
    {
        Animator water = GameObject.Find("InsideWater").GetComponent<Animator>();
        float from = water.normalizedTime;
        // Clamp01 keeps the time within 0 to 1 and a negative Speed runs it backward; for example,
        // from 0.998 at Speed 1 over 1/60 s gives 1.0022, clamped to 1.
        float to = Mathf.Clamp01(from + water.GetFloat("Speed") * deltaTime / FillSeconds);
        // At an end with Speed still pushing outward, to equals from, so no event is sent again
        // and each end event fires once per arrival.
        if (to != from)
        {
            water.Play(water.stateName, 0, to);
            // True only when the two times lie on opposite sides of 0.2, for example 0.198 to
            // 0.202 while filling or 0.202 to 0.198 while draining.
            if (from < WaterSpot != to < WaterSpot)
            {
                water.gameObject.SendMessage("BathTubeContainWater");
            }
            if (to == 0)
            {
                water.gameObject.SendMessage("BeginningOfAnimation");
            }
            if (to == 1)
            {
                water.gameObject.SendMessage("EndOfAnimation");
            }
        }

        Animator soap = GameObject.Find("SoapBottle").GetComponent<Animator>();
        // While Show is false the soap clip keeps its time and sends nothing.
        if (soap.GetBool("Show"))
        {
            float time = soap.normalizedTime + deltaTime / SoapFallSeconds;
            // Past the end the clip restarts at 0 and the remainder is dropped; for example, 0.99
            // + 1/60 = 1.0067 plays at 0 and sends ShowSoapBubbles.
            soap.Play("SoapBubblesFall", 0, time < 1 ? time : 0);
            if (time >= 1)
            {
                soap.gameObject.SendMessage("ShowSoapBubbles");
            }
        }
    }
}
