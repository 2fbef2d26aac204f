/*
 * Switches which item objects are active: EquipSet hides the defaults and shows only the set whose
 * name matches, hiding all others, while EquipDefault hides every set and shows the defaults
 * again.
 */
using System;
using UnityEngine;

/// <summary>
/// The item sets the boy can wear; a set is named by its AchiveModel title.
/// </summary>
public class EquipManager : SingletonMonobeh<EquipManager>
{
    [Serializable]
    public class ItemSet
    {
        public string name;
        public GameObject[] items;
    }

    [SerializeField]
    private ItemSet[] _sets;
    [SerializeField]
    private GameObject[] _defaultItems;

    public void EquipSet(string setName)
    {
        SetActive(_defaultItems, false);
        foreach (var set in _sets)
        {
            // A name that matches no set leaves every set and the defaults hidden.
            SetActive(set.items, set.name == setName);
        }
    }

    public void EquipDefault()
    {
        foreach (var set in _sets)
        {
            SetActive(set.items, false);
        }
        SetActive(_defaultItems, true);
    }

    private void SetActive(GameObject[] items, bool active)
    {
        foreach (var item in items)
        {
            item.SetActive(active);
        }
    }
}
