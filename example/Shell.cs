/*
 * Drives the game from text lines. The constructor registers the scenes, loads build index 0 and
 * runs one frame, and each later Run call handles one line. Input commands call actions that the
 * scenes placed in the click, press and release maps, or the touch pad's pointer handlers, and
 * then one frame runs. wait runs 60 frames per second asked for, and show prints the scene as an
 * indented tree. The ended flag is set by quit or by a quit request from the application, and it
 * stops both further frames and the caller's read loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    // Turns typed lines into the engine's input and frames, and prints what would be on screen.
    public class Shell
    {
        /// <summary>
        /// Once true, no more frames run.
        /// </summary>
        public bool ended;

        public Shell()
        {
            Scenes.Register();
            // The first frame runs before any line is read.
            Host.LoadScene(0);
            Host.Frame();
        }

        // An input command runs in a frame, as the engine handles input within one: the rest of
        // that frame runs after it.
        public string Run(string line)
        {
            string said = Command(line);
            string[] input = { "click", "press", "release", "touch", "ad" };
            // Only an input command that succeeded gets the frame, since any message means
            // failure. keydown, keyup, wait and show are not input commands, so "keydown Space"
            // takes effect at the next wait. The first word comes from the raw line, so "click
            // Play # go" still counts.
            if (said.Length == 0 && !ended && System.Array.IndexOf(input, line.Trim().Split(' ')[0]) >= 0)
            {
                Frames(1);
            }
            return said;
        }

        string Command(string line)
        {
            int comment = line.IndexOf('#');
            // Everything from # on is dropped; splitting with RemoveEmptyEntries turns "click
            // Level   3" into three words, and rest rejoins them with single spaces as "Level 3".
            string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            string rest = string.Join(" ", words, 1, words.Length - 1);
            switch (words[0])
            {
                case "wait":
                    return Wait(rest);
                case "click":
                    return Click(rest);
                case "press":
                    return Wired(Scenes.presses, rest);
                case "release":
                    return Wired(Scenes.releases, rest);
                case "keydown":
                case "keyup":
                    // Key names are matched ignoring case, so "space" gives KeyCode.Space; keydown
                    // holds the key and keyup releases it.
                    if (!Enum.TryParse(rest, true, out KeyCode key))
                    {
                        return "unknown key: " + rest + " (A, D or Space)\n";
                    }
                    Input.SetKey(key, words[0] == "keydown");
                    return "";
                case "touch":
                    return Touch(words);
                case "ad":
                    // none and ready only set whether an ad can be shown; any other word must name
                    // how the ad now showing ends, matched ignoring case.
                    if (rest == "none" || rest == "ready")
                    {
                        Advertisement.SetReady(rest == "ready");
                        return "";
                    }
                    if (!Advertisement.isShowing)
                    {
                        return "no ad is on show\n";
                    }
                    if (!Enum.TryParse(rest, true, out ShowResult result))
                    {
                        return "unknown outcome: " + rest + " (finished, skipped or failed)\n";
                    }
                    Advertisement.Finish(result);
                    return "";
                case "show":
                    return Show(rest);
                case "quit":
                    ended = true;
                    return "";
                default:
                    return "unknown command: " + words[0] + "\n";
            }
        }

        // 60 frames a second, also while the game is paused.
        string Wait(string seconds)
        {
            // The invariant culture keeps the decimal point a dot whatever the system locale;
            // negative or unreadable values are refused.
            if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0)
            {
                return "wait takes seconds, such as: wait 1.5\n";
            }
            // Seconds become frames at 60 a second, rounded, so 1.5 gives 90 frames and 0.01 gives
            // 1.
            Frames((int)Math.Round(s * 60));
            return "";
        }

        void Frames(int count)
        {
            // The quit flag is checked before each frame, so a quit request cuts a long wait
            // short.
            for (; count > 0 && !ended; count--)
            {
                Host.Frame();
                ended = Application.quitRequested;
            }
        }

        string Click(string name)
        {
            // Unity's GameObject.Find returns only active objects, so buttons inside hidden
            // windows are not found.
            GameObject go = GameObject.Find(name);
            Button button = go ? go.GetComponent<Button>() : null;
            // A click needs all of these: a Button that is enabled and interactable, and an entry
            // in the click map. The arrow pictures have no Button and are reached with press and
            // release instead.
            if (!button || !button.enabled || !button.interactable || !Scenes.clicks.ContainsKey(go))
            {
                return name + " cannot be clicked\n";
            }
            Scenes.clicks[go]();
            return "";
        }

        static string Wired(Dictionary<GameObject, Action> calls, string name)
        {
            // No Button is needed here, only an entry in the given map; LevelBase fills these maps
            // for the two arrow pictures.
            GameObject go = GameObject.Find(name);
            if (!go || !calls.ContainsKey(go))
            {
                return name + " cannot be pressed\n";
            }
            calls[go]();
            return "";
        }

        static string Touch(string[] words)
        {
            GameObject pad = GameObject.Find("TouchPad");
            Vector2 at = Vector2.zero;
            // A point counts only with exactly four words, as in "touch down 300 500", and only if
            // both numbers parse; up needs just two words and sends the point (0, 0).
            bool hasPoint = words.Length == 4 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out at.x)
                && float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out at.y);
            if (!pad)
            {
                return "there is no joystick on screen\n";
            }
            TouchPad touchPad = pad.GetComponent<TouchPad>();
            // Every touch uses pointer id 0, so the pad sees a single finger.
            PointerEventData data = new PointerEventData { pointerId = 0, position = at };
            if (words.Length == 2 && words[1] == "up")
            {
                touchPad.OnPointerUp(data);
            }
            else if (hasPoint && words[1] == "down")
            {
                touchPad.OnPointerDown(data);
            }
            else if (hasPoint && words[1] == "drag")
            {
                touchPad.OnDrag(data);
            }
            else
            {
                return "touch takes: down X Y, drag X Y or up\n";
            }
            return "";
        }

        string Show(string name)
        {
            StringBuilder text = new StringBuilder();
            // The build index heads every listing, but a name that is not found returns only the
            // not-on-screen message.
            text.Append("scene ").Append(SceneManager.GetActiveScene().buildIndex).Append('\n');
            if (name.Length > 0)
            {
                GameObject go = GameObject.Find(name);
                if (!go)
                {
                    return name + " is not on screen\n";
                }
                Describe(go, 0, text);
            }
            else
            {
                // Without a name, each active root is listed with its active children.
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    if (root.activeSelf)
                    {
                        Describe(root, 0, text);
                    }
                }
            }
            text.Append("sounds: ").Append(string.Join(", ", AudioSource.played)).Append('\n');
            // Clearing the played list makes each show report only the sounds since the previous
            // show.
            AudioSource.played.Clear();
            return text.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder text)
        {
            Vector3 p = go.transform.position;
            // Two spaces of indent per level; positions print with at most two decimals, so 1.234
            // shows as 1.23 and 2 as 2.
            text.Append(' ', depth * 2).Append(go.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y));
            Quaternion r = go.transform.rotation;
            // Rotation is printed only when it differs from the identity (0, 0, 0, 1).
            if (r.x != 0 || r.y != 0 || r.z != 0 || r.w != 1)
            {
                text.Append(string.Format(CultureInfo.InvariantCulture, " rotation ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r.x, r.y, r.z, r.w));
            }
            Text label = go.GetComponent<Text>();
            if (label && label.enabled)
            {
                text.Append(" text \"").Append(label.text).Append('"');
            }
            Image image = go.GetComponent<Image>();
            if (image && image.enabled)
            {
                text.Append(" image ").Append(image.sprite ? image.sprite.name : "blank").Append(" alpha ").Append(image.alpha.ToString(CultureInfo.InvariantCulture));
            }
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer && renderer.enabled)
            {
                Material shared = renderer.sharedMaterial;
                text.Append(" draws ").Append(shared ? shared.name : "nothing");
                // The texture offset is printed only when it is not zero.
                if (shared && (shared.mainTextureOffset.x != 0 || shared.mainTextureOffset.y != 0))
                {
                    text.Append(" offset ").Append(shared.mainTextureOffset);
                }
            }
            Button button = go.GetComponent<Button>();
            if (button)
            {
                // A button reads as "off" when disabled, "locked" when enabled but not
                // interactable, and plain "button" otherwise.
                text.Append(!button.enabled ? " button off" : button.interactable ? " button" : " button locked");
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator && animator.enabled && animator.state != null)
            {
                text.Append(" animator ").Append(animator.state);
            }
            Camera camera = go.GetComponent<Camera>();
            // Only the main camera reports its background colour.
            if (camera && camera == Camera.main)
            {
                text.Append(" background ").Append(camera.backgroundColor);
            }
            Rigidbody body = go.GetComponent<Rigidbody>();
            if (body && body.velocity != Vector3.zero)
            {
                text.Append(" velocity ").Append(body.velocity);
            }
            if (go.tag != "Untagged")
            {
                text.Append(" tag ").Append(go.tag);
            }
            text.Append('\n');
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                // Inactive children are skipped, together with everything below them.
                if (child.activeSelf)
                {
                    Describe(child, depth + 1, text);
                }
            }
        }
    }
}
