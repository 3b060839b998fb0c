// The host's commands (one a line, '#' starts a comment): wait, click, tap, swipe, key, drag, set,
// screen, state, find, quit. They press what a player would press and print what the player would see.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    /// <summary>
    /// Where every report goes: unknown commands, missing arguments, "not found", and the screen,
    /// state and find listings. An exception thrown while a command runs goes to Debug.LogException
    /// instead.
    /// </summary>
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale. A word that is
    /// not a number throws FormatException, which Run catches and logs, so a mistyped number aborts
    /// only that line.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Kept parallel to arguments by index. A new command needs an entry in both arrays and a case
    /// in Run's switch, or it is refused as unknown or never runs.
    /// </summary>
    static readonly string[] commands = { "wait", "click", "tap", "swipe", "key", "drag", "set", "screen", "state", "find", "quit" };
    /// <summary>
    /// These are minimum counts, not exact ones. Extra words are ignored, except that click reads
    /// an optional second argument as seconds. For example, "swipe 0 0 10" gives three arguments
    /// against swipe's four and is refused.
    /// </summary>
    static readonly int[] arguments = { 1, 1, 2, 4, 2, 2, 2, 0, 0, 1, 0 };
    /// <summary>
    /// The object the simulated pointer last entered. It persists from one Click to the next, so
    /// clicking a different object first sends an exit to this one.
    /// </summary>
    GameObject hovered;

    public void Run(string line)
    {
        // Everything from the first '#' on is dropped, so "wait 2 # let it load" runs as "wait 2".
        // A line that holds only a comment yields no words and is skipped. Only spaces separate
        // words, and a run of spaces counts as one separator.
        int hash = line.IndexOf('#');
        string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        int command = Array.IndexOf(commands, words[0]);
        if (command < 0)
        {
            output.WriteLine("unknown command: " + words[0]);
            return;
        }
        // words[0] is the command itself, hence the minus one: "click" with nothing after it has 0
        // arguments against a minimum of 1.
        if (words.Length - 1 < arguments[command])
        {
            output.WriteLine("missing argument: " + line);
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait": EngineHost.RunFor(Number(words[1])); break;
                // With no seconds given the hold is 0, which Click raises to one frame.
                case "click": Click(words[1], words.Length > 2 ? Number(words[2]) : 0); break;
                case "tap": Tap(Number(words[1]), Number(words[2])); break;
                // A swipe always moves in 10 steps, while tap reuses Swipe with 0 steps.
                case "swipe": Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), 10); break;
                case "key": Key(words[1], Number(words[2])); break;
                case "drag": Drag(words[1], words[2]); break;
                case "set": Set(words[1], Number(words[2])); break;
                case "screen": Screen(); break;
                case "state": State(); break;
                case "find": Find(words[1]); break;
                case "quit": Application.Quit(); break;
            }
        }
        catch (Exception ex)
        {
            // As Unity does with an event handler that throws: it is logged and the game goes on.
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// GameObject.Find is tried first, so both a slash path and a plain name work. Only when it
    /// finds nothing are buttons under the roots matched by the text of their first Text child, and
    /// the first match wins. On failure it prints "not found" and returns null, and every caller
    /// then returns without acting.
    /// </summary>
    GameObject Target(string path)
    {
        // Else a button that shows the text: buttons cloned from one prefab share their name.
        GameObject target = GameObject.Find(path) ?? EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<Button>())
            .FirstOrDefault(b => b.GetComponentInChildren<Text>()?.text == path)?.gameObject;
        if (target == null) output.WriteLine("not found: " + path);
        return target;
    }

    /// <summary>
    /// The position is the object's world position with z dropped, or the origin when there is no
    /// object. The left button is always reported.
    /// </summary>
    static PointerEventData Pointer(GameObject over) => new PointerEventData(EventSystem.current)
    {
        button = PointerEventData.InputButton.Left, pointerEnter = over, position = over != null ? (Vector2)over.transform.position : Vector2.zero
    };

    /// <summary>Sends an event to the first object, from the target up, that handles it.</summary>
    static void Send<T>(GameObject target, Action<T> call)
    {
        // Walks from the target up through its parents. The first transform that has at least one
        // T gets every one of its T components called, and the walk stops there, so a handler on a
        // child hides any on its ancestors. If nothing in the chain has a T, nothing is called.
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            T[] handlers = t.GetComponents<T>();
            if (handlers.Length == 0) continue;
            foreach (T h in handlers) call(h);
            return;
        }
    }

    /// <summary>A mouse click on a UI object: the button goes down on it, is held for the seconds (one frame at least), and comes up.</summary>
    void Click(string path, float seconds)
    {
        GameObject target = Target(path);
        if (target == null) return;
        PointerEventData data = Pointer(target);
        // Set for the whole click and cleared only after the last frame, so every frame run in
        // between sees the pointer as over UI.
        EventSystem.pointerOverUI = true;
        // The pointer leaves what it was over and enters the target.
        if (hovered != null && hovered != target) Send<IPointerExitHandler>(hovered, h => h.OnPointerExit(data));
        if (hovered != target) Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        hovered = target;
        Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
        Input.SetHeld("mouse0", true);
        // Math.Max means "click X" with 0 seconds still holds the button for one FrameTime, so at
        // least one frame sees mouse0 held between the down and up events.
        EngineHost.RunFor(Math.Max(seconds, EngineHost.FrameTime));
        Input.SetHeld("mouse0", false);
        Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
        Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        Button button = target.GetComponent<Button>();
        // onClick is invoked only for an active, enabled and interactable Button. A button built
        // with interactable false still gets down, up and click events, but its listeners do not
        // run.
        if (button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        // One more frame lets the game react to the click before pointerOverUI is cleared.
        EngineHost.Frame();
        EventSystem.pointerOverUI = false;
    }

    void Drag(string from, string to)
    {
        // Both ends are looked up before anything is sent. If either is missing, each missing one
        // has printed its own "not found" and nothing is sent.
        GameObject source = Target(from), goal = Target(to);
        if (source == null || goal == null) return;
        EventSystem.pointerOverUI = true;
        // One data object serves the whole drag: it starts over the source and is moved to the
        // goal before OnDrag. Only down, begin drag, one drag and end drag are sent, all to the
        // source's handlers, with no pointer up or click.
        PointerEventData data = Pointer(source);
        Send<IPointerDownHandler>(source, h => h.OnPointerDown(data));
        Send<IBeginDragHandler>(source, h => h.OnBeginDrag(data));
        Input.mousePosition = goal.transform.position;
        data.pointerEnter = goal;
        data.position = goal.transform.position;
        Send<IDragHandler>(source, h => h.OnDrag(data));
        Send<IEndDragHandler>(source, h => h.OnEndDrag(data));
        EngineHost.Frame();
        EventSystem.pointerOverUI = false;
    }

    /// <summary>Moves a slider's handle to the value, as a player drags it.</summary>
    void Set(string path, float value)
    {
        GameObject target = Target(path);
        // The frame runs even when the path is not found.
        if (target != null) target.GetComponent<Slider>().value = value;
        EngineHost.Frame();
    }

    /// <summary>A mouse click on the ground at (x, 0, z), seen through the main camera.</summary>
    void Tap(float x, float z) => Swipe(x, z, x, z, 0);

    /// <summary>A mouse press on the ground at (x1, 0, z1), moved to (x2, 0, z2) over some frames, then released.</summary>
    void Swipe(float x1, float z1, float x2, float z2, int steps)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            output.WriteLine("no main camera");
            return;
        }
        // Both ends are points on the ground plane y = 0, turned into screen coordinates through
        // the main camera.
        Vector3 from = camera.WorldToScreenPoint(new Vector3(x1, 0, z1)), to = camera.WorldToScreenPoint(new Vector3(x2, 0, z2));
        Input.mousePosition = from;
        Input.SetHeld("mouse0", true);
        EngineHost.Frame();
        // With 10 steps the pointer moves 0.1, 0.2 … 1.0 of the way, so the last step lands
        // exactly on the end. With 0 steps (tap) the loop is skipped and the press and release
        // happen at the same point. A swipe runs 12 frames: press, 10 moves, release.
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / (float)steps);
            EngineHost.Frame();
        }
        Input.SetHeld("mouse0", false);
        EngineHost.Frame();
    }

    /// <summary>
    /// The name goes to Input.SetHeld exactly as typed. The final frame lets the release be seen.
    /// </summary>
    void Key(string name, float seconds)
    {
        Input.SetHeld(name, true);
        EngineHost.RunFor(seconds);
        Input.SetHeld(name, false);
        EngineHost.Frame();
    }

    /// <summary>
    /// Recurses up to the root and joins names with '/': a "Text" under "MainMenu" under
    /// "UITabletDesktop" under "UIs" gives "UIs/UITabletDesktop/MainMenu/Text". This is the form
    /// Target hands to GameObject.Find, so a printed path can be typed back into a command.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    void Screen()
    {
        // ToList copies the roots first, so the listing walks a fixed set. Each component is
        // tested as Text, then Button, then Slider. A Text is listed only when it is enabled and
        // non-empty, with line breaks shown as " / ".
        foreach (GameObject root in EngineHost.Roots.ToList())
            foreach (Component c in root.GetComponentsInChildren<Component>())
            {
                if (c is Text text && text.enabled && text.text.Length > 0)
                    output.WriteLine("text " + PathOf(c.transform) + ": " + text.text.Replace("\n", " / "));
                else if (c is Button button && button.enabled && button.interactable)
                    output.WriteLine("button " + PathOf(c.transform));
                else if (c is Slider slider && slider.enabled)
                    output.WriteLine("slider " + PathOf(c.transform) + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
            }
    }

    /// <summary>The game state, water, healths, inventories, desert and player position.</summary>
    void State()
    {
        // The water and health lines appear only when WaterManager is set, and the inventory lines
        // only when InventoryManager is set. The desert line and the player line (when a
        // "Player"-tagged object exists) are printed either way.
        var model = (GameMasterModel)GetScripts.GetGameMasterView().Model;
        output.WriteLine("state: " + model.GameState);
        StatsManager stats = model.StatsManager;
        if (stats.WaterManager != null)
        {
            output.WriteLine("water: " + stats.WaterManager.CurrentWater.ToString("0.0", CultureInfo.InvariantCulture) + "/" + stats.WaterManager.MaxWater);
            // Each pair prints as its name, its current health with one decimal, "/", and its
            // maximum. The pairs are joined with spaces, and then "health: " is inserted in front.
            output.WriteLine(string.Join(" ", new[] { ("Amelia", stats.HealthAmelia), ("Francisco", stats.HealthFrancisco), ("Glider", stats.HealthGlider) }
                .Select(h => h.Item1 + " " + h.Item2.CurrentHealth.ToString("0.0", CultureInfo.InvariantCulture) + "/" + h.Item2.MaxHealth)).Insert(0, "health: "));
        }
        InventoryManager inventories = stats.InventoryManager;
        // Six inventories in a fixed order. Each is printed as its type followed by the IDs of the
        // items it holds, separated by spaces.
        if (inventories != null)
            foreach (Inventory inventory in new[] { inventories.MainInventory, inventories.AmeliaInventory, inventories.FranicscoInventory,
                inventories.GliderBodyInventory, inventories.GliderNetInventory, inventories.GliderWingInventory })
                output.WriteLine("inventory " + inventory.inventoryType + ": " + string.Join(" ", inventory.ItemsInInventory.Select(i => i.itemID)));
        output.WriteLine("desert: " + model.GeneratManager.CurrentDesertNumber + " " + model.GeneratManager.CurrentDesertType);
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null) output.WriteLine("player: " + player.transform.position);
    }

    void Find(string path)
    {
        GameObject target = Target(path);
        if (target == null) return;
        // One line: the full path, whether the object is active in the hierarchy, its world
        // position and the type names of all its components, comma-separated.
        output.WriteLine(PathOf(target.transform) + " active=" + target.activeInHierarchy + " position=" + target.transform.position
            + " components=" + string.Join(",", target.GetComponents<Component>().Select(c => c.GetType().Name)));
    }
}
