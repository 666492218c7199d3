/*
 * Turns text commands into input for the running game. Launch resets the engine, sets where saved
 * data goes, registers the builders for scenes 0 and 1, and builds scene 0. Execute splits each
 * line into words and passes them to helpers. The helpers find objects by name, tag or path, then
 * send them messages, set slider values or start physics contacts. Every lookup goes through All,
 * which also searches inactive objects, and then Active, which keeps the first active match. Time
 * only moves forward in whole 1/60 s frames, through Wait or a single Engine.Step.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the part Unity plays: builds scene 0, registers scene 1, runs frames and turns typed
/// commands into touches, button taps and contacts, printing what the screen shows.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Every engine step the host runs is this long. Wait and the down/up commands advance time
    /// only in multiples of it.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// The path is resolved against the working directory once, at construction. Launch later hands
    /// this absolute path to Application.persistentDataPath.
    /// </summary>
    private readonly string dataFolder;

    public GameHost(string dataFolder)
    {
        this.dataFolder = Path.GetFullPath(dataFolder);
    }

    /// <summary>
    /// A fresh engine with saved data in the data folder, scene 1 registered and scene 0 built.
    /// </summary>
    public void Launch()
    {
        Engine.Reset();
        Application.persistentDataPath = dataFolder;
        // Scenes are registered by build index. Loading index 1 later runs BuildGameScene, and
        // loading index 0 runs BuildMenuScene again.
        SceneManager.RegisterScene(0, Scenes.BuildMenuScene);
        SceneManager.RegisterScene(1, Scenes.BuildGameScene);
        // Launch builds only the menu scene directly. The game scene exists only once something
        // loads index 1.
        Engine.BuildScene(Scenes.BuildMenuScene);
    }

    public void Wait(float seconds)
    {
        // The number of frames is rounded to the nearest whole frame. For example, 0.1 s gives 0.1
        // × 60 = 6 steps, and 0.005 s gives 0.3, which rounds to 0 steps. A negative number of
        // seconds also runs nothing.
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// Runs one command line, echoing it first.
    /// </summary>
    public void Execute(string line)
    {
        // Splitting on spaces and tabs with empty entries removed makes blank or whitespace-only
        // lines return here without being echoed.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            // Each case has a guard on the word count and on number parsing. A wrong count or an
            // unreadable number falls through to the default branch, which prints the usage line.
            // The invariant culture makes "0.5" parse the same under any locale.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                break;
            case "click" when words.Length == 3:
                Click(words[1], words[2]);
                break;
            case "tap" when words.Length == 2 || words.Length == 3:
                Tap(words[1], words.Length == 3 ? words[2] : null);
                break;
            case "slide" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                Slide(words[1], value);
                break;
            // Down and up set the mouse button state and then run exactly one frame. Code that
            // polls input sees the change in that frame.
            case "down":
            case "up":
                Input.SetMouseButton(words[0] == "down");
                Engine.Step(FrameTime);
                break;
            case "touch" when words.Length == 2 || words.Length == 3:
                // With no ON word, the touching object is whatever is named or tagged "player".
                Touch(words[1], words.Length == 3 ? words[2] : "player");
                break;
            case "show":
                Show();
                break;
            case "find" when words.Length == 2:
                FindAndPrint(words[1]);
                break;
            default:
                Console.WriteLine("unknown command; use wait S, click PANEL METHOD, tap NAME [I], slide NAME V, down, up, touch WHAT [ON], show, find NAME");
                break;
        }
    }

    private static GameObject[] All(string name)
    {
        // An object matches on its exact name or its exact tag. When the query contains '/', it
        // can also match on a path suffix. Passing true to FindObjectsOfType includes inactive
        // objects, which lets Active report "not active" and lets find list them.
        return Object.FindObjectsOfType<Transform>(true)
            .Where(t => t.name == name || t.tag == name || (name.Contains('/') && EndsWithPath(t, name)))
            .Select(t => t.gameObject)
            .ToArray();
    }

    private static bool EndsWithPath(Transform t, string path)
    {
        string full = PathOf(t);
        // The suffix has to start at a segment boundary. For example, "MainPanel/scoreLb" matches
        // "UIManager/MainPanel/scoreLb", but "Panel/scoreLb" does not.
        return full == path || full.EndsWith("/" + path);
    }

    private static GameObject Active(string name)
    {
        GameObject[] all = All(name);
        // When several matches are active, the first one in FindObjectsOfType order wins. Inactive
        // matches are only used to choose the wording of the message.
        GameObject active = all.FirstOrDefault(g => g.activeInHierarchy);
        if (active == null)
        {
            Console.WriteLine(all.Length == 0 ? "nothing is named " + name : name + " is not active");
        }
        return active;
    }

    private static void Click(string panelName, string method)
    {
        GameObject panel = Active(panelName);
        if (panel != null)
        {
            panel.SendMessage(method, null);
        }
    }

    private static void Tap(string name, string index)
    {
        GameObject target = Active(name);
        if (target == null)
        {
            return;
        }
        if (index != null)
        {
            // The index counts direct children from 0 and is checked against childCount before
            // GetChild is called.
            int i = int.Parse(index, CultureInfo.InvariantCulture);
            if (i < 0 || i >= target.transform.childCount)
            {
                Console.WriteLine(name + " has no child " + index);
                return;
            }
            target = target.transform.GetChild(i).gameObject;
        }
        // A press, a release and a click are all sent within the same frame, with no engine step
        // between them. DontRequireReceiver lets objects without these handlers ignore the tap
        // silently.
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    private static void Slide(string name, float value)
    {
        GameObject target = Active(name);
        UISlider slider = target == null ? null : target.GetComponent<UISlider>();
        if (slider == null)
        {
            // When the target was not found, Active has already printed the reason, so this prints
            // only an empty line.
            Console.WriteLine(target == null ? string.Empty : name + " is not a slider");
            return;
        }
        // Values are clamped to 0..1, so "slide X 1.5" sets 1 and "slide X -2" sets 0.
        slider.value = Mathf.Clamp01(value);
        // The press goes to the slider's first child, which is the bar, or to the slider itself
        // when it has no children. For example, the sound slider's first child is sliderBar_sound.
        GameObject bar = target.transform.childCount > 0 ? target.transform.GetChild(0).gameObject : target;
        bar.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        bar.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The object ON meets the nearest active object named or tagged WHAT that has a collider: the
    /// contact begins, frames run for 0.1 s, and it ends.
    /// </summary>
    private void Touch(string what, string on)
    {
        GameObject self = Active(on);
        Collider own = self == null ? null : self.GetComponent<Collider>();
        if (self != null && own == null)
        {
            Console.WriteLine(on + " has no collider");
        }
        // A missing ON object has already been reported by Active. An ON object without a collider
        // was reported just above. Both cases stop here.
        if (own == null)
        {
            return;
        }
        // The chosen target is active, is not the touching object itself, has a collider, and is
        // nearest by squared distance. Squared distance keeps the same order without a square
        // root. OrderBy is stable, so a tie keeps the order from All.
        Collider other = All(what)
            .Where(g => g.activeInHierarchy && g != self)
            .Select(g => g.GetComponent<Collider>())
            .Where(c => c != null)
            .OrderBy(c => (c.transform.position - self.transform.position).sqrMagnitude)
            .FirstOrDefault();
        if (other == null)
        {
            Console.WriteLine("no active " + what + " to touch");
            return;
        }
        Console.WriteLine(on + " touches " + PathOf(other.transform));
        Physics.BeginContact(own, other);
        // The contact lasts 0.1 s, which is 6 frames, before it is ended.
        Wait(0.1f);
        Physics.EndContact(own, other);
    }

    private static void Show()
    {
        // Only active panels that are direct children of UIManager are listed. Each panel is
        // followed by its active widgets.
        GameObject ui = GameObject.Find("UIManager");
        if (ui == null)
        {
            return;
        }
        foreach (Transform panel in ui.transform)
        {
            if (panel.gameObject.activeInHierarchy)
            {
                Console.WriteLine("[" + panel.name + "]");
                PrintWidgets(panel, panel.name);
            }
        }
    }

    private static void PrintWidgets(Transform parent, string path)
    {
        foreach (Transform child in parent)
        {
            // A child switched off by itself is skipped along with its whole subtree. Checking
            // activeSelf is enough here because the parent is already known to be active.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            string childPath = path + "/" + child.name;
            UILabel label = child.GetComponent<UILabel>();
            UISprite sprite = child.GetComponent<UISprite>();
            UISlider slider = child.GetComponent<UISlider>();
            if (label != null)
            {
                Console.WriteLine("  " + childPath + ": \"" + label.text + "\"");
            }
            if (sprite != null)
            {
                // The format "0.##" gives at most two decimals and drops trailing zeros. For
                // example, 1 prints as "1", 0.5 as "0.5" and 0.333 as "0.33".
                Console.WriteLine("  " + childPath + ": sprite " + sprite.spriteName + " fill " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            if (slider != null)
            {
                Console.WriteLine("  " + childPath + ": slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            PrintWidgets(child, childPath);
        }
    }

    private static void FindAndPrint(string name)
    {
        GameObject[] found = All(name);
        if (found.Length == 0)
        {
            Console.WriteLine("nothing is named " + name);
        }
        foreach (GameObject go in found)
        {
            // Inactive matches are listed as well, each with its full path and world position.
            Console.WriteLine(PathOf(go.transform) + " " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position);
        }
    }

    public static string PathOf(Transform t)
    {
        StringBuilder path = new StringBuilder(t.name);
        // Each ancestor's name is inserted at the front. For example, scoreLb under MainPanel
        // under UIManager gives "UIManager/MainPanel/scoreLb".
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            path.Insert(0, p.name + "/");
        }
        return path.ToString();
    }
}
