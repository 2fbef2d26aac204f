/*
 * Ties a locally stored counter to one Google Play Games achievement and keeps the two in step.
 * The constructor subscribes to the counter's updates, and each update raises OnUpdate. After that
 * it forwards the change to the service, but only once SetAchive has supplied the service
 * achievement. SetAchive reconciles in both directions, and whichever side is ahead wins: either
 * the local counter is raised, or the service is incremented or unlocked.
 */
using GooglePlayGames;
using System;

public class AchiveCondition
{
    protected float _complited;
    protected string _name;
    protected int _conditionValue = 0;

    protected IntValuePrefs _intValuePrefs;
    private PlayGamesAchievement _achievement;

    public event Action OnUpdate;

    /// <summary>
    /// The shown count is capped at the target, e.g. value 12 with target 10 shows "10 / 10".
    /// </summary>
    public string ProgressString => $"{Math.Min(_intValuePrefs.Value, _conditionValue)} / {_conditionValue}";

    private void OnValueUpdate(int val)
    {
        if (OnUpdate != null)
        {
            OnUpdate();
        }
        // The new value minus the counter's PrevVal is sent as the increment, e.g. 7 after a
        // previous 5 sends 2.
        UpdateAchive(val - _intValuePrefs.PrevVal);
    }

    private void UpdateAchive(int inc)
    {
        if (_achievement == null)
            return;

        if (_achievement.isIncremental)
        {
            PlayGamesPlatform.Instance.IncrementAchievement(_name, inc, null);
        }
        else
        {
            // A non-incremental achievement is reconciled again as a whole, which unlocks it on
            // the service once the local counter reaches the target.
            SetAchive(_achievement);
        }
    }

    public AchiveCondition(string name, IntValuePrefs valuePrefs, int conditionValue)
    {
        _intValuePrefs = valuePrefs;
        _name = name;
        _conditionValue = conditionValue;

        valuePrefs.OnUpdate += OnValueUpdate;
    }

    public string Name => _name;

    public bool Complited
    {
        get => _intValuePrefs.Value >= _conditionValue;
    }

    /// <summary>
    /// Not clamped: value 15 with target 10 gives 150.
    /// </summary>
    public float PercentCompleted => ((float)_intValuePrefs.Value / _conditionValue) * 100;

    public void SetAchive(PlayGamesAchievement achievement)
    {
        if (achievement == null)
        {
            return;
        }
        // When both sides are already complete there is nothing to reconcile, and _achievement is
        // left as it was.
        if (Complited && achievement.completed) return;

        if (achievement.isIncremental)
        {
            if (achievement.currentSteps > _intValuePrefs.Value)
            {
                _intValuePrefs.Value = achievement.currentSteps;
            }
            else if (achievement.currentSteps < _intValuePrefs.Value)
            {
                // The service is behind, so only the difference is sent, e.g. local 8 and service
                // 5 sends 3.
                PlayGamesPlatform.Instance.IncrementAchievement(_name, _intValuePrefs.Value - achievement.currentSteps, null);
            }
        }
        else
        {
            if (achievement.completed != Complited)
            {
                if (achievement.completed)
                {
                    _intValuePrefs.Value = _conditionValue;
                }
                else
                {
                    PlayGamesPlatform.Instance.UnlockAchievement(_name, null);
                }
            }
        }
        // Set only after the local value has caught up, so the service's own lead is not sent
        // back to it; later stat changes reach the service.
        _achievement = achievement;
    }
}
