/*
 * Turns typed lines into input for the running game: Run splits a line into words and dispatches
 * on the first, and each action sets the static Input state, steps Engine frames of Frame seconds,
 * then clears what it set. Key and mouse holds add one frame after the release so scripts can
 * observe the button coming up. Show prints the active hierarchy depth-first as text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player's input as typed lines (see README): each command sets the input and runs the frames it takes.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Every step lasts this long, so one second of waiting is 50 frames.
        /// </summary>
        public const float Frame = 0.02f;

        public Commands()
        {
            Input.Clear();
        }

        public void Run(string line)
        {
            // Words are runs of non-space characters or double-quoted spans with the quotes
            // dropped, so press "Buy Button" yields press and Buy Button.
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            // Blank lines and lines whose first word starts with # do nothing.
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            // Invariant culture makes 0.5 parse the same in every locale; a missing word or a
            // non-number throws, and that is caught below.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "wait": Wait(Number(1)); break;
                    case "click": Click(Number(1), Number(2), Frame); break;
                    // hold keeps Fire1 down for 0.5 s, which is 25 frames.
                    case "hold": Click(Number(1), Number(2), 0.5f); break;
                    case "key": Press(Enum.Parse<KeyCode>(words[1]).ToString()); break;
                    case "button": Press(words[1]); break;
                    case "move": Move(Number(1), Number(2), Number(3)); break;
                    case "press": PressButton(words[1]); break;
                    case "show": Show(); break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Only these malformed-argument exceptions are caught here; others leave Run.
                Console.WriteLine("cannot read: " + line);
            }
        }

        public static void Wait(float seconds)
        {
            // The frame count is rounded half to even: 0.5 s gives 25 steps, while 0.01 s gives
            // Math.Round(0.5) = 0, so no frame runs.
            for (int frame = 0; frame < Math.Round(seconds / Frame); frame++) Engine.Step(Frame);
        }

        /// <summary>The mouse at a world point, Fire1 down for the given time, then let go in the next frame.</summary>
        static void Click(float x, float y, float held)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y));
            Input.mousePosition = new Vector3(screen.x, screen.y, 0);
            Hold("Fire1", held);
        }

        static void Press(string keyOrButton) => Hold(keyOrButton, Frame);

        static void Hold(string keyOrButton, float seconds)
        {
            // The button is held before the first waited step, so that frame sees GetButtonDown,
            // since it is not yet in the previous frame's set.
            Input.Hold(keyOrButton, true);
            Wait(seconds);
            Input.Hold(keyOrButton, false);
            // GetButtonUp is true in this extra frame after the release.
            Engine.Step(Frame);
        }

        static void Move(float horizontal, float vertical, float seconds)
        {
            Input.SetAxis("Horizontal", horizontal);
            Input.SetAxis("Vertical", vertical);
            Wait(seconds);
            // Axes return to zero with no extra frame, unlike Hold.
            Input.SetAxis("Horizontal", 0);
            Input.SetAxis("Vertical", 0);
        }

        /// <summary>A click on an active UI button: its listeners run, then a frame.</summary>
        static void PressButton(string name)
        {
            Button button = GameObject.Find(name)?.GetComponent<Button>();
            if (button == null) Console.WriteLine("no active button " + name);
            else
            {
                // Listeners are invoked directly, with no mouse position or Fire1 involved.
                button.onClick.Invoke();
                Engine.Step(Frame);
            }
        }

        /// <summary>Prints the screen as text: one line an active object, in hierarchy order.</summary>
        public static void Show()
        {
            foreach (GameObject root in Engine.Roots()) Show(root, "");
        }

        static void Show(GameObject shown, string indent)
        {
            // An inactive object hides its whole subtree, since children are only reached from
            // here.
            if (!shown.activeSelf) return;
            Vector3 p = shown.transform.position;
            string line = indent + shown.name + (shown.tag == "Untagged" ? "" : " [" + shown.tag + "]") + string.Format(CultureInfo.InvariantCulture, " ({0:0.00}, {1:0.00})", p.x, p.y);
            if (shown.GetComponent<Text>() is Text text && text.enabled) line += " text=\"" + text.text + "\"";
            if (shown.GetComponent<Slider>() is Slider slider) line += string.Format(CultureInfo.InvariantCulture, " slider={0}/{1}", slider.value, slider.maxValue);
            // A SpriteRenderer's sprite wins; an Image's sprite shows only when there is no
            // SpriteRenderer or its sprite is null.
            Sprite sprite = shown.GetComponent<SpriteRenderer>()?.sprite ?? shown.GetComponent<Image>()?.sprite;
            if (sprite != null) line += " sprite=" + sprite.name;
            Console.WriteLine(line);
            for (int i = 0; i < shown.transform.childCount; i++) Show(shown.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
