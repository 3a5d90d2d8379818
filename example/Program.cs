/*
 * Reads commands from standard input one line at a time, turns them into pointer, drop and frame
 * calls on the scene's handlers, and prints a fixed status report after each one. A drag lasts in
 * _drag from a drag command until drop or reload, and move and drop both need it. Objects are
 * named by their GameObject name, and an exception thrown by a command is printed as an error line
 * so the loop goes on.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the engine's part for the bathroom: loads the scene, then turns typed pointer commands into
/// pointer, drop and animation events, and prints what the scene shows after each one.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame at 60 frames per second; wait rounds its seconds to a whole number of frames of
    /// this length.
    /// </summary>
    private const float FrameSeconds = 1f / 60;

    /// <summary>
    /// Set by drag and cleared by drop and reload; move changes this same event object, so its
    /// position and raycast carry over to drop.
    /// </summary>
    private static PointerEventData _drag;

    public static void Main()
    {
        BathroomScene.Load();
        PrintScene(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
    }

    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line runs nothing and prints nothing.
        if (words.Length == 0)
        {
            return;
        }
        // A failed command prints only its error and no scene, and whatever changed before the
        // throw stays changed.
        try
        {
            Execute(words);
            PrintScene(output);
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.Message);
        }
    }

    private static void Execute(string[] words)
    {
        switch (words[0])
        {
            case "click":
                // Hit returns null for an object whose collider is disabled, and Send ignores
                // null, so such a click reaches no handler.
                GameObject clicked = Hit(words[1]);
                PointerEventData click = new PointerEventData();
                Send<IPointerDownHandler>(clicked, handler => handler.OnPointerDown(click));
                Send<IPointerClickHandler>(clicked, handler => handler.OnPointerClick(click));
                break;
            case "drag":
                // pointerDrag is null when the collider is off; move and drop then still work but
                // reach no handler on the dragged object.
                _drag = new PointerEventData { pointerDrag = Hit(words[1]) };
                Send<IBeginDragHandler>(_drag.pointerDrag, handler => handler.OnBeginDrag(_drag));
                break;
            case "move":
                PointerEventData move = Dragging();
                move.position = new Vector2(Number(words[1]), Number(words[2]));
                // The optional third word names the object under the pointer, which MovableObject
                // uses to find a fuzzy to act on.
                move.pointerCurrentRaycast = new RaycastResult { gameObject = words.Length > 3 ? Hit(words[3]) : null };
                Send<IDragHandler>(move.pointerDrag, handler => handler.OnDrag(move));
                break;
            case "drop":
                PointerEventData drop = Dragging();
                drop.pointerCurrentRaycast = new RaycastResult { gameObject = words.Length > 1 ? Hit(words[1]) : null };
                // Cleared before any handler runs, so a handler that throws still ends the drag.
                _drag = null;
                // OnDrop goes to the hit object and then to each ancestor, so a drop on a child
                // also reaches handlers higher up; OnEndDrag follows, after any OnDrop could set
                // shouldIgnoreDeselect.
                for (GameObject target = drop.pointerCurrentRaycast.gameObject; target != null; target = target.transform.parent?.gameObject)
                {
                    Send<IDropHandler>(target, handler => handler.OnDrop(drop));
                }
                Send<IEndDragHandler>(drop.pointerDrag, handler => handler.OnEndDrag(drop));
                break;
            case "wait":
                // For example, wait 0.5 gives Math.Round(30) = 30 frames, while wait 0.001 rounds
                // to 0 and advances nothing; each frame runs Update first and the clips after it.
                for (int frames = (int)Math.Round(Number(words[1]) / FrameSeconds); frames > 0; frames--)
                {
                    Engine.Frame(FrameSeconds);
                    BathroomScene.PlayClips(FrameSeconds);
                }
                break;
            case "reload":
                // Forgets any drag in progress, so a later move or drop cannot act on an object
                // the reload destroyed.
                _drag = null;
                BathroomScene.Reload();
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    private static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>
    /// The object under the pointer: nothing where its collider is disabled.
    /// </summary>
    private static GameObject Hit(string name)
    {
        GameObject go = Find(name);
        BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
        // An object with no BoxCollider2D always counts as hit.
        return collider != null && !collider.enabled ? null : go;
    }

    private static PointerEventData Dragging()
    {
        return _drag ?? throw new InvalidOperationException("nothing is dragged");
    }

    private static float Number(string word)
    {
        // Invariant culture, so numbers are written with a '.' decimal point whatever the system
        // settings.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Send<T>(GameObject go, Action<T> call)
    {
        if (go != null)
        {
            // Every component on the object that implements T gets the call, in GetComponents
            // order.
            Array.ForEach(go.GetComponents<T>(), call);
        }
    }

    private static T Part<T>(string name) => GameObject.Find(name).GetComponent<T>();
    private static string OnOff(bool on) => on ? "on" : "off";
    private static string Shown(string name) => OnOff(Part<SpriteRenderer>(name).enabled);
    private static string Collider(string name) => OnOff(Part<BoxCollider2D>(name).enabled);
    private static string Playing(AudioSource source) => source.isPlaying ? source.clip + " playing" : "stopped";
    private static string Format(string format, params object[] values) => string.Format(CultureInfo.InvariantCulture, format, values);

    public static void PrintScene(TextWriter output)
    {
        AudioSource window = Part<AudioSource>("Window");
        output.WriteLine(Format("showerhead: water {0}, sound {1}", Shown("ShowerheadWater"), Playing(Part<AudioSource>("Showerhead"))));
        // lastOneShotClip keeps the latest one-shot clip, so this shows the last plug sound even
        // once it has finished.
        output.WriteLine(Format("plug: {0}, last sound {1}", Part<SpriteRenderer>("PlugIn").enabled ? "in" : "out", Part<AudioSource>("Plug").lastOneShotClip?.name ?? "none"));
        output.WriteLine(Format("tub: clip {0:F2}, inside water takes drops {1}, outside water {2}",
            Part<Animator>("InsideWater").normalizedTime, Collider("InsideWater"), Shown("OutsideWater")));
        output.WriteLine("bubbles: " + Shown("SoapBubbles"));
        output.WriteLine("bath sound: " + Playing(Part<AudioSource>("Shower")));
        output.WriteLine(Format("fuzzy: {0}, {1}", Part<Transform>("Fuzzy").position, Part<SpriteRenderer>("Fuzzy").sprite));
        output.WriteLine(Format("toy: {0}", Part<Transform>("BathToy").position));
        output.WriteLine("towel: " + Part<SpriteRenderer>("Towel").sprite);
        output.WriteLine(Format("hairdryer: air {0}, facing {1}", Shown("Air"), Part<Transform>("Hairdryer").localScale.x < 0 ? "left" : "right"));
        output.WriteLine(Format("curtains: left {0:F2}, right {1:F2}, shower {2:F2}", Part<Transform>("LeftCurtain").localScale.x,
            Part<Transform>("RightCurtain").localScale.x, Part<Transform>("ShowerCurtain").localScale.x));
        output.WriteLine(Format("window: weather row {0:F2}, right {1}, left {2}, sound {3}", Part<MeshRenderer>("Window").material.mainTextureOffset.y,
            Collider("WindowRight"), Collider("WindowLeft"), Playing(window)));
        output.WriteLine(Format("light: {0}", Part<SpriteRenderer>("Room").color));
    }
}
