/*
 * The example's commands: frames, typed input, clicks, and the screen printed as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Run(string line)
    {
        // Runs of spaces count as one separator, so a blank line, or one of only spaces, returns
        // without doing anything.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                // Waits whole frames: with the 0.02 s frame, "wait 1.5" steps round(1.5 / 0.02) =
                // 75 frames. A zero or negative time steps none, and a missing or unreadable
                // number throws for the caller to report.
                for (int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); frames > 0; frames--) Engine.Step();
                break;
            case "tap":
            case "submit":
                string button = words[0] == "tap" ? "Fire1" : "Submit";
                // The button is down in the first frame and up in the second, because Input clears
                // both sets at the end of each frame.
                Input.PressButton(button);
                Engine.Step();
                Input.ReleaseButton(button);
                Engine.Step();
                break;
            case "key":
                // An unknown key name makes Enum.Parse throw ArgumentException; a known key is
                // down for this one frame only.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                Engine.Step();
                break;
            case "swipe":
                // The press frame sees the pointer at X1 Y1 and the release frame at X2 Y2, so the
                // two mouse positions differ by X2 - X1, Y2 - Y1.
                Input.MoveMouse(new Vector3(Number(words[1]), Number(words[2]), 0));
                Input.PressButton("Fire1");
                Engine.Step();
                Input.MoveMouse(new Vector3(Number(words[3]), Number(words[4]), 0));
                Input.ReleaseButton("Fire1");
                Engine.Step();
                break;
            case "click":
                Click(words[1]);
                break;
            case "show":
                foreach (GameObject root in Engine.Roots) Show(root, "");
                break;
            default:
                Console.WriteLine("unknown command: " + line + " (wait S, tap, submit, key NAME, swipe X1 Y1 X2 Y2, click NAME, show)");
                break;
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Depth-first, each object before its children. An inactive object cuts off its whole subtree,
    /// so nothing under a hidden panel can be clicked.
    /// </summary>
    static IEnumerable<GameObject> Active(GameObject root)
    {
        if (!root.activeInHierarchy) return Enumerable.Empty<GameObject>();
        return new[] { root }.Concat(Enumerable.Range(0, root.transform.childCount).SelectMany(i => Active(root.transform.GetChild(i).gameObject)));
    }

    static void Click(string name)
    {
        // Among active objects in scene order, the first with this name whose Button is enabled
        // and interactable wins; a same-named object without one is passed over.
        Button button = Engine.Roots.SelectMany(Active).Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && b.interactable);
        if (button == null)
        {
            Console.WriteLine("no active, interactable button " + name);
            return;
        }
        // Calls the listeners directly, with no event system or pointer, then runs a frame so that
        // behaviours they switched on get Start and Update.
        button.onClick.Invoke();
        Engine.Step();
    }

    // An active object and what a player would perceive of it, then its active children indented.
    static void Show(GameObject shown, string indent)
    {
        // Particles are drawing only.
        if (!shown.activeInHierarchy || shown.GetComponent<ParticleSystem>() != null) return;
        var seen = new List<string>();
        foreach (Component part in shown.GetComponents<Component>())
        {
            switch (part)
            {
                // Disabled Text is left out, while a TextMesh is listed in any state.
                case Text text when text.enabled:
                    seen.Add("\"" + text.text + "\"");
                    break;
                case TextMesh text:
                    seen.Add("\"" + text.text + "\"");
                    break;
                // Only a button that can't be pressed is marked; a working one adds nothing.
                case Button button when !button.interactable:
                    seen.Add("not interactable");
                    break;
                case AudioSource source when source.isPlaying:
                    seen.Add("playing " + source.clip.name + (source.mute ? " muted" : ""));
                    break;
            }
            // Case order matters: SpriteRenderer is a Renderer, so it must come before the
            // Renderer case to read its own color. Any other component counts as opaque.
            float alpha = part switch
            {
                Graphic graphic => graphic.color.a,
                SpriteRenderer sprite => sprite.color.a,
                Renderer renderer => renderer.sharedMaterial.color.a,
                CanvasRenderer canvas => canvas.GetAlpha(),
                _ => 1
            };
            // Only see-through parts are noted, clamped to 0..1 with two decimals; a Block at
            // alpha 0 prints "alpha 0.00".
            if (alpha < 1) seen.Add("alpha " + Mathf.Clamp01(alpha).ToString("0.00", CultureInfo.InvariantCulture));
        }
        // World position only for scene objects that render, not for UI under the canvas.
        if (!(shown.transform is RectTransform) && shown.GetComponent<Renderer>() != null) seen.Add("at " + shown.transform.position);
        // Distinct drops repeats, so a Text and its CanvasRenderer both at alpha 0.5 print "alpha
        // 0.50" once.
        Console.WriteLine(indent + shown.name + (seen.Count > 0 ? "  " + string.Join(", ", seen.Distinct()) : ""));
        for (int i = 0; i < shown.transform.childCount; i++) Show(shown.transform.GetChild(i).gameObject, indent + "  ");
    }
}
