using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns the player's commands into touches, clicks and keys, and runs the frames each asks for.
/// </summary>
public static class Host
{
    const int DragFrames = 30;

    public static void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (w[0])
            {
                case "tap":
                    Touch(Find(Name(w, 0)), 0);
                    break;
                case "hold":
                    Touch(Find(Name(w, 1)), Number(w[w.Length - 1]));
                    break;
                case "drag":
                    Drag(Find(Name(w, 2)), Number(w[w.Length - 2]), Number(w[w.Length - 1]));
                    break;
                case "set":
                    SetValue(Find(Name(w, 1)), Number(w[w.Length - 1]));
                    break;
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                    break;
                case "send":
                    int arg = 0;
                    bool hasArg = w.Length > 3 && int.TryParse(w[w.Length - 1], out arg);
                    Find(Name(w, hasArg ? 2 : 1)).SendMessage(w[w.Length - (hasArg ? 2 : 1)], hasArg ? (object)arg : null);
                    Engine.Frame();
                    break;
                case "wait":
                    Engine.Run(Number(w[1]));
                    break;
                default:
                    Console.WriteLine("unknown command: " + line.Trim());
                    break;
            }
        }
        catch (NotFound e)
        {
            Console.WriteLine(e.Message);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read command: " + line.Trim());
        }
    }

    class NotFound : Exception
    {
        public NotFound(string message) : base(message) { }
    }

    static string Name(string[] w, int trailing)
    {
        return string.Join(" ", w.Skip(1).Take(w.Length - 1 - trailing));
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>NAME as GameObject.Find takes it, or NAME#N for the Nth active object of that name.</summary>
    public static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        int n;
        GameObject found;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
        {
            string plain = name.Substring(0, hash);
            found = SceneManager.GetActiveScene().GetRootGameObjects()
                .SelectMany(r => r.GetComponentsInChildren<Transform>())
                .Where(t => t.name == plain).Select(t => t.gameObject).Skip(n - 1).FirstOrDefault();
        }
        else
        {
            found = GameObject.Find(name);
        }
        if (found == null)
            throw new NotFound("no active object named " + name);
        return found;
    }

    /// <summary>
    /// A Button is clicked, a Toggle flips, an EventTrigger gets pointer down and up; any other
    /// object is touched at its place on the screen.
    /// </summary>
    static void Touch(GameObject target, float seconds)
    {
        EventTrigger trigger = target.GetComponent<EventTrigger>();
        Button button = target.GetComponent<Button>();
        Toggle toggle = target.GetComponent<Toggle>();
        if (trigger != null)
        {
            Pointer(trigger, EventTriggerType.PointerDown);
            Engine.Frame();
            Engine.Run(seconds);
            Pointer(trigger, EventTriggerType.PointerUp);
            if (button != null && button.interactable)
                Click(button);
        }
        else if (button != null)
        {
            Click(button);
            Engine.Frame();
            Engine.Run(seconds);
        }
        else if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            Engine.Press(ScreenPoint(target.transform.position));
            Engine.Frame();
            Engine.Run(seconds);
            Engine.Release();
        }
        Engine.Frame();
    }

    static void Click(Button button)
    {
        if (button == null)
            return;
        if (button.isActiveAndEnabled && button.interactable)
            button.onClick.Invoke();
        else
            Console.WriteLine(button.name + " is not interactable");
    }

    static void Pointer(EventTrigger trigger, EventTriggerType type)
    {
        foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == type).ToList())
            entry.callback.Invoke(new BaseEventData());
    }

    /// <summary>Touches the object, moves the touch by dx, dy world units over half a second and lets go.</summary>
    static void Drag(GameObject target, float dx, float dy)
    {
        Vector3 start = target.transform.position;
        Engine.Press(ScreenPoint(start));
        Engine.Frame();
        for (int i = 1; i <= DragFrames; i++)
        {
            Engine.Move(ScreenPoint(start + new Vector3(dx, dy, 0) * ((float)i / DragFrames)));
            Engine.Frame();
        }
        Engine.Release();
        Engine.Frame();
    }

    static Vector2 ScreenPoint(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    static void SetValue(GameObject target, float value)
    {
        if (target.GetComponent<Slider>() != null)
            target.GetComponent<Slider>().value = value;
        else if (target.GetComponent<Scrollbar>() != null)
            target.GetComponent<Scrollbar>().value = value;
        else
            Console.WriteLine(target.name + " has no value to set");
        Engine.Frame();
    }
}
