using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands: keys, calls on objects (buttons and other scripts), fields, saved
/// preferences, waiting, showing objects, and the other clients' messages ("net ...").
/// Each command is followed by one frame.
/// </summary>
public class Shell
{
    public Shell(string scene)
    {
        Stage.Reset();
        NetStandIn.Reset();
        SceneKit.Register();
        Stage.LoadNow(scene);
        Stage.Frame();
    }

    public void Execute(string line)
    {
        List<string> words = Split(line);
        if (words.Count == 0) return;
        try
        {
            Run(words[0], words.Skip(1).ToList());
        }
        catch (Exception e)
        {
            Console.WriteLine("? " + e.Message);
            return;
        }
        // wait advances time by itself and show only reads, so neither adds a frame.
        if (words[0] != "wait" && words[0] != "show") Stage.Frame();
    }

    void Run(string command, List<string> a)
    {
        switch (command)
        {
            // Key names ignore case, so "key escape" presses KeyCode.Escape.
            case "key": Stage.Press((KeyCode)Enum.Parse(typeof(KeyCode), a[0], true)); break;
            case "send": Send(Find(a[0]), a[1], a.Skip(2).ToList()); break;
            case "type": Type(Find(a[0]), string.Join(" ", a.Skip(1))); break;
            case "pref":
                // Only the second word decides the kind. "pref Score 300" stores the int 300,
                // while "pref Name red fox" stores the string "red fox".
                if (int.TryParse(a[1], out int number)) PlayerPrefs.SetInt(a[0], number);
                else PlayerPrefs.SetString(a[0], string.Join(" ", a.Skip(1)));
                break;
            case "wait": Stage.Run(float.Parse(a[0], CultureInfo.InvariantCulture)); break;
            // Two words print one field, one word prints that object's subtree, and no words print
            // the whole scene.
            case "show": Console.Write(a.Count > 1 ? Field(Find(a[0]), a[1]) : Show(a.Count > 0 ? Find(a[0]) : null)); break;
            case "net": Net(a[0], a.Skip(1).ToList()); break;
            default: throw new Exception("unknown command " + command + " (key, send, type, pref, wait, show, net, quit)");
        }
    }

    void Net(string what, List<string> a)
    {
        switch (what)
        {
            // For "net room Alpha max=8 mode=DM", max becomes 8, players defaults to 1, and only
            // mode stays as a room property.
            case "room":
                Hashtable props = Properties(a.Skip(1));
                // Properties keeps a non-numeric value as text, so this cast then throws.
                int max = props["max"] == null ? 16 : (int)props["max"];
                int players = props["players"] == null ? 1 : (int)props["players"];
                props.Remove("max");
                props.Remove("players");
                NetStandIn.AddRoom(a[0], max, players, props);
                break;
            case "join": NetStandIn.Join(a[0], Properties(a.Skip(1))); break;
            case "spawn": NetStandIn.Spawn(a[0], a[1], (Vector3)Value(a[2])); break;
            case "rpc":
                GameObject target = Find(a[0]);
                // The first component whose type has the method, as Stage.FindMethod sees it,
                // decides the parameter types.
                MethodInfo m = target.GetComponents<MonoBehaviour>().Select(c => Stage.FindMethod(c.GetType(), a[1])).FirstOrDefault(x => x != null);
                if (m == null) throw new Exception("no method " + a[1] + " on " + a[0]);
                NetStandIn.Rpc(target, a[1], Convert(m.GetParameters(), a.Skip(2).ToList()));
                break;
            case "sync": NetStandIn.Sync(Find(a[0]), a.Skip(1).Select(Value).ToArray()); break;
            case "disconnect": NetStandIn.Disconnect(); break;
            default: throw new Exception("unknown net command " + what + " (room, join, spawn, rpc, sync, disconnect)");
        }
    }

    static Hashtable Properties(IEnumerable<string> pairs)
    {
        Hashtable h = new Hashtable();
        foreach (string pair in pairs)
        {
            // Splits at the first '=', so "a=b=c" gives key a and value "b=c". A pair without '='
            // makes Substring(0, -1) throw.
            int eq = pair.IndexOf('=');
            string text = pair.Substring(eq + 1);
            h[pair.Substring(0, eq)] = int.TryParse(text, out int i) ? (object)i : text;
        }
        return h;
    }

    /// <summary>x,y,z a Vector3, x,y,z,w a Quaternion, a whole number an int, true/false a bool, else text.</summary>
    static object Value(string text)
    {
        string[] parts = text.Split(',');
        // "1,2,3" becomes a Vector3 and "0,0,0,1" a Quaternion in x,y,z,w order; "1,2" falls
        // through and stays text.
        if (parts.Length >= 3 && parts.Length <= 4 && parts.All(p => float.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
        {
            float[] f = parts.Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            return f.Length == 3 ? (object)new Vector3(f[0], f[1], f[2]) : new Quaternion(f[0], f[1], f[2], f[3]);
        }
        if (int.TryParse(text, out int i)) return i;
        if (text == "true" || text == "false") return text == "true";
        return text;
    }

    static object[] Convert(ParameterInfo[] ps, List<string> words)
    {
        // A missing word becomes an empty string, which a string parameter takes and a number
        // parameter rejects.
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            string w = i < words.Count ? words[i] : "";
            if (t == typeof(string)) args[i] = w;
            else if (t == typeof(int)) args[i] = int.Parse(w);
            else if (t == typeof(float)) args[i] = float.Parse(w, CultureInfo.InvariantCulture);
            else if (t == typeof(bool)) args[i] = bool.Parse(w);
            else if (t == typeof(PhotonPlayer)) args[i] = NetStandIn.Player(w) ?? throw new Exception("no player " + w);
            else if (t == typeof(Vector3) || t == typeof(Quaternion)) args[i] = Value(w);
            else if (t == typeof(PhotonMessageInfo)) args = args.Take(i).ToArray();
            else throw new Exception("cannot pass a " + t.Name);
        }
        return args;
    }

    static void Send(GameObject target, string method, List<string> words)
    {
        foreach (MonoBehaviour c in target.GetComponents<MonoBehaviour>())
        {
            // The first component with a public instance method of that name and exactly that many
            // parameters is the one called.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == words.Count);
            if (m == null) continue;
            object result;
            try { result = m.Invoke(c, Convert(m.GetParameters(), words)); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); return; }
            // A returned IEnumerator is started as a coroutine on the same component.
            if (result is IEnumerator routine) c.StartCoroutine(routine);
            return;
        }
        throw new Exception("no public " + method + " with " + words.Count + " argument(s) on " + target.name);
    }

    static void Type(GameObject target, string text)
    {
        // Checked in this order, so an object with both an InputField and a Text gets only the
        // InputField set.
        if (target.GetComponent<InputField>() != null) target.GetComponent<InputField>().text = text;
        else if (target.GetComponent<Dropdown>() != null) target.GetComponent<Dropdown>().captionText.text = text;
        else if (target.GetComponent<Text>() != null) target.GetComponent<Text>().text = text;
        else throw new Exception(target.name + " has no text to type into");
    }

    /// <summary>
    /// Names joined by '/', a number standing for the child at that index; a plain name is searched
    /// anywhere, inactive objects included; a plain number is a network view id.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // A first part of digits is a network view id; otherwise the first live object with that
        // name is used.
        GameObject go = parts[0].All(char.IsDigit)
            ? PhotonView.Find(int.Parse(parts[0]))?.gameObject
            : Stage.Live().FirstOrDefault(o => o.name == parts[0]);
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            Transform t = go.transform;
            // A number within the child count selects by index, any other part by name;
            // "Weapons/2" takes the third child.
            Transform next = int.TryParse(parts[i], out int index) && index < t.childCount ? t.GetChild(index) : t.FindChild(parts[i]);
            go = next == null ? null : next.gameObject;
        }
        if (go == null) throw new Exception("no object " + path);
        return go;
    }

    public static string Show(GameObject root)
    {
        StringBuilder sb = new StringBuilder();
        if (root == null)
        {
            sb.AppendLine("scene " + Stage.SceneName);
            foreach (GameObject go in Stage.Live().Where(o => o.transform.parent == null)) Tree(go, 0, sb);
        }
        else Tree(root, 0, sb);
        return sb.ToString();
    }

    static void Tree(GameObject go, int depth, StringBuilder sb)
    {
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeSelf) sb.Append(" (off)");
        if (go.tag != "Untagged") sb.Append(" #").Append(go.tag);
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            sb.Append(" [").Append(c.GetType().Name);
            // Only behaviours, renderers and colliders can show as off; any other component counts
            // as enabled.
            bool on = c is Behaviour b ? b.enabled : c is Renderer r ? r.enabled : !(c is Collider col) || col.enabled;
            if (!on) sb.Append(" off");
            if (c is Text text) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            if (c is InputField field) sb.Append(" \"").Append(field.text).Append('"');
            // Alpha is shown only below 0.99, to two decimals, such as a=0.00.
            if (c is Graphic g && g.color.a < 0.99f) sb.Append(" a=").Append(g.color.a.ToString("0.00", CultureInfo.InvariantCulture));
            if (c is Image image && image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
            if (c is Button button && !button.interactable) sb.Append(" not interactable");
            if (c is AudioSource audio && audio.played.Count > 0) sb.Append(" played ").Append(audio.played.Count).Append(": ").Append(audio.played.Last());
            if (c is Animation anim && anim.playing.Count > 0) sb.Append(" playing ").Append(string.Join(",", anim.playing));
            if (c is PhotonView view) sb.Append(" id ").Append(view.viewID).Append(view.isMine ? " mine" : "");
            sb.Append(']');
        }
        sb.AppendLine();
        // Children are printed whether or not they are active, two spaces deeper per level.
        foreach (Transform child in go.transform) Tree(child.gameObject, depth + 1, sb);
    }

    /// <summary>The value of a field or property of the object's component that has one of that name.</summary>
    static string Field(GameObject go, string name)
    {
        // Fields, non-public ones included, are tried before properties, and the first component
        // that has either one answers.
        foreach (Component c in go.GetComponents<Component>())
        {
            Type t = c.GetType();
            FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null || p != null)
                return t.Name + "." + name + " = " + PhotonNetwork.Format(f != null ? f.GetValue(c) : p.GetValue(c)) + Environment.NewLine;
        }
        throw new Exception("no field " + name + " on " + go.name);
    }

    /// <summary>
    /// Quotes stop spaces from splitting and are dropped themselves: 'type Name "red fox"' gives
    /// three words, and a bare pair of quotes gives an empty word.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder current = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char ch in line)
        {
            if (ch == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(ch) && !quoted)
            {
                if (any) words.Add(current.ToString());
                current.Clear();
                any = false;
            }
            else { current.Append(ch); any = true; }
        }
        if (any) words.Add(current.ToString());
        return words;
    }
}
