// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): a sign-in,
// achievement and leaderboard service is not rebuilt; this is an in-memory service. Sign-in succeeds;
// achievements are defined by the host; scores keep the best per board.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly Dictionary<string, PlayGamesAchievement> _achievements = new Dictionary<string, PlayGamesAchievement>();
        internal static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>The host's part: what the service knows; it forgets all that was there before.</summary>
        public static void DefineAchievements(params PlayGamesAchievement[] achievements)
        {
            _achievements.Clear();
            bestScores.Clear();
            foreach (var achievement in achievements)
            {
                _achievements[achievement.id] = achievement;
            }
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate() => Instance;

        public void Authenticate(Action<bool> callback) => callback(true);

        /// <summary>Hands copies of the service's achievements.</summary>
        public void LoadAchievements(Action<IAchievement[]> callback) =>
            callback(_achievements.Values.Select(a => (IAchievement)a.MemberwiseCopy()).ToArray());

        /// <summary>Adds steps up to the total and completes there; an unknown id answers false.</summary>
        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            bool known = _achievements.TryGetValue(achievementId, out var a);
            if (known)
            {
                a.currentSteps = Math.Min(a.currentSteps + steps, a.totalSteps);
                a.completed = a.currentSteps >= a.totalSteps;
            }
            callback?.Invoke(known);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            bool known = _achievements.TryGetValue(achievementId, out var a);
            if (known)
            {
                a.currentSteps = a.totalSteps;
                a.completed = true;
            }
            callback?.Invoke(known);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bestScores[board] = Math.Max(score, bestScores.GetValueOrDefault(board));
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine($"Leaderboard {board}: best {bestScores.GetValueOrDefault(board)}");
    }

    public class PlayGamesAchievement : IAchievement
    {
        public string id;
        public bool isIncremental;
        public int currentSteps;
        public int totalSteps;
        public bool completed { get; set; }
        public double percentCompleted => 100.0 * currentSteps / totalSteps;

        internal PlayGamesAchievement MemberwiseCopy() => (PlayGamesAchievement)MemberwiseClone();
    }

    public class PlayGamesScore : IScore
    {
        public long value { get; set; }
    }

    public class PlayGamesLeaderboard
    {
        private readonly string _id;

        public PlayGamesLeaderboard(string id)
        {
            _id = id;
        }

        public IScore localUserScore { get; private set; }

        /// <summary>Answers true with the best score, false when the board has none.</summary>
        public void LoadScores(Action<bool> callback)
        {
            bool found = PlayGamesPlatform.bestScores.TryGetValue(_id, out var best);
            localUserScore = new PlayGamesScore { value = best };
            callback(found);
        }
    }

    public class PlayGamesLocalUser
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
