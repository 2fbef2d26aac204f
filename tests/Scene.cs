using System;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>Loads the example's scene and drives it as the example does.</summary>
public static class Scene
{
    /// <summary>A fresh player: no stored prefs, no receipt, the service as the host defines it.</summary>
    public static void Load(Action beforeLoad = null)
    {
        PlayerPrefs.DeleteAll();
        CodelessIAPStoreListener.Instance.products.Clear();
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        GameScene.DefineAchievements();
        beforeLoad?.Invoke();
        Reload();
    }

    /// <summary>A restart: the scene loads again over what is stored.</summary>
    public static void Reload()
    {
        GameScene.Load();
        PlayerLoop.Frame();
    }

    public static void Do(params string[] commands) => Array.ForEach(commands, c => GameScene.Command(c));

    /// <summary>The text after "NAME: " on the screen, or null when it is not shown.</summary>
    public static string Text(string name) =>
        GameScene.Show().Split(Environment.NewLine).FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2);

    public static bool Shows(string button) => GameScene.Show().Split(Environment.NewLine).Contains("[" + button + "]");

    /// <summary>A copy of the service's achievement.</summary>
    public static PlayGamesAchievement Service(string id)
    {
        PlayGamesAchievement found = null;
        PlayGamesPlatform.Instance.LoadAchievements(all => found = all.Cast<PlayGamesAchievement>().Single(a => a.id == id));
        return found;
    }

    public static Character Boy => SingletonMonobeh<Character>.Instance;

    public static Square[] Squares => SingletonMonobeh<Squares>.Instance.SqueresOnField.ToArray();

    public static Square[] Neighbours(Square of) => Squares.Where(s => s != of && of.CheckIsNear(s.transform)).ToArray();

    public static void Tap(Square square) => Do($"tap {square.transform.position.x} {square.transform.position.z}");

    public static void WaitUntil(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; t < seconds && !done(); t += Time.deltaTime)
        {
            PlayerLoop.Frame();
        }
    }

    /// <summary>Swims to a neighbouring square without a tentacle; it is not busy after.</summary>
    public static Square SwimToSafety()
    {
        var to = Neighbours(Boy.CurrentSquare).First(s => s.Tentacle == null);
        Tap(to);
        WaitUntil(() => !Boy.IsBusy);
        return to;
    }

    /// <summary>Throws at the square and waits until the octopus turn is over (or the boy is dead).</summary>
    public static void ShootAndWait(Square at)
    {
        Tap(at);
        WaitUntil(() => Boy.State != BoyState.WaitForAttack);
        WaitUntil(() => Boy.State != BoyState.WaitForTurn);
    }

    /// <summary>A new story, a swim to safety and a hit on the tentacle, until its points show.</summary>
    public static void HitOnce()
    {
        Do("click Play");
        SwimToSafety();
        Tap(Squares.Single(s => s.Tentacle != null));
        WaitUntil(() => SingletonMonobeh<ScoresController>.Instance.Score > 0);
    }
}
