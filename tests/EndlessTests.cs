/*
 * Drives the menu into endless mode and tracks the room objects at the scene root, which Rooms
 * lists in hierarchy order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndlessTests
{
    static string[] Rooms()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(go => go.GetComponent<Rooms>()).Select(go => go.name).ToArray();
    }

    [Fact]
    public void RoomsChainByEndColourEvery7Point5SecondsUntilAColourNamesNoPool()
    {
        Play play = new Play();
        play.Do("wait 3.1; click Play; wait 2; click Endless");
        Assert.Equal("ENDLESS MODE", Play.Get<Text>("Level Title").text);
        play.Do("click Start; wait 0.4");
        Assert.Equal(51, SceneManager.GetActiveScene().buildIndex);
        string[] rooms = Rooms();
        Assert.Matches("^Blue Room [AB]\\(Clone\\)$", rooms[0]);
        Assert.Equal("Red Room(Clone)", rooms[1]);
        Assert.Equal((10f, 40f), (Play.X(rooms[0]), Play.X(rooms[1])));
        // Counted from Start, two rooms still stand at 7.6 s and a third is there by 8 s.
        play.Do("wait 7.2");
        Assert.Equal(2, Rooms().Length);
        play.Do("wait 0.4");
        Assert.Equal("Yellow Room(Clone)", Rooms()[2]);
        play.Do("wait 30");
        // At 38 s six rooms exist; by 60.6 s the first two are gone, leaving four with Yellow
        // first.
        Assert.Equal(new[] { "Red Room(Clone)", "Yellow Room(Clone)", "Green Room(Clone)", "Cyan Room(Clone)", "Purple Room(Clone)" }, Rooms().Skip(1));
        play.Do("wait 22.6");
        Assert.Equal(4, Rooms().Length);
        Assert.Equal("Yellow Room(Clone)", Rooms()[0]);
    }
}
