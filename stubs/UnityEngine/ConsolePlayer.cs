// Stand-in for the Unity engine: the console player, standing in for Unity's window, mouse, keyboard, screen and speakers.
//
// ConsolePlayer.Run(input, output) resets the engine, loads the scene "Main", runs one frame, then reads one
// command a line (blank lines and lines starting with '#' are skipped), echoes it as "> command", carries it
// out and flushes. An unknown command, a bad argument or an unknown object prints one line "error: ..." and
// the player goes on. It returns at the end of input, or after a command during which the game called
// Application.Quit (it then prints "quit"). One frame is 0.02 s of game time.
//
// Commands (NAME: an active object's name, or a path A/B whose first part is any active object's name;
// X Y: a world point, turned into a screen point through Camera.main):
//   wait S          runs round(S / 0.02) frames
//   click NAME      pointer down, up, click (each to the first object upward from NAME with such a handler), one frame
//   hover NAME      pointer exit to the object hovered before (and its parents not shared), enter to NAME (and its parents), one frame
//                   (click and hover also put Input.mousePosition at NAME's screen point; the buttons stay as they are)
//   type TEXT       sets the focused InputField's text to the rest of the line, one frame
//   slide NAME V    sets the Slider's value to V, then pointer up (to the first object upward from NAME with a handler), one frame
//   key NAME        a KeyCode name: held down for one frame, released (GetKeyUp) the next frame
//   down X Y        the left button pressed at (X, Y), one frame
//   move X Y        the mouse moved to (X, Y), one frame
//   up X Y          the left button released at (X, Y), one frame
//   rclick X Y      the right button pressed at (X, Y) for one frame, released the next frame
//   show [NAME]     prints the screen, see below
//
// "show" prints every active object (or NAME and the active objects under it), one line each, indented two
// spaces per depth, children in order; objects hidden by hideFlags (HideInHierarchy) are left out. A line is the
// object's name followed by what it shows, each part starting with a space, in this order:
//   (X, Y)              world position rounded to whole numbers, for an object with a SpriteRenderer or a Collider2D;
//                       then "rot Z", its z angle in whole degrees, when that is not 0
//   sprite NAME alpha A SpriteRenderer with a sprite: the sprite's name (empty for an unnamed sprite) and the colour's alpha;
//                       then "color R G B" when the colour is not white
//   sprite NAME alpha A Image (enabled) with a sprite, with "color R G B" as above; then "fill F" when its fillAmount is not 1
//   "TEXT"              Text (enabled): its text in double quotes, line breaks written as \n
//   input "TEXT"        InputField (enabled): its text
//   value V             Slider (enabled): its value
//   on | off            Toggle (enabled): its state
// Numbers A, R, G, B, F, V are rounded to two decimals ("0.##", e.g. 1, 0.5, 0.33). After the objects come the lines
//   scene: NAME
//   cursor: default | custom
//   fullscreen: True | False
//   sound: CLIP volume V      one line for every playing AudioSource, in creation order; V is the volume as heard:
//                             the source's volume times AudioListener.volume, unless the source ignores the listener
// Example:
//   > show
//   Main Camera
//   Canvas
//     ButtonPlay sprite button_play alpha 1
//       Text "Play"
//   scene: Main
//   cursor: default
//   fullscreen: False
//   sound: music_main volume 0.8
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        static TextWriter output;
        static GameObject hovered;

        /// <summary>Resets the engine, loads "Main", runs one frame, then carries out the commands read from input.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            ConsolePlayer.output = output;
            Engine.Reset();
            Input.Reset();
            Resources.Reset();
            LeafSupport.Reset();
            hovered = null;

            Engine.LoadSceneNow("Main");
            Engine.Frame();
            if (Quit()) return;

            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                output.WriteLine("> " + line);
                Command(line);
                output.Flush();
                if (Quit()) return;
            }
        }

        static bool Quit()
        {
            if (!Engine.quit) return false;
            output.WriteLine("quit");
            output.Flush();
            return true;
        }

        static void Error(string message) { output.WriteLine("error: " + message); }

        static void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
        }

        static void Command(string line)
        {
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] args = rest.Length == 0 ? new string[0] : rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            GameObject go;
            float x, y;
            switch (cmd)
            {
                case "wait":
                    if (args.Length != 1 || !TryFloat(args[0], out x)) { Error("usage: wait SECONDS"); return; }
                    Frames((int)Math.Round(x / Time.FrameLength));
                    return;
                case "click":
                    if ((go = Target(rest)) == null) return;
                    Engine.RunStarts();
                    PointerEventData data = Pointer(go);
                    ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                    ExecuteHierarchy<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                    ExecuteHierarchy<IPointerClickHandler>(go, h => h.OnPointerClick(data));
                    Frames(1);
                    return;
                case "hover":
                    if ((go = Target(rest)) == null) return;
                    Engine.RunStarts();
                    Hover(go);
                    Frames(1);
                    return;
                case "type":
                    if (InputField.focused == null) { Error("no focused input field"); return; }
                    InputField.focused.text = rest;
                    Frames(1);
                    return;
                case "slide":
                    int cut = rest.LastIndexOf(' ');
                    if (cut < 0 || !TryFloat(rest.Substring(cut + 1), out x)) { Error("usage: slide NAME VALUE"); return; }
                    if ((go = Target(rest.Substring(0, cut).Trim())) == null) return;
                    Slider slider = go.GetComponent<Slider>();
                    if (slider == null) { Error("no slider on '" + go.name + "'"); return; }
                    Engine.RunStarts();
                    slider.value = x;
                    PointerEventData up = Pointer(go);
                    ExecuteHierarchy<IPointerUpHandler>(go, h => h.OnPointerUp(up));
                    Frames(1);
                    return;
                case "key":
                    KeyCode key;
                    if (args.Length != 1 || !Enum.TryParse(args[0], true, out key) || !Enum.IsDefined(typeof(KeyCode), key) || char.IsDigit(args[0][0]))
                    {
                        Error("unknown key '" + rest + "'");
                        return;
                    }
                    Input.PressKey(key);
                    Frames(1);
                    Input.ReleaseKey(key);
                    Frames(1);
                    return;
                case "down":
                case "move":
                case "up":
                case "rclick":
                    if (args.Length != 2 || !TryFloat(args[0], out x) || !TryFloat(args[1], out y)) { Error("usage: " + cmd + " X Y"); return; }
                    Camera cam = Camera.main;
                    if (cam == null) { Error("no main camera"); return; }
                    Input.SetMouse(cam.WorldToScreenPoint(new Vector3(x, y, 0f)));
                    if (cmd == "down") Input.Press(0);
                    else if (cmd == "up") Input.Release(0);
                    else if (cmd == "rclick")
                    {
                        Input.Press(1);
                        Frames(1);
                        Input.Release(1);
                    }
                    Frames(1);
                    return;
                case "show":
                    if (rest.Length > 0)
                    {
                        if ((go = Target(rest)) == null) return;
                        Show(go, 0);
                    }
                    else
                    {
                        foreach (GameObject root in Engine.objects.ToArray())
                            if (root.transform.parent == null) Show(root, 0);
                    }
                    ShowState();
                    return;
                default:
                    Error("unknown command '" + cmd + "'");
                    return;
            }
        }

        static bool TryFloat(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        static GameObject Target(string name)
        {
            GameObject go = name.Length == 0 ? null : Engine.Find(name);
            if (go == null) Error("no active object '" + name + "'");
            return go;
        }

        static PointerEventData Pointer(GameObject go)
        {
            Camera cam = Camera.main;
            if (cam != null) Input.SetMouse(cam.WorldToScreenPoint(go.transform.position));
            PointerEventData data = new PointerEventData();
            data.position = Input.mousePosition;
            data.button = PointerEventData.InputButton.Left;
            data.hovered.AddRange(Chain(go));
            return data;
        }

        /// <summary>Calls every enabled handler of kind T on the object; false when it has none.</summary>
        static bool Execute<T>(GameObject go, Action<T> call) where T : class
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                T handler = c as T;
                if (handler == null || c.destroyed || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                any = true;
                Engine.Guard(() => call(handler));
            }
            return any;
        }

        /// <summary>Sends the event to the first object, from go upward, that has a handler of kind T.</summary>
        static void ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, call)) return;
        }

        static List<GameObject> Chain(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            if (go == null) return list;
            for (Transform t = go.transform; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }

        static void Hover(GameObject go)
        {
            List<GameObject> before = Chain(hovered), after = Chain(go);
            PointerEventData data = Pointer(go);
            foreach (GameObject o in before)
                if (!after.Contains(o)) Execute<IPointerExitHandler>(o, h => h.OnPointerExit(data));
            foreach (GameObject o in after)
                if (!before.Contains(o)) Execute<IPointerEnterHandler>(o, h => h.OnPointerEnter(data));
            hovered = go;
        }

        static string Num(float v)
        {
            return Math.Round(v, 2).ToString("0.##", CultureInfo.InvariantCulture);
        }

        static string Whole(float v)
        {
            long n = (long)Math.Round(v, MidpointRounding.AwayFromZero);
            return n.ToString(CultureInfo.InvariantCulture);
        }

        static void Show(GameObject go, int depth)
        {
            if (!go.activeSelf || (go.hideFlags & HideFlags.HideInHierarchy) != 0) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(' ', depth * 2).Append(go.name);
            if (go.GetComponent<SpriteRenderer>() != null || go.GetComponent<Collider2D>() != null)
            {
                Vector3 p = go.transform.position;
                sb.Append(" (").Append(Whole(p.x)).Append(", ").Append(Whole(p.y)).Append(')');
                string rot = Whole(go.transform.eulerAngles.z);
                if (rot != "0" && rot != "360") sb.Append(" rot ").Append(rot);
            }
            foreach (Component c in go.components)
            {
                if (c is Behaviour b && !b.enabled) continue;
                if (c is SpriteRenderer sr)
                {
                    if (sr.sprite != null) sb.Append(" sprite ").Append(sr.sprite.name).Append(" alpha ").Append(Num(sr.color.a)).Append(Tint(sr.color));
                }
                else if (c is Image img)
                {
                    if (img.sprite != null) sb.Append(" sprite ").Append(img.sprite.name).Append(" alpha ").Append(Num(img.color.a)).Append(Tint(img.color));
                    if (img.fillAmount != 1f) sb.Append(" fill ").Append(Num(img.fillAmount));
                }
                else if (c is Text text) sb.Append(" \"").Append(Escape(text.text)).Append('"');
                else if (c is InputField field) sb.Append(" input \"").Append(Escape(field.text)).Append('"');
                else if (c is Slider slider) sb.Append(" value ").Append(Num(slider.value));
                else if (c is Toggle toggle) sb.Append(toggle.isOn ? " on" : " off");
            }
            output.WriteLine(sb.ToString());
            foreach (Transform child in go.transform.children.ToArray()) Show(child.gameObject, depth + 1);
        }

        static string Tint(Color c)
        {
            return c.r == 1f && c.g == 1f && c.b == 1f ? "" : " color " + Num(c.r) + " " + Num(c.g) + " " + Num(c.b);
        }

        static string Escape(string s)
        {
            return s.Replace("\r", "").Replace("\n", "\\n");
        }

        static void ShowState()
        {
            output.WriteLine("scene: " + Engine.sceneName);
            output.WriteLine("cursor: " + (Cursor.current != null ? "custom" : "default"));
            output.WriteLine("fullscreen: " + Screen.fullScreen);
            foreach (Component c in Engine.components.ToArray())
                if (c is AudioSource source && !source.destroyed && source.isPlaying)
                    output.WriteLine("sound: " + source.clip.name + " volume " + Num(source.volume * (source.ignoreListenerVolume ? 1f : AudioListener.volume)));
        }
    }
}
