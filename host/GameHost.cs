using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: starts it at the splash scene, runs frames at 1/60 s and takes
/// the player's commands, one a line. Buttons are pressed and dragged as NGUI's UICamera would.
/// </summary>
public class GameHost
{
    public GameHost()
    {
        Scenes.register();
        Engine.LoadScene("splash");
    }

    bool quit;

    public bool has_quit
    {
        get { return quit || Engine.QuitRequested; }
    }

    /// <summary>
    /// Runs one command line; what it shows is printed.
    /// </summary>
    public void run(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "frames": frames(int.Parse(words[1])); break;
            case "seconds": frames((int)Math.Round(number(words[1]) / Engine.FrameTime)); break;
            case "tap": tap(string.Join(" ", words, 1, words.Length - 1)); break;
            case "drag": drag(string.Join(" ", words, 1, words.Length - 3), number(words[words.Length - 2]), number(words[words.Length - 1])); break;
            case "touch": Input.Touch(new Vector3(number(words[1]), number(words[2]), 0f)); frames(2); break;
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); frames(2); break;
            case "screen": Console.Write(screen()); break;
            case "quit": quit = true; break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    static float number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    void frames(int count)
    {
        for (int i = 0; i < count && !has_quit; i++)
        {
            Engine.RunFrame();
        }
    }

    void tap(string path)
    {
        GameObject button = find_button(path);
        if (button == null)
        {
            return;
        }
        button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        frames(1);
    }

    void drag(string path, float dx, float dy)
    {
        GameObject zone = find_button(path);
        if (zone == null)
        {
            return;
        }
        zone.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        zone.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
        zone.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        frames(1);
    }

    /// <summary>
    /// A touchable object is active with an enabled collider, as NGUI's UICamera needs.
    /// </summary>
    GameObject find_button(string path)
    {
        foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
        {
            string full = path_of(c.transform, null);
            if (c.enabled && (full == path || full.EndsWith("/" + path)))
            {
                return c.gameObject;
            }
        }
        Console.WriteLine("nothing to touch at " + path);
        return null;
    }

    static string path_of(Transform t, Transform top)
    {
        return t.parent == null || t.parent == top ? t.name : path_of(t.parent, top) + "/" + t.name;
    }

    /// <summary>
    /// What a player would see: the open screens with their visible labels, sprites, sliders and
    /// tappable buttons, then where the car, the traffic and the pickups are on screen (blanks are
    /// unseen).
    /// </summary>
    public string screen()
    {
        var text = new StringBuilder("--- screen ---\n");
        var ui = UnityEngine.Object.FindObjectOfType<CUIManager>();
        Transform anchor = ui == null ? null : ui.transform.Find("Anchor_center");
        if (anchor != null)
        {
            foreach (Transform view in anchor)
            {
                if (view.gameObject.activeSelf)
                {
                    text.AppendFormat("[{0}]\n", view.name);
                    describe(view, view, text);
                }
            }
        }
        var camera = Camera.main;
        var player = UnityEngine.Object.FindObjectOfType<CSimpleCarMovement>();
        on_screen(camera, "car", player.transform.position, text);
        foreach (CObjectMovement car in UnityEngine.Object.FindObjectsOfType<CObjectMovement>())
        {
            var refitem = RefItem.find(car.enemy_index);
            if (refitem.item_sub_type != ITEM_SUB_TYPE.BLANK)
            {
                on_screen(camera, (refitem.item_type == ITEM_TYPE.ITEM ? "pickup " : "traffic ") + car.name, car.transform.position, text);
            }
        }
        return text.ToString();
    }

    static void on_screen(Camera camera, string name, Vector3 position, StringBuilder text)
    {
        Vector3 p = camera.WorldToScreenPoint(position);
        if (p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height)
        {
            text.AppendFormat("{0} at ({1:F0}, {2:F0})\n", name, p.x, p.y);
        }
    }

    static void describe(Transform view, Transform t, StringBuilder text)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            string path = path_of(child, view);
            var label = child.GetComponent<UILabel>();
            if (label != null && label.isVisible && !string.IsNullOrEmpty(label.text))
            {
                text.AppendFormat("  label {0}: {1}\n", path, label.text);
            }
            var sprite = child.GetComponent<UISprite>();
            if (sprite != null && sprite.isVisible && sprite.fillAmount > 0f)
            {
                text.AppendFormat(sprite.fillAmount < 1f ? "  sprite {0}: {1:F0}%\n" : "  sprite {0}\n", path, sprite.fillAmount * 100f);
            }
            var slider = child.GetComponent<UISlider>();
            if (slider != null)
            {
                text.AppendFormat("  slider {0}: {1:F0}%\n", path, slider.value * 100f);
            }
            var box = child.GetComponent<Collider>();
            if (box != null && box.enabled)
            {
                text.AppendFormat("  button {0}\n", path);
            }
            describe(view, child, text);
        }
    }
}
