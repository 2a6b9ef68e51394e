// The host: plays Unity's and the device's part (paths, frames, taps, drags, keys) and prints the screen in words.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Frame length of 1/30 s; Run(2f) advances the engine by about 60 such frames.
    /// </summary>
    const float Step = 1f / 30f;

    /// <summary>
    /// Sets up the paths, creates the GameMonoManager object, runs two seconds of frames, then
    /// takes one command per line from standard input until input ends, "quit" is read or the game
    /// asks to quit; a failing command prints its message and the loop goes on.
    /// </summary>
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // "--save DIR" picks the save folder; without it, or when it is the last argument, the
        // folder is .puzzle-game in the user's home.
        int i = Array.IndexOf(args, "--save");
        string save = i >= 0 && i + 1 < args.Length ? args[i + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".puzzle-game");
        Directory.CreateDirectory(save);
        // The program's own folder, with no trailing separator.
        Application.dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        Application.persistentDataPath = Path.GetFullPath(save);
        new GameObject("GameMonoManager").AddComponent<GameMonoManager>();
        // Two seconds of frames pass before the first command is read.
        Run(2f);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped, so a script file can carry notes.
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            if (a[0] == "quit") break;
            try
            {
                // The trimmed whole line goes along too, because gui needs its text with spaces.
                Command(a, line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        Application.Quit();
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds && !Application.quitRequested; t += Step)
        {
            Engine.Frame(Step);
        }
    }

    /// <summary>
    /// Performs one action, then runs frames for settle seconds (2 by default, or the wait value)
    /// so its effects play out; show and unknown commands return without advancing time.
    /// </summary>
    static void Command(string[] a, string line)
    {
        float settle = 2f;
        switch (a[0])
        {
            case "click":
                GameObject go = Find(a[1]);
                UIButton b = go.GetComponent<UIButton>();
                // A tap only reaches objects that are active and within 1000 units of the origin,
                // and never a disabled UIButton.
                if (!OnScreen(go) || (b != null && !b.isEnabled)) throw new Exception(a[1] + " cannot be tapped now");
                go.SendMessage("OnClick");
                break;
            // Emulates a drop: the source gets OnDragStart, the target is the hovered object while
            // OnDragEnd is sent, and the hover is cleared afterwards.
            case "drag":
                GameObject from = Find(a[1]);
                from.SendMessage("OnDragStart");
                UICamera.hoveredObject = Find(a[2]);
                from.SendMessage("OnDragEnd");
                UICamera.hoveredObject = null;
                break;
            case "key":
                // Names are parsed ignoring case, so "space" gives KeyCode.Space.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                break;
            case "slide":
                Find(a[1]).GetComponent<UISlider>().value = float.Parse(a[2], CultureInfo.InvariantCulture);
                break;
            case "gui":
                // Substring(4) cuts "gui " and keeps the rest of the line, spaces included.
                Engine.PressButton(line.Substring(4));
                break;
            case "wait":
                // wait only changes settle, so it just runs that many seconds of frames.
                settle = float.Parse(a[1], CultureInfo.InvariantCulture);
                break;
            case "show":
                foreach (GameObject r in Engine.Roots) Show(r, r.name);
                return;
            default:
                Console.WriteLine("commands: click PATH|#ID, drag PATH|#ID PATH|#ID, key space, slide PATH VALUE, gui TEXT, wait SECONDS, show, quit");
                return;
        }
        Run(settle);
    }

    // A path from a root ("UIRoot/StartPanel/startBtn"; the first match at each step) or "#" and an instance id.
    static GameObject Find(string path)
    {
        if (path.StartsWith("#"))
        {
            int id = int.Parse(path.Substring(1));
            // Searches every GameObject, inactive ones included, for the instance id.
            GameObject o = UnityEngine.Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(g => g.GetInstanceID() == id);
            return o ?? throw new Exception("no object " + path);
        }
        string[] parts = path.Split('/');
        // The first root with the first name, then at each step the first direct child with the
        // next name; a missing step leaves t null, which ends the loop and throws below.
        Transform t = Engine.Roots.FirstOrDefault(g => g.name == parts[0])?.transform;
        for (int i = 1; t != null && i < parts.Length; i++)
        {
            Transform parent = t;
            t = Enumerable.Range(0, parent.childCount).Select(parent.GetChild).FirstOrDefault(c => c.name == parts[i]);
        }
        return t != null ? t.gameObject : throw new Exception("no object " + path);
    }

    static bool OnScreen(GameObject go)
    {
        Vector3 p = go.transform.position;
        // On screen means active in the hierarchy with world x and y both within ±1000.
        return go.activeInHierarchy && Math.Abs(p.x) <= 1000 && Math.Abs(p.y) <= 1000;
    }

    // Active objects, depth first; what lies far off screen (parked panels, idle icons) is left out.
    static void Show(GameObject go, string path)
    {
        // Returning here also leaves out every child of an off-screen object.
        if (!OnScreen(go)) return;
        Vector3 p = go.transform.position;
        StringBuilder s = new StringBuilder();
        s.AppendFormat("#{0} {1} ({2:0},{3:0})", go.GetInstanceID(), path, p.x, p.y);
        UIWidget w = go.GetComponent<UIWidget>();
        if (w is UILabel l) s.Append(" \"" + l.text.Replace("\n", "\\n") + "\"");
        if (w is UISprite sp && !string.IsNullOrEmpty(sp.spriteName)) s.Append(" sprite=" + sp.spriteName);
        // The fill is printed only below 1.
        if (w is UITexture tx) s.Append((tx.mainTexture ? " tex=" + tx.mainTexture.name : "") + (tx.fillAmount < 1 ? " fill=" + tx.fillAmount.ToString("0.00") : ""));
        // The color is printed only when it is not plain white.
        if (w != null && w.color != Color.white) s.AppendFormat(" color={0:0.00},{1:0.00},{2:0.00},{3:0.00}", w.color.r, w.color.g, w.color.b, w.color.a);
        UISlider sl = go.GetComponent<UISlider>();
        if (sl != null) s.Append(" value=" + sl.value.ToString("0.00"));
        AudioSource au = go.GetComponent<AudioSource>();
        if (au != null && au.clip != null) s.Append(" clip=" + au.clip.name);
        Quaternion q = go.transform.localRotation;
        // The angle about z in degrees is 2·atan2(z, w), e.g. z = w = 0.7071 gives 90; it is
        // printed only when z is non-zero.
        if (q.z != 0) s.AppendFormat(" rot={0:0}", 2 * Math.Atan2(q.z, q.w) * 180 / Math.PI);
        Console.WriteLine(s);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform c = go.transform.GetChild(i);
            Show(c.gameObject, path + "/" + c.name);
        }
    }
}
