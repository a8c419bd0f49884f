// The start's typed commands: what a person does to the app (type, click, drag, keys, the USB
// piano) and what they see (show), one line each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command; returns how many seconds the frame loop runs before the next one.</summary>
    public static float Run(string line, TextWriter output)
    {
        // Splits into at most three words, so the third, rest, keeps its spaces: "drag Canvas/S 10
        // -5" gives rest "10 -5".
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string rest = w.Length > 2 ? w[2] : null;
        switch (w[0])
        {
            // show and click take the whole remainder of the line as the path, so their paths may
            // contain spaces; show with no path lists every root.
            case "show": Show(w.Length > 1 ? Find(line.Trim().Substring(5)) : null, output); return 0;
            case "type": Active(w[1]).GetComponent<InputField>().Type(rest ?? ""); return 0;
            case "click": Click(Active(line.Trim().Substring(6))); return 0;
            case "call": Call(Active(w[1]), rest); return 0;
            case "drag":
                string[] d = rest.Split(' ');
                Drag(Active(w[1]), float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture));
                return 0;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); return 0;
            // This guarded case comes before the plain piano case, so "piano state ..." sends rest
            // as a state instead of a key.
            case "piano" when w[1] == "state": AndroidJavaObject.SendState(rest); return 0;
            // The velocity defaults to 100 when only a key is given.
            case "piano": Piano(w[1], int.Parse(rest.Split(' ')[0]), rest.Split(' ').Length > 1 ? int.Parse(rest.Split(' ')[1]) : 100); return 0;
            // The caller keeps running frames for this many seconds before it takes the next
            // command; every other command returns zero.
            case "wait": return float.Parse(w[1], CultureInfo.InvariantCulture);
            case "quit": Application.Quit(); return 0;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    /// <summary>An object by its path from a root ("Canvas/Panel_Login/..."), active or not; "#n" is the n-th child.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Trim('/').Split('/');
        // Roots are matched by name, and if the path fails below one root, the next root with the
        // same name is tried.
        foreach (GameObject root in Engine.AllGameObjects().Where(g => g.transform.parent == null).ToArray())
        {
            if (root.name != parts[0]) continue;
            Transform t = root.transform;
            foreach (string part in parts.Skip(1))
            {
                if (t == null) break;
                int n;
                // A "#n" part takes child n and gives null when n is past the last child, which
                // ends the walk; other parts go through Transform.Find.
                t = part.StartsWith("#") && int.TryParse(part.Substring(1), out n) ? (n < t.childCount ? t.GetChild(n) : null) : t.Find(part);
            }
            if (t != null) return t.gameObject;
        }
        throw new ArgumentException("no object " + path);
    }

    static GameObject Active(string path)
    {
        GameObject go = Find(path);
        // Commands act only on objects shown in the hierarchy, so a hidden parent makes the
        // command fail with this message.
        if (!go.activeInHierarchy) throw new InvalidOperationException(path + " is not shown");
        return go;
    }

    static void Click(GameObject go)
    {
        Button b = go.GetComponent<Button>();
        Toggle t = go.GetComponent<Toggle>();
        if (b != null) b.Press();
        else if (t != null) t.Press();
        // A Button is pressed in preference to a Toggle, and these events then run down, up,
        // click, so a flag set on press, like ClickObject's isDrag, is already clear when the
        // click handlers run.
        PointerEventData e = new PointerEventData(null);
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
    }

    /// <summary>A press on a button whose persistent listener (set in the scene) names Component.Method [argument].</summary>
    static void Call(GameObject go, string spec)
    {
        // Example: "A.B.Run 2" gives type A.B, method Run and argument text "2"; splitting at the
        // last dot keeps a dotted type name whole.
        string[] parts = spec.Split(new[] { ' ' }, 2);
        string typeName = parts[0].Substring(0, parts[0].LastIndexOf('.'));
        string method = parts[0].Substring(parts[0].LastIndexOf('.') + 1);
        Selectable s = go.GetComponent<Selectable>();
        if (s != null && !s.IsInteractable()) throw new InvalidOperationException(go.name + " is not interactable");
        // the press runs the button's other listeners in the scene first (a panel shown, say)
        if (s is Button) ((Button)s).Press();
        Component target = null;
        // The component is looked for on the pressed object and its parents first, then on any
        // object in the scene.
        for (Transform t = go.transform; t != null && target == null; t = t.parent) target = t.GetComponent(typeName);
        if (target == null) target = Engine.AllGameObjects().Select(g => g.GetComponent(typeName)).FirstOrDefault(c => c != null);
        // a script's static method (a helper the scene's listener reaches, such as Udp.init)
        Type helper = target == null ? typeof(GameData).Assembly.GetType(typeName) : null;
        if (target == null && helper == null) throw new ArgumentException("no " + typeName);
        // With an argument, the method must take one parameter per space-separated word; without
        // one, the first public method of that name is taken, whatever its parameters.
        MethodInfo m = (helper ?? target.GetType()).GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public).First(x => x.Name == method && x.GetParameters().Length == (parts.Length > 1 ? parts[1].Split(' ').Length : x.GetParameters().Length));
        if (helper != null)
        {
            // Each word is converted to its parameter's type with the invariant culture, so
            // decimals use a dot.
            m.Invoke(null, parts.Length > 1 ? parts[1].Split(' ').Select((a, i) => Convert.ChangeType(a, m.GetParameters()[i].ParameterType, CultureInfo.InvariantCulture)).ToArray() : null);
            return;
        }
        ParameterInfo[] ps = m.GetParameters();
        object[] args = new object[ps.Length];
        // An instance method gets an argument only when it takes exactly one parameter; otherwise
        // every slot stays null.
        if (ps.Length == 1)
        {
            Type pt = ps[0].ParameterType;
            // A GameObject parameter receives the pressed object; a component parameter comes from
            // the object at the path given as the argument, or from the pressed object when no
            // argument is given.
            if (pt == typeof(GameObject)) args[0] = go;
            else if (typeof(Component).IsAssignableFrom(pt)) args[0] = parts.Length > 1 ? Find(parts[1]).GetComponent(pt) : go.GetComponent(pt);
            else args[0] = Convert.ChangeType(parts.Length > 1 ? parts[1] : "", pt, CultureInfo.InvariantCulture);
        }
        object r = m.Invoke(target, args);
        // A returned IEnumerator is started as a coroutine on the target, so its steps run over
        // the following frames.
        if (r is System.Collections.IEnumerator) ((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)r);
    }

    static void Drag(GameObject go, float dx, float dy)
    {
        PointerEventData e = new PointerEventData(null) { delta = new Vector2(dx, dy) };
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
        ScrollRect sr = go.GetComponent<ScrollRect>();
        // The content moves against the pointer: on a screen 1000 wide, dx 100 lowers the
        // horizontal position by 0.1, clamped to 0 to 1.
        if (sr != null) sr.normalizedPosition = new Vector2(Mathf.Clamp01(sr.horizontalNormalizedPosition - dx / Screen.width), Mathf.Clamp01(sr.verticalNormalizedPosition - dy / Screen.height));
        Slider slider = go.GetComponent<Slider>();
        // A Slider moves by the drag's share of its own width, so a dx equal to the width spans
        // the full range.
        if (slider != null) slider.normalizedValue += dx / go.GetComponent<RectTransform>().rect.width;
        Input.mousePosition += new Vector3(dx, dy);
        foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(e);
        // the press is held over a frame, so what watches it sees the drag
        Engine.Frame();
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
    }

    /// <summary>The USB piano plug-in reports a key as "data=9 9f &lt;key hex&gt; &lt;velocity hex&gt;" down and "data=8 8f ..." up (key 21 is the lowest).</summary>
    static void Piano(string action, int key, int velocity)
    {
        // Key and velocity go as two-digit lowercase hex: "piano down 60" sends "data=9 9f 3c 64".
        AndroidJavaObject.SendKey("data=" + (action == "down" ? "9 9f " : "8 8f ") + key.ToString("x2") + " " + velocity.ToString("x2"));
    }

    public static void Show(GameObject from, TextWriter output)
    {
        // A given object that is hidden, by itself or by a parent, prints nothing.
        if (from != null) { if (from.activeInHierarchy) Show(from.transform, 0, output); }
        else foreach (GameObject root in Engine.AllGameObjects().Where(g => g.transform.parent == null).ToArray()) Show(root.transform, 0, output);
    }

    static void Show(Transform t, int depth, TextWriter output)
    {
        // An inactive object hides its whole subtree, and each level is indented two more spaces.
        if (!t.gameObject.activeSelf) return;
        string desc = Describe(t.gameObject);
        output.WriteLine(new string(' ', depth * 2) + t.name + desc);
        foreach (Transform child in t) Show(child, depth + 1, output);
    }

    static string Describe(GameObject go)
    {
        string s = "";
        Text text = go.GetComponent<Text>();
        if (text != null) s += " \"" + text.text.Replace("\n", "\\n") + "\"";
        InputField input = go.GetComponent<InputField>();
        if (input != null) s += " [" + input.text + "]";
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) s += toggle.isOn ? " (on)" : " (off)";
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) s += " <" + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + ">";
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) s += " {" + image.sprite.name + "}";
        if (image != null && image.fillAmount < 1) s += " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
        MediaPlayerCtrl video = go.GetComponent<MediaPlayerCtrl>();
        // A video prints its file, its state, its seek position and duration each divided by 1000
        // with an s, and its volume only when that is not 1.
        if (video != null) s += " [video " + video.m_strFileName + " " + video.GetCurrentState() + " " + video.GetSeekPosition() / 1000 + "s/" + video.GetDuration() / 1000 + "s" + (video.GetVolume() != 1 ? " volume " + video.GetVolume().ToString("0.##", CultureInfo.InvariantCulture) : "") + "]";
        Button button = go.GetComponent<Button>();
        if (button != null && !button.IsInteractable()) s += " (disabled)";
        return s;
    }
}
