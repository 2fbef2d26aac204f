/*
 * Runs the game's example scene on the stubbed engine and checks one behaviour per test by what a
 * player or Play Games would see: label texts, the boy's square and state, tentacles on the board,
 * values in PlayerPrefs and the service's progress. Each test starts with Scene.Load, sometimes
 * with an action that seeds stored stats, a store receipt or Play Games progress that the scene
 * then reads. Input then goes through Scene.Do as clicks, taps, toggles, key presses and waits.
 * Console captures standard output, where the stub's Debug.Log writes, so logged lines can be
 * asserted.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One short test a job (DESIGN.md), through the example's scene.</summary>
public class JobTests
{
    /// <summary>
    /// The old writer is restored in finally, so an action that throws does not leave later tests
    /// writing into this buffer.
    /// </summary>
    private static string Console(Action action)
    {
        var writer = new StringWriter();
        var before = System.Console.Out;
        System.Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(before);
        }
        return writer.ToString();
    }

    [Fact]
    public void StartLocalizesLabelsAndShowsTheStoredRecord()
    {
        // With maxScore seeded before load, the start screen shows the stored record of 42.
        Scene.Load(() => PlayerPrefs.SetInt("maxScore", 42));
        Assert.Equal("BEGIN STORY", Scene.Text("PlayLabel"));
        Assert.Equal("ACHIEVEMENTS", Scene.Text("AchievementsTitle"));
        Assert.Equal("HIGH SCORE: 42", Scene.Text("Record"));
    }

    [Fact]
    public void BeginAStory()
    {
        Scene.Load();
        Scene.Do("click Play");
        Assert.Equal("2,2", Scene.Boy.CurrentSquare.name);
        Assert.Equal("SCORE: 0", Scene.Text("Score"));
        Assert.Equal("CHOOSE SAILING DESTINATION", Scene.Text("Message"));
        Assert.Null(Scene.Text("GameOverLabel"));
        Assert.Single(Scene.Squares, s => s.Tentacle != null);
    }

    [Fact]
    public void SwimToANeighbour()
    {
        Scene.Load();
        // After one second the swim is still under way; after six seconds in all it has ended with
        // the boy within 0.15 of (3, 0, 2), waiting to attack.
        Scene.Do("click Play", "tap 3 2", "wait 1");
        Assert.True(Scene.Boy.IsBusy);
        Scene.Do("wait 5");
        Assert.Equal("3,2", Scene.Boy.CurrentSquare.name);
        Assert.True((Scene.Boy.transform.position - new Vector3(3, 0, 2)).magnitude < 0.15f);
        Assert.False(Scene.Boy.IsBusy);
        Assert.Equal(BoyState.WaitForAttack, Scene.Boy.State);
        Assert.Equal("SELECT A TARGET", Scene.Text("Message"));
    }

    [Fact]
    public void AHitScoresWithThePopUp()
    {
        Scene.Load();
        // One hit scores 10, shown in the pop-up as +10, and counts as the first total hit and a
        // run of one.
        Scene.HitOnce();
        Assert.Equal("SCORE: 10", Scene.Text("Score"));
        Assert.Equal("+10", Scene.Text("ScoreAddon"));
        Assert.Equal(1, PlayerPrefs.GetInt("totalHits"));
        Assert.Equal(1, PlayerPrefs.GetInt("maxHitsInRow"));
    }

    [Fact]
    public void TheOctopusTurn()
    {
        Scene.Load();
        Scene.Do("click Play");
        var boyOn = Scene.SwimToSafety();
        // The target is empty and not the boy's square, so the shot misses and the score stays 0.
        Scene.Tap(Scene.Squares.First(s => s != boyOn && s.Tentacle == null));
        // The message still reads SELECT A TARGET at 1.9 seconds and has turned to ENEMY TURN by
        // 2.1, when one Tentacle object is on the scene.
        Scene.Do("wait 1.9");
        Assert.Equal("SELECT A TARGET", Scene.Text("Message"));
        Scene.Do("wait 0.2");
        Assert.Equal("ENEMY TURN", Scene.Text("Message"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Tentacle>());
        // After the enemy turn the Tentacle objects are gone and two squares hold tentacles.
        Scene.WaitUntil(() => Scene.Boy.State == BoyState.WaitForSwim);
        Assert.Equal("CHOOSE SAILING DESTINATION", Scene.Text("Message"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Tentacle>());
        Assert.Equal(2, Scene.Squares.Count(s => s.Tentacle != null));
        Assert.Equal("SCORE: 0", Scene.Text("Score"));
    }

    [Fact]
    public void AStrikeOnTheBoysSquareKillsHim()
    {
        Scene.Load();
        Scene.Do("click Play");
        for (int turn = 0; turn < 20 && Scene.Boy.State != BoyState.Dead; turn++)
        {
            // OrderBy puts false before true, so neighbours whose Tentacle is not null come first:
            // the boy swims into danger on purpose.
            var to = Scene.Neighbours(Scene.Boy.CurrentSquare).OrderBy(s => s.Tentacle == null).First();
            Scene.Tap(to);
            Scene.WaitUntil(() => !Scene.Boy.IsBusy);
            // Shoots at the first square that is not the boy's new one; at most 20 turns bound the
            // loop if he keeps surviving.
            Scene.ShootAndWait(Scene.Squares.First(s => s != to));
        }
        Scene.Do("wait 20");
        Assert.Equal(BoyState.Dead, Scene.Boy.State);
        Assert.Equal(1, PlayerPrefs.GetInt("totalDeaths"));
        Assert.Equal("YOUR STORY IS OVER ", Scene.Text("GameOverLabel"));
        Assert.NotEqual("CHOOSE SAILING DESTINATION", Scene.Text("Message"));
        // Once dead, a tap on a neighbour leaves the boy on his square; Play then starts a new
        // story with the game-over label gone.
        var on = Scene.Boy.CurrentSquare;
        Scene.Tap(Scene.Neighbours(on)[0]);
        Assert.Equal(on, Scene.Boy.CurrentSquare);

        Scene.Do("click Play");
        Assert.Null(Scene.Text("GameOverLabel"));
        Assert.Equal(BoyState.WaitForSwim, Scene.Boy.State);
    }

    [Fact]
    public void ARecordIsStoredReportedAndSurvivesARestart()
    {
        Scene.Load();
        Scene.HitOnce();
        Assert.Equal("HIGH SCORE: 10", Scene.Text("Record"));
        var board = new PlayGamesLeaderboard(GPGSIds.leaderboard_maximum_score);
        // localUserScore is read right after LoadScores, so the score must be there without
        // waiting for the callback.
        board.LoadScores(_ => { });
        Assert.Equal(10, board.localUserScore.value);
        // The record and maxHitsInRow are still there after Reload, since PlayerPrefs survive it.
        Scene.Reload();
        Assert.Equal("HIGH SCORE: 10", Scene.Text("Record"));
        Assert.Equal(1, PlayerPrefs.GetInt("maxHitsInRow"));
    }

    [Fact]
    public void TheAchievementListShowsAndFollowsTheStats()
    {
        // With 50 of a 200 goal stored, the card shows 50 / 200 and a slider of 0.25; one hit adds
        // 10, giving 60 / 200, and completes card 0 at 1 / 1, which offers Equip0.
        Scene.Load(() => PlayerPrefs.SetInt("totalScores", 50));
        Assert.Equal("Fall", Scene.Text("Title1"));
        Assert.Equal("50 / 200", Scene.Text("Progress1"));
        Assert.Equal("0.25", Scene.Text("Slider1"));
        Assert.False(Scene.Shows("Equip0"));
        Scene.HitOnce();
        Assert.Equal("1 / 1", Scene.Text("Progress0"));
        Assert.Equal("1.00", Scene.Text("Slider0"));
        Assert.True(Scene.Shows("Equip0"));
        Assert.Equal("60 / 200", Scene.Text("Progress1"));
    }

    [Fact]
    public void AchievementsAndTheRecordSyncWithPlayGames()
    {
        // Play Games holds 120 steps and a score of 70 while local stats hold 5 deaths: after load
        // the 5 deaths appear as service steps, the 120 steps show in the list, and after Play the
        // record reads 70.
        Scene.Load(() =>
        {
            PlayerPrefs.SetInt("totalDeaths", 5);
            PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration());
            PlayGamesPlatform.Instance.IncrementAchievement(GPGSIds.achievement_fall_into, 120, null);
            PlayGamesPlatform.Instance.ReportScore(70, GPGSIds.leaderboard_maximum_score, null);
        });
        Assert.Equal(5, Scene.Service(GPGSIds.achievement_true_faith).currentSteps);
        Assert.Equal("120 / 200", Scene.Text("Progress1"));
        Assert.Equal(120, Scene.Service(GPGSIds.achievement_fall_into).currentSteps);
        Scene.Do("click Play");
        Assert.Equal("HIGH SCORE: 70", Scene.Text("Record"));
    }

    [Fact]
    public void EquipAndUnequipASet()
    {
        // One stored hit is enough to unlock set 0, as the hit in the test above also shows.
        Scene.Load(() => PlayerPrefs.SetInt("totalHits", 1));
        Assert.Equal("Default", Scene.Text("Wears"));
        Scene.Do("click Equip0");
        Assert.Equal("0_TILE_cephalopod_ink", Scene.Text("Wears"));
        Assert.True(Scene.Shows("Unequip0"));
        Assert.False(Scene.Shows("Equip0"));
        Scene.Do("click Unequip0");
        Assert.Equal("Default", Scene.Text("Wears"));
        Assert.True(Scene.Shows("Equip0"));
        Assert.DoesNotContain("[Unequip", GameScene.Show());
    }

    [Fact]
    public void AReceiptUnlocksTheHelmet()
    {
        // The receipt is set on the store listener's product before load; a tenth of a second
        // later card 6 can be equipped, is not for sale, shows 1 / 1 and is completed on Play
        // Games.
        Scene.Load(() => CodelessIAPStoreListener.Instance.GetProduct("nightmare_diver").receipt = "receipt");
        Scene.Do("wait 0.1");
        Assert.True(Scene.Shows("Equip6"));
        Assert.False(Scene.Shows("Buy6"));
        Assert.Equal("1 / 1", Scene.Text("Progress6"));
        Assert.True(Scene.Service(GPGSIds.achievement_nightmare_diver).completed);
    }

    [Fact]
    public void RecordsOpensTheLeaderboard()
    {
        Scene.Load();
        // Clicking Records must log a line naming the leaderboard id.
        Assert.Contains("Leaderboard " + GPGSIds.leaderboard_maximum_score, Console(() => Scene.Do("click Records")));
    }

    [Fact]
    public void TheLanguageSwitchesEveryTextAndIsRestored()
    {
        Scene.Load();
        // The chosen language survives Reload, switching back and forth retranslates the labels,
        // and a new key given to a TextLocalizer is shown at once in the current language.
        Scene.Do("toggle Russian");
        Assert.Equal("НАЧАТЬ ИСТОРИЮ", Scene.Text("PlayLabel"));
        Assert.Equal("Чернила осьминога", Scene.Text("Title0"));
        Scene.Reload();
        Assert.Equal("НАЧАТЬ ИСТОРИЮ", Scene.Text("PlayLabel"));
        Scene.Do("toggle English");
        Assert.Equal("BEGIN STORY", Scene.Text("PlayLabel"));
        Scene.Do("toggle Russian");
        Assert.Equal("НАЧАТЬ ИСТОРИЮ", Scene.Text("PlayLabel"));
        UnityEngine.Object.FindObjectsOfType<TextLocalizer>().Single(t => t.name == "AchievementsTitle").SetNewTextKey("RECORDS");
        Assert.Equal("РЕКОРДЫ", Scene.Text("AchievementsTitle"));
    }

    [Fact]
    public void ButtonsClickWithARandomPitch()
    {
        Scene.Load();
        // isPlaying is never cleared by the stub, so it shows the click played; the pitch must lie
        // between 1 and 2.
        var sound = UnityEngine.Object.FindObjectOfType<ButtonsSoundManager>().GetComponent<AudioSource>();
        Assert.False(sound.isPlaying);
        Scene.Do("click Records");
        Assert.True(sound.isPlaying);
        Assert.InRange(sound.pitch, 1, 2);
    }

    [Fact]
    public void SpaceSavesAScreenshot()
    {
        Scene.Load();
        // The stub writes an empty file, so only the logged path and the file's existence are
        // checked; a file left from a previous run is deleted first so that the check needs a new
        // one.
        const string path = "SCREENS/1080_1920_Game_.png";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        Assert.Contains(path, Console(() => Scene.Do("key Space")));
        Assert.True(File.Exists(path));
    }

    [Fact]
    public void OpacityFollowsTheTargetsHeight()
    {
        Scene.Load();
        // With the boy at height -0.5, one frame later the sprite's alpha is 0.5, compared to
        // three decimals.
        Scene.Boy.transform.position = new Vector3(0, -0.5f, 0);
        PlayerLoop.Frame();
        Assert.Equal(0.5f, UnityEngine.Object.FindObjectOfType<OpacityChecker>().GetComponent<SpriteRenderer>().color.a, 3);
    }

    [Fact]
    public void TheCardShowcase()
    {
        Scene.Load();
        // After SetEquipState all seven cards can be equipped; after random progress a card can be
        // equipped exactly when its slider is full and it is not for sale; after
        // SetComplitedAchives every slider is 1.00.
        var list = SingletonMonobeh<AchiveViewsList>.Instance;
        list.SetEquipState();
        Assert.All(Enumerable.Range(0, 7), i => Assert.True(Scene.Shows("Equip" + i)));
        list.SetRandomAchiveProgress();
        Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(Scene.Shows("Equip" + i), Scene.Text("Slider" + i) == "1.00" && !Scene.Shows("Buy" + i)));
        list.SetComplitedAchives();
        Assert.All(Enumerable.Range(0, 7), i => Assert.Equal("1.00", Scene.Text("Slider" + i)));
        Assert.All(Enumerable.Range(0, 7), i => Assert.True(Scene.Shows("Equip" + i)));
    }

    /// <summary>
    /// A singleton type with no object in the scene; Raise lets the test fire OnUpdated.
    /// </summary>
    private class Lonely : SingletonMonobeh<Lonely>
    {
        public static void Raise() => OnUpdated();
    }

    [Fact]
    public void SingletonFindsTheOneObjectAndFiresEachHandlerOnce()
    {
        Scene.Load();
        // After Reload, Instance names the new GameManager rather than the destroyed one.
        var before = SingletonMonobeh<GameManager>.Instance;
        Scene.Reload();
        Assert.NotSame(before, SingletonMonobeh<GameManager>.Instance);
        Assert.NotNull(SingletonMonobeh<GameManager>.Instance);

        // With no Lonely object, Instance is null, a cant FindObjectOfType line is logged and text
        // holding Called by is put on the clipboard.
        Assert.Contains("cant FindObjectOfType", Console(() => Assert.Null(Lonely.Instance)));
        Assert.Contains("Called by", GUIUtility.systemCopyBuffer);
        new GameObject("Lonely", typeof(Lonely));
        int fired = 0;
        Action handler = () => fired++;
        // The same handler added twice fires once on Raise, so Updated keeps no duplicate
        // subscription.
        Lonely.Updated += handler;
        Lonely.Updated += handler;
        Lonely.Raise();
        Assert.Equal(1, fired);
    }
}
