/*
 * Checks SaveInfo's progress rules on a copy instantiated from a prefab after a reset host loads a
 * chosen scene. The build index passed to Fresh is the level that Finished records, as the Level
 * Time 4 check shows. The tests then read fields or PlayerPrefs to confirm level advance, best
 * stars and times, the prism cap and purchases.
 */
using UnityEngine;
using Xunit;

// The rules of SaveInfo that progress rests on, through SaveInfo copied from a prefab as the menu
// brings it in.
public class SaveInfoTests
{
    static SaveInfo Fresh(int buildIndex)
    {
        Host.Reset();
        // Registers and loads an empty scene so that SaveInfo runs under that build index.
        Host.AddScene(buildIndex, () => { });
        Host.LoadScene(buildIndex);
        SaveInfo prefab = Host.Prefab("SaveInfo").AddComponent<SaveInfo>();
        return Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }

    [Fact]
    public void FirstRunStartsAtLevelOneWithFullLivesAndOnlyTheFirstItems()
    {
        SaveInfo info = Fresh(1);
        Assert.Equal((1, 10, 0, 0), (info.currentLevel, info.lives, info.totalStars, info.bankedPrisms));
        // Only index 0, the first item, starts unlocked.
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, info.unlockedCharacters);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, info.unlockedTrails);
    }

    [Fact]
    public void BeatingTheNewestLevelAdvancesButAReplayDoesNot()
    {
        SaveInfo info = Fresh(1);
        info.Finished(1, 0, 3, 12, 20);
        Assert.Equal(2, PlayerPrefs.GetInt("Current Level"));
        // Replaying level 1 while the current level is 2 leaves it at 2.
        info.Finished(1, 0, 3, 12, 20);
        Assert.Equal(2, info.currentLevel);
    }

    [Fact]
    public void OnlyAStarImprovementAddsToTheTotalAndSavesItsTime()
    {
        SaveInfo info = Fresh(1);
        // Getting 1 star and then 3 gives a total of 3, not 4, because only the improvement is
        // added. The improving run's 18 seconds replaces the earlier 14. The later 2-star run
        // changes neither the total nor the saved time or prisms.
        info.Finished(1, 1, 3, 14, 20);
        info.Finished(3, 3, 3, 18, 20);
        Assert.Equal(3, info.totalStars);
        Assert.Equal(18f, PlayerPrefs.GetFloat("Level Time 1"));
        info.Finished(2, 2, 3, 9, 20);
        Assert.Equal(3, PlayerPrefs.GetInt("Total Stars"));
        Assert.Equal(18f, PlayerPrefs.GetFloat("Level Time 1"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level Prisms 1"));
    }

    [Fact]
    public void OnATieInStarsTheLowerTimeIsKept()
    {
        SaveInfo info = Fresh(4);
        // With stars tied at 2, a time of 17 does not replace 15, but 11 does.
        info.Finished(2, 1, 3, 15, 20);
        info.Finished(2, 1, 3, 17, 20);
        Assert.Equal(15f, PlayerPrefs.GetFloat("Level Time 4"));
        info.Finished(2, 1, 3, 11, 20);
        Assert.Equal(11f, PlayerPrefs.GetFloat("Level Time 4"));
    }

    [Fact]
    public void PrismsAreCappedAt999AndAPurchaseDeductsItsCost()
    {
        SaveInfo info = Fresh(1);
        // 990 plus 20 is capped at 999. The three purchase calls then take 100 together, leaving
        // 899.
        info.GainPrisms(990);
        info.GainPrisms(20);
        Assert.Equal(999, PlayerPrefs.GetInt("Prisms"));
        info.UnlockedCharacter(3);
        info.UnlockedTrail(2);
        info.EarnedCharacter(9);
        Assert.Equal(899, PlayerPrefs.GetInt("Prisms"));
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("Character 3"), PlayerPrefs.GetInt("Trail 2"), PlayerPrefs.GetInt("Character 9")));
    }
}
