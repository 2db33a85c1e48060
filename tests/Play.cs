using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example host from the menu on the given prefs and types commands into it.
public class Play
{
    public readonly Shell shell;

    public Play(params (string key, int value)[] prefs)
    {
        Host.Reset();
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        shell = new Shell();
    }

    // Commands separated by ';'; returns what they printed.
    public string Do(string commands)
    {
        return string.Concat(commands.Split(';').Select(c => shell.Run(c.Trim())));
    }

    // From the menu into the level, as a player gets there, until the player has appeared.
    public Play Level(string button = "Level 1")
    {
        Do("wait 3.1; click Play; wait 2; click " + button + "; click Start; wait 2");
        return this;
    }

    public static GameObject Get(string name)
    {
        return GameObject.Find(name);
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static float X(string name)
    {
        return GameObject.Find(name).transform.position.x;
    }

    public static SaveInfo Info { get { return Get<SaveInfo>("SaveInfo"); } }
}
