// The host: does Unity's part. It builds the scene, runs the engine stand-in's loop in real time (GAME_SPEED
// multiplies it for scripted runs) and reads typed lines from standard input:
//   Type.Method [arg] | Type[n].Method [arg]   what a wired button does (Type[Name]: the one on the object Name)
//   tap Type[n]                                a touch on that object's collider (OnMouseDown, then OnMouseUp)
//   text Type[n]/path value                    typed text: the Text at that child path of Type shows value
//   key NAME                                   a key pressed for one frame (e.g. key Escape)
//   toggle PATH                                a tap on the Toggle at PATH (as `show` writes it): it goes on, the
//                                              other toggles of its group (its siblings) go off
//   show                                       the screen: texts of enabled canvases, the visible tiles, the table's lights
//   wait S                                     let S seconds of game time run
//   quit                                       quits the application (so does the end of input)
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        float speed = 1f;
        float.TryParse(Environment.GetEnvironmentVariable("GAME_SPEED"), NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
        if (speed <= 0) speed = 1f;

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        GameScene.Build();
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        float waitUntil = 0;
        while (!Engine.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)Math.Min(now - last, 0.1) * speed);
            last = now;
            string line;
            if (UnityEngine.Time.time >= waitUntil && lines.TryTake(out line))
            {
                Console.WriteLine("> " + line);
                float w = Command.Run(line.Trim());
                if (w > 0) waitUntil = UnityEngine.Time.time + w;
            }
            else if (UnityEngine.Time.time >= waitUntil && lines.IsCompleted) Application.Quit();
            Thread.Sleep(15);
        }
        return 0;
    }
}

/// <summary>The typed lines, shared with the tests, which drive the same commands in game time.</summary>
public static class Command
{
    /// <summary>Runs one line; returns the seconds to wait for a `wait` line, else 0.</summary>
    public static float Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return 0;
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : null;
        try
        {
            switch (parts[0])
            {
                case "quit": Application.Quit(); return 0;
                case "wait": return float.Parse(arg, CultureInfo.InvariantCulture);
                case "show": Console.Write(Show()); return 0;
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); return 0;
                case "toggle":
                    UnityEngine.UI.Toggle on = Engine.AllGameObjects().Where(g => g.name == arg || Path(g.transform, null).EndsWith("/" + arg))
                        .SelectMany(g => g.GetComponents<UnityEngine.UI.Toggle>()).FirstOrDefault() ?? throw new ArgumentException("no toggle " + arg);
                    foreach (UnityEngine.UI.Toggle other in on.transform.parent.GetComponentsInChildren<UnityEngine.UI.Toggle>()) if (other.transform.parent == on.transform.parent && other != on) other.isOn = false;
                    on.isOn = true;
                    return 0;
                case "tap":
                    Component c = Find(arg);
                    Engine.CallByName(c, "OnMouseDown", null);
                    Engine.CallByName(c, "OnMouseUp", null);
                    return 0;
                case "text": // text Type[n]/child/path value: what typing into that field shows
                    string[] tv = arg.Split(new[] { ' ' }, 2);
                    int sl = tv[0].IndexOf('/');
                    Find(tv[0].Substring(0, sl)).transform.Find(tv[0].Substring(sl + 1)).GetComponent<UnityEngine.UI.Text>().text = tv.Length > 1 ? tv[1] : "";
                    return 0;
            }
            int dot = parts[0].LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("unknown command");
            Call(Find(parts[0].Substring(0, dot)), parts[0].Substring(dot + 1), arg);
        }
        catch (Exception e)
        {
            Exception inner = e is TargetInvocationException ? e.InnerException : e;
            Console.WriteLine("! " + line + ": " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
        }
        return 0;
    }

    static readonly Assembly[] s_Assemblies = { typeof(GameDealer).Assembly, typeof(GameObject).Assembly };

    /// <summary>The live instance named `Type` or `Type[n]`: the n-th active one, else the n-th of all.</summary>
    public static Component Find(string spec)
    {
        int n = 0, b = spec.IndexOf('[');
        string named = null; // Type[Name]: the one on the object of that name (e.g. RoomItem[Room1-5])
        if (b >= 0 && !int.TryParse(spec.Substring(b + 1, spec.IndexOf(']') - b - 1), out n)) named = spec.Substring(b + 1, spec.IndexOf(']') - b - 1);
        if (b >= 0) spec = spec.Substring(0, b);
        Type t = s_Assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == spec);
        if (t == null) throw new ArgumentException("no type " + spec);
        Component[] live = UnityEngine.Object.FindObjectsOfType(t).Cast<Component>().Where(c => named == null || c.name == named).ToArray();
        if (n >= live.Length) live = Engine.AllGameObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => t.IsInstanceOfType(c) && (named == null || c.name == named)).ToArray();
        if (n >= live.Length) throw new ArgumentException("no " + spec + "[" + n + "]");
        return live[n];
    }

    static void Call(Component target, string name, string arg)
    {
        MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null) throw new ArgumentException("no method " + name + (arg == null ? "()" : "(arg)"));
        object[] a = null;
        if (arg != null)
        {
            Type p = m.GetParameters()[0].ParameterType;
            a = new[] { p.IsEnum ? Enum.Parse(p, arg, true) : p == typeof(string) ? arg : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) };
        }
        object r = m.Invoke(m.IsStatic ? null : target, a);
        if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
    }

    /// <summary>The screen: each visible canvas with its texts and picture numbers, then the visible tiles.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(Visible))
        {
            List<string> items = new List<string>();
            foreach (Component c in canvas.GetComponentsInChildren<Component>())
            {
                if (Owner(c) != canvas || !Visible(c)) continue;
                UnityEngine.UI.Text text = c as UnityEngine.UI.Text;
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) items.Add(Path(c, canvas) + ": " + text.text.Replace("\n", " / "));
                ImageFont font = c as ImageFont;
                if (font != null && font.enabled) items.Add(Path(c, canvas) + " = " + font.m_TrueValue);
                UnityEngine.UI.Toggle toggle = c as UnityEngine.UI.Toggle;
                if (toggle != null) items.Add(Path(c, canvas) + (toggle.isOn ? " [x]" : " [ ]"));
                UnityEngine.UI.Button button = c as UnityEngine.UI.Button;
                if (button != null && !button.interactable) items.Add(Path(c, canvas) + " (disabled)");
                DragSnapper pages = c as DragSnapper;
                UnityEngine.UI.ScrollRect scroll = pages == null ? null : c.GetComponent<UnityEngine.UI.ScrollRect>();
                if (pages != null) items.Add(Path(c, canvas) + ": page " + (Mathf.RoundToInt((pages.direction == SnapDirection.Horizontal ? scroll.horizontalNormalizedPosition
                    : 1f - scroll.verticalNormalizedPosition) * Mathf.Max(pages.itemCount - 1, 0)) + 1) + "/" + pages.itemCount);
                UnityEngine.UI.Image image = c as UnityEngine.UI.Image;
                if (image != null && image.enabled && image.sprite != null && image.sprite.texture != null) items.Add(Path(c, canvas) + ": picture " + image.sprite.name);
                else if (image != null && image.enabled && image.sprite != null && (c.name == "Image_Photo" || c.name == "Image_Character" // the top bar's
                    && c.GetComponentInParent<CharacterItem>() == null && c.transform.parent.GetComponents<UnityEngine.UI.Image>().All(p => p.enabled))) // and drawn characters'
                    items.Add(Path(c, canvas) + " <" + image.sprite.name + ">");
            }
            string managers = string.Join(" ", canvas.GetComponents<MonoBehaviour>() // and those of its open panels (the VIP panel has no text)
                .Concat(canvas.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).SelectMany(t => t.GetComponents<MonoBehaviour>())).Where(m => m.GetType().Assembly == typeof(GameDealer).Assembly).Select(m => m.GetType().Name));
            sb.AppendLine("[" + Path(canvas, null) + "] " + managers);
            foreach (string s in items) sb.AppendLine("  " + s);
        }
        // The music and effect players: the clip on and the last clips played.
        foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.GetComponentInParent<BGMManager>() != null || a.GetComponentInParent<GameSoundManager>() != null))
            sb.AppendLine("  sound " + Path(a, null) + ": " + (a.isPlaying && a.clip != null ? a.clip.name + " playing" : "silent") + ", " + a.Played.Count + " played"
                          + (a.Played.Count > 0 ? ", last " + string.Join(", ", a.Played.Skip(Math.Max(0, a.Played.Count - 3))) : ""));
        Piece[] pieces = UnityEngine.Object.FindObjectsOfType<Piece>();
        List<Tuple<string, Vector3, string>> tiles = new List<Tuple<string, Vector3, string>>();
        for (int i = 0; i < pieces.Length; i++)
        {
            // The face is the material that holds a texture; a hand's tile faded out (or not yet in) says
            // "faded". A seat's hand stands facing its owner, so only the user's own hand shows its faces. A seat's played
            // tiles (still under its hand object) say "played"; selected and glowing (hint, last play) tiles say so.
            Material face = pieces[i].GetComponentsInChildren<Renderer>().SelectMany(x => x.materials).LastOrDefault(x => x.mainTexture != null);
            string tex = face == null ? "-" : face.mainTexture.name;
            GamePlayer seat = pieces[i].GetComponentInParent<GamePlayer>();
            bool hand = seat != null && seat.m_HandPai != null && seat.m_HandPai.Any(p => p.m_Piece == pieces[i].gameObject);
            bool down = hand && seat.m_eType != GamePlayer.E_TYPE.USER && !GD.IsTestMode();
            AnimationSpriteSheet glow = pieces[i].GetComponentInChildren<AnimationSpriteSheet>();
            if (face != null && face.color.a <= 0f && !hand) continue;             // played and faded out: gone from the table
            string place = Path(pieces[i].transform.parent, null);
            tiles.Add(Tuple.Create(place + (seat != null && !hand ? " played" : ""), pieces[i].transform.position, "  tap Piece[" + i + "] " + place + " "
                          + (down ? "face-down" : tex.Substring(tex.LastIndexOf('/') + 1)) + (seat != null && !hand ? " played" : "")
                          + (face != null && face.color.a <= 0f ? " faded" : "") + (hand && pieces[i].m_bSelect ? " selected" : "") + (glow != null && glow.m_bEnable ? " glow" : "") + " at " + pieces[i].transform.position));
        }
        foreach (var t in tiles.OrderBy(t => t.Item1).ThenBy(t => t.Item2.x).ThenBy(t => t.Item2.z)) sb.AppendLine(t.Item3); // by place, then left to right
        foreach (TurnLightUIManger l in UnityEngine.Object.FindObjectsOfType<TurnLightUIManger>()) // the seats' lights on the table
        {
            Renderer r = l.transform.Find("Light").GetComponent<Renderer>();
            if (r.enabled && r.material.mainTexture != null) sb.AppendLine("  light " + l.name + ": " + r.material.mainTexture.name);
        }
        TableUIManager table = UnityEngine.Object.FindObjectOfType<TableUIManager>(); // the table model's theme textures
        if (table != null) sb.AppendLine("  table: " + string.Join(" ", table.transform.Find("table/Object008").renderer.materials.Select(m => m.mainTexture == null ? "-" : m.mainTexture.name)));
        // The visible character, ticket and theme rows, with the index `Type[n].Method` takes, their texts and marks.
        foreach (Type t in new[] { typeof(CharacterItem), typeof(CharacterTicketItem), typeof(TableTileItem) })
        {
            Component[] rows = UnityEngine.Object.FindObjectsOfType(t).Cast<Component>().ToArray();
            Func<Transform, string> at = null; // screen order: sibling indices from the root
            at = x => x == null ? "" : at(x.parent) + x.GetSiblingIndex().ToString("D4");
            foreach (int i in Enumerable.Range(0, rows.Length).OrderBy(k => at(rows[k].transform), StringComparer.Ordinal))
            {
                if (!Visible(rows[i])) continue;
                IEnumerable<string> says = rows[i].GetComponentsInChildren<Component>().Where(Visible).Select(x =>
                    x is UnityEngine.UI.Text && ((UnityEngine.UI.Text)x).enabled ? ((UnityEngine.UI.Text)x).text : x is ImageFont && ((ImageFont)x).enabled ? "Lv " + ((ImageFont)x).m_TrueValue
                    : x is UnityEngine.UI.Image && ((UnityEngine.UI.Image)x).enabled && (x.name == "Image_Equip" && (!(rows[i] is CharacterItem) || ((CharacterItem)rows[i]).m_bEquip) || x.name == "Panel_Disable") ? (x.name == "Image_Equip" ? "(equipped)" : "(disabled)") : null);
                sb.AppendLine("  " + t.Name + "[" + i + "] " + Path(rows[i], Owner(rows[i])) + ": " + string.Join(" ", says.Where(x => !string.IsNullOrEmpty(x))));
            }
        }
        return sb.ToString();
    }

    static Canvas Owner(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            Canvas k = t.GetComponents<Canvas>().FirstOrDefault();
            if (k != null) return k;
        }
        return null;
    }

    static bool Visible(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            if (t.GetComponents<Canvas>().Any(k => !k.enabled)) return false;
            if (t.GetComponents<CanvasGroup>().Any(g => g.alpha <= 0f)) return false;
        }
        return c.gameObject.activeInHierarchy;
    }

    static string Path(Component c, Component stop)
    {
        string p = c.name;
        for (Transform t = c.transform.parent; t != null && (stop == null || t != stop.transform) && t.parent != null; t = t.parent) p = t.name + "/" + p;
        return p;
    }
}
