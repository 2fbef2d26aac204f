/*
 * Keeps achievement conditions keyed by name and passes matching service achievements to them.
 * Conditions must be added before SetAchivesFromService runs, and service entries whose id matches
 * no registered name are skipped.
 */
using GooglePlayGames;
using System.Collections.Generic;

class AchiveChecker
{
    private Dictionary<string, AchiveCondition> _dictionary = new Dictionary<string, AchiveCondition>();

    public AchiveChecker()
    {
    }

    public void SetAchivesFromService(PlayGamesAchievement[] achievements)
    {
        foreach (var achive in achievements)
        {
            if (_dictionary.TryGetValue(achive.id, out AchiveCondition achiveCondition))
            {
                achiveCondition.SetAchive(achive);
            }
        }
    }

    public void AddCondition(AchiveCondition achiveCondition)
    {
        // Dictionary.Add throws on a duplicate name, so each condition name may be registered
        // once.
        _dictionary.Add(achiveCondition.Name, achiveCondition);
    }
    public Dictionary<string, AchiveCondition> AchiveConditions => _dictionary;
}
