/*
 * Scene-level tests that load the game scene through the Scene helpers, drive it with text
 * commands such as tap, click and wait, and check screen text, PlayerPrefs, the Play Games service
 * and singleton components. Scene.Load clears prefs and stored receipts, sets an invariant UI
 * culture and defines achievements before it loads, so every test starts as a fresh player; its
 * optional callback runs after that reset and can plant state first. The tests cover refused
 * moves, the record, hit streaks, tentacle count and order, the helmet purchase, the language
 * choice and card looks.
 */
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The rules the jobs rest on, through the example's scene.</summary>
public class SceneRuleTests
{
    [Fact]
    public void RefusedOrIgnoredTapsLeaveTheBoyWhereHeIs()
    {
        Scene.Load();
        Scene.Do("click Play");
        // The boy starts on "2,2". Each tap makes him busy at once, yet after 1.1 seconds he is
        // still on "2,2" and waiting to swim.
        foreach (var tap in new[] { "tap 2 2", "tap 4 4", "tap 9 9" })
        {
            Scene.Do(tap);
            Assert.True(Scene.Boy.IsBusy);
            Scene.Do("wait 1.1");
            Assert.Equal("2,2", Scene.Boy.CurrentSquare.name);
            Assert.Equal(BoyState.WaitForSwim, Scene.Boy.State);
        }
        // "tap 1 2" arrives during the swim to "3,2" and is ignored.
        Scene.Do("tap 3 2", "tap 1 2", "wait 6");
        Assert.Equal("3,2", Scene.Boy.CurrentSquare.name);
        // Tapping his own square ends the swim phase and moves him on to aiming.
        Scene.Do("tap 3 2", "wait 1.1");
        Assert.Equal(BoyState.WaitForAttack, Scene.Boy.State);
    }

    [Fact]
    public void TheRecordChangesOnlyWhenBeaten()
    {
        Scene.Load(() => PlayerPrefs.SetInt("maxScore", 100));
        Scene.HitOnce();
        Assert.Equal("HIGH SCORE: 100", Scene.Text("Record"));
        Assert.Equal(100, PlayerPrefs.GetInt("maxScore"));
        // It starts as true, so the assertion passes only if the callback runs and reports that no
        // score was found.
        bool reported = true;
        new PlayGamesLeaderboard(GPGSIds.leaderboard_maximum_score).LoadScores(found => reported = found);
        Assert.False(reported);
    }

    [Fact]
    public void TheHitStreakEndsAfterATurnWithoutAHit()
    {
        Scene.Load();
        var game = SingletonMonobeh<GameManager>.Instance;
        // Spaces match neither branch. Hits h t h t make a streak of 2, and the turn that follows
        // without a hit ends it. Then h t h t h make 3, the maximum. There are 5 turns.
        foreach (var step in "h t h t t h t h t h")
        {
            if (step == 'h')
            {
                game.OctopusHited();
            }
            else if (step == 't')
            {
                game.CharacterEndTurn();
            }
        }
        Assert.Equal(3, PlayerPrefs.GetInt("maxHitsInRow"));
        Assert.Equal(5, PlayerPrefs.GetInt("totalTurns"));
    }

    [Fact]
    public void TheSixthOctopusTurnAddsNoTentacle()
    {
        Scene.Load();
        Scene.Do("click Play");
        var octopus = SingletonMonobeh<Octopus>.Instance;
        // One tentacle is already up after Play. Each turn and its 16-second wait adds one until
        // there are 5, and the sixth turn leaves 5.
        for (int turn = 2; turn <= 6; turn++)
        {
            octopus.StartTurns();
            Scene.Do("wait 16");
            Assert.Equal(System.Math.Min(turn, 5), Scene.Squares.Count(s => s.Tentacle != null));
        }
    }

    [Fact]
    public void AWoundedTentacleDoesNotStrike()
    {
        Scene.Load();
        Scene.Do("click Play");
        var tentacle = Scene.Squares.Single(s => s.Tentacle != null).Tentacle;
        // The boy stands on the tentacle's own square, so only its wound can spare him.
        Scene.Boy.PlaceAndInit(tentacle.Square);
        tentacle.Damage();
        SingletonMonobeh<Octopus>.Instance.StartTurns();
        Scene.Do("wait 3");
        Assert.Equal(BoyState.WaitForSwim, Scene.Boy.State);
    }

    [Fact]
    public void HealthyTentaclesSurfaceBeforeTheWoundedOne()
    {
        Scene.Load();
        Scene.Do("click Play");
        var boyOn = Scene.SwimToSafety();
        // Shooting an empty square ends the boy's turn, so the octopus turn raises a second
        // tentacle.
        Scene.ShootAndWait(Scene.Squares.First(s => s != boyOn && s.Tentacle == null));
        Scene.SwimToSafety();
        var wounded = Scene.Squares.First(s => s.Tentacle != null);
        // Tapping this tentacle's square hits and wounds it.
        Scene.Tap(wounded);
        var surfaced = new System.Collections.Generic.List<Square>();
        Scene.WaitUntil(() =>
        {
            // Except keeps each square once across frames, so the list holds the order in which
            // the squares first surfaced.
            surfaced.AddRange(UnityEngine.Object.FindObjectsOfType<Tentacle>().Select(t => t.Square).Except(surfaced));
            return Scene.Boy.State == BoyState.WaitForSwim;
        });
        Assert.Equal(2, surfaced.Count);
        Assert.Equal(wounded, surfaced.Last());
    }

    [Fact]
    public void WithoutAReceiptTheHelmetIsForSaleAndALateReceiptIsNotChecked()
    {
        Scene.Load();
        Assert.True(Scene.Shows("Buy6"));
        Assert.False(Scene.Shows("Equip6"));
        // The receipt arrives only after the scene has loaded.
        CodelessIAPStoreListener.Instance.GetProduct("nightmare_diver").receipt = "receipt";
        Scene.Do("wait 1");
        Assert.True(Scene.Shows("Buy6"));
        Assert.Equal(0, PlayerPrefs.GetInt("buyedHelm"));
    }

    [Fact]
    public void WithNothingStoredTheDeviceLanguageIsUsedAndEnglishForAnyOther()
    {
        // The callback runs after Load sets the invariant culture, so this device language is what
        // the scene reads.
        Scene.Load(() => CultureInfo.CurrentUICulture = new CultureInfo("ko-KR"));
        Assert.Equal("이야기를 시작하다", Scene.Text("PlayLabel"));
        Scene.Load(() => CultureInfo.CurrentUICulture = new CultureInfo("de-DE"));
        Assert.Equal("BEGIN STORY", Scene.Text("PlayLabel"));
    }

    [Fact]
    public void RandomCardStatesAreAlwaysOneOfTheThreeLooks()
    {
        Scene.Load();
        // FindObjectsOfTypeAll also returns inactive buttons, and "quip" matches both the Equip
        // and Unequip names.
        var buttons = ((UnityEngine.UI.Button[])Object.FindObjectsOfTypeAll(typeof(UnityEngine.UI.Button))).Where(b => b.name.Contains("quip")).ToArray();
        for (int round = 0; round < 30; round++)
        {
            foreach (var button in buttons)
            {
                // All are switched on first, so only SetRandomStates decides what is shown.
                button.gameObject.SetActive(true);
            }
            SingletonMonobeh<AchiveViewsList>.Instance.SetRandomStates();
            Assert.All(Enumerable.Range(0, 7), i => Assert.False(Scene.Shows("Equip" + i) && Scene.Shows("Unequip" + i)));
        }
    }
}
