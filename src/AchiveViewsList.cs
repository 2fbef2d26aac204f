/*
 * Singleton that owns the achievement cards under one parent and pushes state to all of them.
 * Initialize gathers the cards and pairs them with the model list by index, so it must run before
 * the other methods. The remaining methods mark the equipped card, apply conditions by id, or fill
 * the cards with random or completed demo progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class AchiveViewsList : SingletonMonobeh<AchiveViewsList>
{
    [SerializeField] private List<AchiveModel> _achiveModels;
    [SerializeField] private AchiveView[] _achiveViews;
    [SerializeField] private Transform viewsParent;

    public void SetRandomStates()
    {
        Array.ForEach(_achiveViews, element =>
        {
            element.SetRandomState();
        });
    }

    public void MarkEquiped(string titleCode)
    {
        foreach (var view in _achiveViews)
        {
            // Exactly the card whose title matches is marked, and every other card is cleared.
            view.SetEquipedState(view.Name == titleCode);
        }
    }

    public void SetRandomAchiveProgress()
    {
        // The count is fixed at seven, so at least seven models and seven cards must exist.
        var achives = new IAchievement[7];
        for (int i = 0; i < achives.Length; i++)
        {
            // Random percent from 0 to 100, with about even odds of counting as completed.
            achives[i] = new Achievement(_achiveModels[i].id, UnityEngine.Random.Range(0f, 100f), UnityEngine.Random.Range(0, 2) == 0, false, new DateTime());
            _achiveViews[i].SetAchive(achives[i]);
        }
    }

    public void SetComplitedAchives()
    {
        var achives = new IAchievement[7];
        for (int i = 0; i < achives.Length; i++)
        {
            achives[i] = new Achievement(_achiveModels[i].id, 100, true, false, new DateTime());
            _achiveViews[i].SetAchive(achives[i]);
        }
    }

    public void SetEquipState()
    {
        Array.ForEach(_achiveViews, element =>
        {
            element.SetStatus(EquipButtonType.Unlocked);
        });
    }

    public void Initialize()
    {
        // Cards are paired with models by their order under the parent, so there must be at least
        // as many cards as models.
        _achiveViews = viewsParent.GetComponentsInChildren<AchiveView>();
        for (int i = 0; i < _achiveModels.Count; i++)
        {
            _achiveViews[i].SetView(_achiveModels[i], this);
        }
    }

    public void SetFromAchiveConditions(Dictionary<string, AchiveCondition> dict)
    {
        foreach (var view in _achiveViews)
        {
            // Cards whose id has no condition keep their current state.
            if (dict.TryGetValue(view.Id, out AchiveCondition achiveCondition))
            {
                view.SetAchiveCondition(achiveCondition);
            }
        }
    }
}
