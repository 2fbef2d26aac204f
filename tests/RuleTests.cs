/*
 * Unit tests for achievement progress, its two-way sync with the Play Games achievement list,
 * stored integer values, the turn combo and string localization. The constructor clears
 * PlayerPrefs and defines the service's achievements again, and xUnit builds a new instance for
 * each fact, so every test starts from zero local and remote progress. Parallel runs are turned
 * off for the assembly because all tests share the static PlayerPrefs and platform instance.
 * Scene.Service reads an achievement back through the LoadAchievements callback.
 */
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules that need no scene, through the game's own classes on the stand-ins.</summary>
public class RuleTests
{
    public RuleTests()
    {
        PlayerPrefs.DeleteAll();
        // "inc" needs 10 steps and "one" is a one-shot with a single step; tests that need a
        // different remote state redefine them.
        PlayGamesPlatform.DefineAchievements(
            new PlayGamesAchievement { id = "inc", isIncremental = true, totalSteps = 10 },
            new PlayGamesAchievement { id = "one", totalSteps = 1 });
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
    }

    [Fact]
    public void ProgressIsCappedAtTheTargetAndCompletesAtTheThreshold()
    {
        var stat = new IntValuePrefs("stat");
        var condition = new AchiveCondition("inc", stat, 10);
        stat.Value = 9;
        Assert.Equal("9 / 10", condition.ProgressString);
        Assert.False(condition.Complited);
        // 12 is past the target of 10, so the string is capped at "10 / 10".
        stat.Value = 12;
        Assert.Equal("10 / 10", condition.ProgressString);
        Assert.True(condition.Complited);
    }

    [Fact]
    public void IncrementalSyncSendsOnlyDifferencesAndTheHigherSideWins()
    {
        var stat = new IntValuePrefs("stat");
        var condition = new AchiveCondition("inc", stat, 10);
        // Once linked, each change of the stat pushes to the service: 0 to 3 sends 3, then 3 to 5
        // sends 2, for 5 in total.
        condition.SetAchive(Scene.Service("inc"));
        stat.Value = 3;
        stat.Value = 5;
        Assert.Equal(5, Scene.Service("inc").currentSteps);

        // A local lead increments the service by the difference.
        var lead = new IntValuePrefs("lead") { Value = 7 };
        // The remote side is redefined at 4 while the local stat is already 7.
        PlayGamesPlatform.DefineAchievements(new PlayGamesAchievement { id = "inc", isIncremental = true, totalSteps = 10, currentSteps = 4 });
        new AchiveCondition("inc", lead, 10).SetAchive(Scene.Service("inc"));
        // The lead of 7 - 4 = 3 is sent as one increment.
        Assert.Equal(7, Scene.Service("inc").currentSteps);
    }

    [Fact]
    public void AServiceLeadRaisesTheLocalStatWithoutEchoingItBack()
    {
        PlayGamesPlatform.DefineAchievements(new PlayGamesAchievement { id = "inc", isIncremental = true, totalSteps = 10, currentSteps = 7 });
        var stat = new IntValuePrefs("stat") { Value = 4 };
        new AchiveCondition("inc", stat, 10).SetAchive(Scene.Service("inc"));
        // The remote 7 beats the local 4, so the stat is raised, and raising it must not send
        // those 3 steps back.
        Assert.Equal(7, stat.Value);
        Assert.Equal(7, Scene.Service("inc").currentSteps);
        stat.Value = 8;
        // Later changes still sync: 7 to 8 sends one step.
        Assert.Equal(8, Scene.Service("inc").currentSteps);
    }

    [Fact]
    public void OneShotCompletionIsCopiedBothWays()
    {
        // Unlocked remotely before any condition exists.
        PlayGamesPlatform.Instance.UnlockAchievement("one", null);
        var stat = new IntValuePrefs("stat");
        new AchiveCondition("one", stat, 1).SetAchive(Scene.Service("one"));
        Assert.Equal(1, stat.Value);

        // PlayerPrefs keep the stat at 1, while the remote copy is reset to not completed, so the
        // local completion must unlock it.
        PlayGamesPlatform.DefineAchievements(new PlayGamesAchievement { id = "one", totalSteps = 1 });
        new AchiveCondition("one", stat, 1).SetAchive(Scene.Service("one"));
        Assert.True(Scene.Service("one").completed);
    }

    [Fact]
    public void AnEqualValueNeitherSavesNorNotifiesAndLoadReadsTheStoredOne()
    {
        var stat = new IntValuePrefs("stat");
        int updates = 0;
        stat.OnUpdate += _ => updates++;
        stat.Value = 5;
        // Changes the stored value without going through the object.
        PlayerPrefs.SetInt("stat", 7);
        // 5 equals the cached value, so there is no save and no event, leaving the count at 1 from
        // the first set and the stored 7.
        stat.Value = 5;
        Assert.Equal(1, updates);
        Assert.Equal(7, PlayerPrefs.GetInt("stat"));
        stat.Load();
        Assert.Equal(7, stat.Value);
    }

    [Fact]
    public void TheComboResetsOnlyAfterTwoTurnsWithoutAnAction()
    {
        // Each action is closed by a turn, giving 2; the third turn comes with no action and drops
        // the count to 0.
        var combo = new TurnsCombo();
        combo.ReportAction();
        combo.ReportTurn();
        combo.ReportAction();
        combo.ReportTurn();
        Assert.Equal(2, combo.Counter);
        combo.ReportTurn();
        Assert.Equal(0, combo.Counter);
    }

    [Fact]
    public void LocalizeUsesTheLocaleTableAndKeepsAMissingKey()
    {
        LocalizatorExtantion.SetLocale(SystemLanguage.Russian);
        Assert.Equal("НАЧАТЬ ИСТОРИЮ", "PLAY_GAME".Localize());
        // A key that is missing from the table comes back unchanged.
        Assert.Equal("NO_SUCH_KEY", "NO_SUCH_KEY".Localize());
        // Unknown falls back to the English table.
        LocalizatorExtantion.SetLocale(SystemLanguage.Unknown);
        Assert.Equal("BEGIN STORY", "PLAY_GAME".Localize());
    }
}
