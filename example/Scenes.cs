using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // The scenes of the build, made in code the way the engine's scene files would lay them out:
    // just the objects that the scripts look up or are wired to, with blank placeholder art.
    public static partial class Scenes
    {
        // The calls that each scene wires to its buttons and on-screen controls.
        public static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();
        public static readonly Dictionary<GameObject, Action> presses = new Dictionary<GameObject, Action>();
        public static readonly Dictionary<GameObject, Action> releases = new Dictionary<GameObject, Action>();

        public const int Endless = 51;

        public static void Register()
        {
            Host.AddScene(0, MenuScene);
            for (int level = 1; level < Endless; level++)
            {
                Host.AddScene(level, LevelScene);
            }
            Host.AddScene(Endless, EndlessScene);
        }

        static void Clear()
        {
            clicks.Clear();
            presses.Clear();
            releases.Clear();
        }

        // A world object at (x, y) with the size (width, height); its collider, if any, is that box.
        static GameObject Thing(string name, Transform parent, float x, float y, float width = 1, float height = 1)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.transform.position = new Vector3(x, y, 0);
            go.transform.localScale = new Vector3(width, height, 1);
            return go;
        }

        static Collider Box(GameObject go, bool trigger)
        {
            Collider box = go.AddComponent<Collider>();
            box.isTrigger = trigger;
            return box;
        }

        static Renderer Draw(GameObject go, string material)
        {
            Renderer renderer = go.AddComponent<Renderer>();
            renderer.sharedMaterial = new Material(material);
            return renderer;
        }

        // A UI object at (x, y) from its parent.
        static GameObject Ui(string name, GameObject parent, float x, float y)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent ? parent.transform : null);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static Text Label(string name, GameObject parent, float x, float y, string text)
        {
            Text label = Ui(name, parent, x, y).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Image Picture(string name, GameObject parent, float x, float y, string sprite)
        {
            Image image = Ui(name, parent, x, y).AddComponent<Image>();
            image.sprite = sprite == null ? null : new Sprite(sprite);
            return image;
        }

        static GameObject Button(string name, GameObject parent, float x, float y, Action click)
        {
            GameObject go = Picture(name, parent, x, y, "Button").gameObject;
            go.AddComponent<Button>();
            clicks[go] = click;
            return go;
        }

        static Sprite[] StarSprites()
        {
            return new[] { new Sprite("0 Stars"), new Sprite("1 Star"), new Sprite("2 Stars"), new Sprite("3 Stars") };
        }
    }
}
