/*
 * Drives one achievement card in the UI, showing progress and switching between locked, unlocked
 * and equipped looks. Progress comes either from a platform IAchievement through SetAchive or from
 * a local AchiveCondition through SetAchiveCondition, whose OnUpdate keeps the card refreshed. The
 * equipped flag, set through SetEquipedState, overrides both sources. The Equip and Unequip
 * buttons call the EquipManager and AchiveViewsList singletons, and the list then sets the
 * equipped flag on every card.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

[Serializable]
public class AchiveView : MonoBehaviour
{
    [SerializeField] private Text _progressText;
    [SerializeField] private AchiveModel _achiveModel;
    [SerializeField] private Image _image;
    [SerializeField] private Image _bg;
    [SerializeField] private Slider _slider;
    [SerializeField] private TextLocalizer _textTitle;
    [SerializeField] private TextLocalizer _textDescr;
    [SerializeField] private IAPButton _buyButton;
    [SerializeField] private GameObject _lockedPanel;
    [SerializeField] private GameObject _lockedIcon;
    [SerializeField] private Button _equip;
    [SerializeField] private Button _unequip;

    /// <summary>
    /// Progress source used by UpdateFromAchive, set through SetAchive.
    /// </summary>
    private IAchievement _achievement;
    /// <summary>
    /// Progress source used by UpdateFromCondition; the card listens to its OnUpdate while it is
    /// assigned.
    /// </summary>
    private AchiveCondition _achiveCondition;
    /// <summary>
    /// When true, both refresh methods show the Equiped look whatever the progress.
    /// </summary>
    private bool _equiped;

    /// <summary>
    /// Icon alpha values: full for unlocked or equipped cards, faded for locked ones.
    /// </summary>
    private float _unlockedTransIcon = 1;
    private float _lockedTransIcon = 0.3f;

    /// <summary>
    /// Background alpha values for the same states.
    /// </summary>
    private float _unlockedTransBg = 0.8f;
    private float _lockedTransBg = 0.3f;

    /// <summary>
    /// Both read the assigned model, so SetView or the serialized field must supply it before they
    /// are used.
    /// </summary>
    public string Name { get => _achiveModel.title; }
    public string Id { get => _achiveModel.id; }

    private void Awake()
    {
        _equip.onClick.AddListener(Equip);
        _unequip.onClick.AddListener(Unequip);
    }
    private void OnDestroy()
    {
        _equip.onClick.RemoveAllListeners();
        _unequip.onClick.RemoveAllListeners();
        // Unsubscribing stops later counter updates from refreshing a destroyed card.
        if (_achiveCondition != null) _achiveCondition.OnUpdate -= UpdateFromCondition;
    }

    private void Equip()
    {
        // The card's title is the key, and MarkEquiped then sets every card's flag by comparing
        // titles.
        SingletonMonobeh<EquipManager>.Instance.EquipSet(Name);
        SingletonMonobeh<AchiveViewsList>.Instance.MarkEquiped(Name);
    }
    private void Unequip()
    {
        SingletonMonobeh<EquipManager>.Instance.EquipDefault();
        // Passing null makes every title comparison false, which clears the equipped flag on all
        // cards.
        SingletonMonobeh<AchiveViewsList>.Instance.MarkEquiped(null);
    }
    public void SetAchive(IAchievement achievement)
    {
        _achievement = achievement;
        UpdateFromAchive();
    }
    public void SetAchiveCondition(AchiveCondition achiveCondition)
    {
        Debug.Log(achiveCondition.Name);
        if (_achiveCondition != null) _achiveCondition.OnUpdate -= UpdateFromCondition;
        _achiveCondition = achiveCondition;
        UpdateFromCondition();
        // Subscribing happens after the first refresh. The previous condition's handler was
        // removed above, so the view follows only this condition.
        achiveCondition.OnUpdate += UpdateFromCondition;
    }
    private void UpdateFromCondition()
    {
        if (_equiped)
        {
            SetStatus(EquipButtonType.Equiped);
            return;
        }
        // Without a condition the card shows as locked with an empty slider; the progress text
        // keeps its previous content.
        if (_achiveCondition == null)
        {
            SetStatus(EquipButtonType.Locked);
            _slider.value = 0;
            return;
        }
        if (_achiveCondition.Complited)
        {
            _slider.value = 1;
            SetStatus(EquipButtonType.Unlocked);
            _progressText.text = _achiveCondition.ProgressString;
        }
        else
        {
            SetStatus(EquipButtonType.Locked);
            _progressText.text = _achiveCondition.ProgressString;
            // The slider runs from 0 to 1, so the percentage is divided back down, e.g. 40 percent
            // gives 0.4.
            _slider.value = (_achiveCondition.PercentCompleted / 100);
        }
    }

    public void SetEquipedState(bool equiped)
    {
        _equiped = equiped;
        UpdateFromCondition();
    }

    private void UpdateFromAchive()
    {
        if (_equiped)
        {
            SetStatus(EquipButtonType.Equiped);
            return;
        }

        if (_achievement == null)
        {
            SetStatus(EquipButtonType.Locked);
            _slider.value = 0;
            return;
        }
        // Progress text is not touched on this path; only the slider and status change.
        if (_achievement.completed)
        {
            _slider.value = 1;
            SetStatus(EquipButtonType.Unlocked);
        }
        else
        {
            SetStatus(EquipButtonType.Locked);
            // percentCompleted is a double, so it is divided first and then cast to the slider's
            // float.
            _slider.value = (float)(_achievement.percentCompleted / 100);
        }
    }

    public void SetRandomState()
    {
        // Integer Random.Range excludes the upper bound, giving 0 to 2: one of the three states.
        SetStatus((EquipButtonType)UnityEngine.Random.Range(0, 3));
    }

    /// <summary>
    /// Color is a struct, so the copies are changed per state and then written back at the end;
    /// changing only the copies would have no effect.
    /// </summary>
    public void SetStatus(EquipButtonType status)
    {
        var trans = _image.color;
        var bgTrans = _bg.color;
        switch (status)
        {
            case EquipButtonType.Unlocked:
                _buyButton.gameObject.SetActive(false);
                _lockedPanel.gameObject.SetActive(false);
                _lockedIcon.gameObject.SetActive(false);
                _equip.gameObject.SetActive(true);
                _unequip.gameObject.SetActive(false);
                trans.a = _unlockedTransIcon;
                bgTrans.a = _unlockedTransBg;
                break;
            case EquipButtonType.Equiped:
                _buyButton.gameObject.SetActive(false);
                _lockedPanel.gameObject.SetActive(false);
                _lockedIcon.gameObject.SetActive(false);
                _equip.gameObject.SetActive(false);
                _unequip.gameObject.SetActive(true);
                trans.a = _unlockedTransIcon;
                bgTrans.a = _unlockedTransBg;
                break;
            case EquipButtonType.Locked:
                // A locked card shows either the purchase button or the locked panel, chosen by
                // the model's buyable flag.
                bool buyable = _achiveModel.buyable;
                _buyButton.gameObject.SetActive(buyable);
                _lockedPanel.gameObject.SetActive(!buyable);
                _lockedIcon.gameObject.SetActive(true);
                _equip.gameObject.SetActive(false);
                _unequip.gameObject.SetActive(false);
                trans.a = _lockedTransIcon;
                bgTrans.a = _lockedTransBg;
                break;
        }
        _bg.color = bgTrans;
        _image.color = trans;
    }

    public void SetView(AchiveModel model, AchiveViewsList list)
    {
        _textTitle.SetNewTextKey(model.title);
        // Localize runs after each key change so the new key's text is shown.
        _textTitle.Localize();
        _textDescr.SetNewTextKey(model.desc);
        _textDescr.Localize();
        _image.sprite = model.sprite;
        // The model is stored after the visuals are set; Name, Id and SetStatus read it from here
        // on.
        _achiveModel = model;
    }
}
