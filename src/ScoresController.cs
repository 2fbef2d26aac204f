/*
 * Keeps the current session score and a set of PlayerPrefs-backed counters that feed local
 * achievement conditions. Start loads the counters, builds the conditions and hands them to
 * AchiveViewsList, then sets up Play Games and signs in; after sign-in the leaderboard score
 * replaces the local maximum and the service's achievements are passed to the checker. AddScore
 * updates the totals, the score text, the popup and the record, and OnLose flushes PlayerPrefs.
 * Update polls the codeless IAP listener until it is ready, then checks a single product receipt
 * once.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ScoresController : SingletonMonobeh<ScoresController>
{
    /// <summary>
    /// Created in InitLocalAchives; Start needs it before handing its conditions to
    /// AchiveViewsList.
    /// </summary>
    private AchiveChecker _achiveChecker;

    private PlayGamesLocalUser _localUser;
    /// <summary>
    /// Set the first time IAP initialization is seen, so the product receipt is checked only once.
    /// </summary>
    private bool _purshaseInited;

    private IntValuePrefs _buyedHelm = new IntValuePrefs("buyedHelm");
    private IntValuePrefs _maxHitsInRow = new IntValuePrefs("maxHitsInRow");
    private IntValuePrefs _totalHits = new IntValuePrefs("totalHits");
    private IntValuePrefs _totalTurns = new IntValuePrefs("totalTurns");
    private IntValuePrefs _totalScores = new IntValuePrefs("totalScores");
    private IntValuePrefs _totalDeaths = new IntValuePrefs("totalDeaths");
    private IntValuePrefs _maxScore = new IntValuePrefs("maxScore");

    [SerializeField]
    private Text _scoreText;
    [SerializeField]
    private Text _maxScoreText;
    private int _score;

    public void CheckAchives()
    {
    }

    /// <summary>
    /// Pairs each achievement ID with the counter it watches and a number, e.g. father_luck with
    /// the maximum score and 100; fall_into and hunt_campaigner both watch total scores, with 200
    /// and 1000.
    /// </summary>
    private void InitLocalAchives()
    {
        _achiveChecker = new AchiveChecker();
        _achiveChecker.AddCondition(new AchiveCondition(GPGSIds.achievement_father_luck, _maxScore, 100));
        _achiveChecker.AddCondition(new AchiveCondition(GPGSIds.achievement_hunt_campaigner, _totalScores, 1000));
        _achiveChecker.AddCondition(new AchiveCondition(GPGSIds.achievement_nightmare_diver, _buyedHelm, 1));
        _achiveChecker.AddCondition(new AchiveCondition(GPGSIds.achievement_officer_child, _maxHitsInRow, 3));
        _achiveChecker.AddCondition(new AchiveCondition(GPGSIds.achievement_fall_into, _totalScores, 200));
        _achiveChecker.AddCondition(new AchiveCondition(GPGSIds.achievement_true_faith, _totalDeaths, 100));
        _achiveChecker.AddCondition(new AchiveCondition(GPGSIds.achievement_cephalopod_ink, _totalHits, 1));
    }

    private void Start()
    {
        // Counters are loaded before conditions reference them and before CheckMaxScore compares
        // them; with _score still 0, CheckMaxScore sets a record here only if the stored maximum
        // is negative.
        LoadTotals();
        InitLocalAchives();
        CheckMaxScore();
        UpdateRecordText();

        SingletonMonobeh<AchiveViewsList>.Instance.SetFromAchiveConditions(_achiveChecker.AchiveConditions);

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // Play Games must be initialized and activated above before this call.
        PlayGamesPlatform.Instance.Authenticate(OnAuthenticated);
    }

    private void OnAuthenticated(bool result)
    {
        // Runs whatever the sign-in result; only the leaderboard load's own success flag decides
        // whether the stored maximum is replaced by the server's score for the local user, cast
        // from long to int.
        var leaderBoard = new PlayGamesLeaderboard(GPGSIds.leaderboard_maximum_score);
        leaderBoard.LoadScores((resultScoreLoad) =>
        {
            if (resultScoreLoad)
            {
                _maxScore.Value = (int)leaderBoard.localUserScore.value;
            }

        });

        Debug.LogWarning("Auth result " + result);

        GetAchives();
    }

    public void ShowLeaderBoards()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_maximum_score);
    }

    private void GetAchives()
    {
        PlayGamesPlatform.Instance.LoadAchievements(AchivementsInit);
    }

    /// <summary>
    /// A null array leaves the checker untouched; each element is cast to PlayGamesAchievement, so
    /// an element of another type makes ConvertAll throw.
    /// </summary>
    private void AchivementsInit(IAchievement[] achievements)
    {
        if (achievements == null)
        {
            return;
        }

        PlayGamesAchievement[] playGamesAchievements = Array.ConvertAll(achievements, item => (PlayGamesAchievement)item);

        _achiveChecker.SetAchivesFromService(playGamesAchievements);
    }

    /// <summary>
    /// Updates the local maximum first, then reports to the leaderboard with no completion
    /// callback.
    /// </summary>
    private void SetRecord(int recordScore)
    {
        MaxScore.Value = recordScore;
        PlayGamesPlatform.Instance.ReportScore(recordScore, GPGSIds.leaderboard_maximum_score, null);
    }

    public void ResetScore()
    {
        _score = 0;
        UpdateScoreText();
        UpdateRecordText();
    }

    /// <summary>
    /// Only a strictly higher score counts: with a maximum of 50, a score of 50 does nothing and 60
    /// becomes the new record.
    /// </summary>
    private void CheckMaxScore()
    {
        if (_maxScore.Value < _score)
        {
            SetRecord(_score);
            UpdateRecordText();
        }
    }

    /// <summary>
    /// Only calls PlayerPrefs.Save, writing whatever the counters have stored so far.
    /// </summary>
    public void OnLose()
    {
        SaveTotals();
    }


    /// <summary>
    /// Example: score 45, maximum 50, AddScore(10) adds 10 to total scores, makes the score 55,
    /// shows "+10" and sets 55 as the record.
    /// </summary>
    public void AddScore(int scoreToAdd)
    {
        TotalScores.Add(scoreToAdd);
        _score += scoreToAdd;
        SingletonMonobeh<ScoreAddonValue>.Instance.ScoreUpShow(scoreToAdd);
        UpdateScoreText();
        CheckMaxScore();
    }

    private void UpdateScoreText()
    {
        _scoreText.text = LocalizatorExtantion.Localize("SCORE") + ": " + _score.ToString();
    }

    private void UpdateRecordText()
    {
        _maxScoreText.text = LocalizatorExtantion.Localize("RECORD") + ": " + _maxScore.Value.ToString();
    }

    public IntValuePrefs TotalHits { get { return _totalHits; } }

    public IntValuePrefs TotalTurns { get { return _totalTurns; } }

    public IntValuePrefs TotalScores { get { return _totalScores; } }
    public IntValuePrefs TotalDeaths { get { return _totalDeaths; } }
    public IntValuePrefs MaxScore { get { return _maxScore; } }

    public int Score { get { return _score; } }

    /// <summary>
    /// Keeps the highest combo seen; lower or equal values leave the counter unchanged.
    /// </summary>
    public void SetCombo(int hitsComboCounter)
    {
        if (hitsComboCounter > _maxHitsInRow.Value)
        {
            _maxHitsInRow.Value = hitsComboCounter;
        }
    }

    private void SaveTotals()
    {
        PlayerPrefs.Save();
    }

    private void LoadTotals()
    {
        _buyedHelm.Load();
        _maxHitsInRow.Load();
        _totalHits.Load();
        _totalTurns.Load();
        _totalScores.Load();
        _totalDeaths.Load();
        _maxScore.Load();
    }

    /// <summary>
    /// Joins the seven counters, one per line, in the same order as their fields.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
        _buyedHelm, _maxHitsInRow, _totalHits, _totalTurns, _totalScores, _totalDeaths, _maxScore);
    }

    private void Update()
    {
        CheckPurschase();
    }

    /// <summary>
    /// Called every frame until the listener reports initialization; the "nightmare_diver" receipt
    /// is then read once for this component's lifetime.
    /// </summary>
    private void CheckPurschase()
    {
        if (_purshaseInited)
        {
            return;
        }

        if (CodelessIAPStoreListener.initializationComplete)
        {
            _purshaseInited = true;
            var product = CodelessIAPStoreListener.Instance.GetProduct("nightmare_diver");
            if (product.hasReceipt)
            {
                OnBought();
            }
        }
    }

    /// <summary>
    /// Sets the helm counter to 1, the number the nightmare_diver condition is paired with.
    /// </summary>
    private void OnBought()
    {
        _buyedHelm.Value = 1;
    }
}
