/*
 * Keeps four language toggles in step with a language stored in PlayerPrefs. Awake reads the
 * stored value, falling back to the device language, applies it through LocalizatorExtantion, sets
 * the toggles so only the matching one is on, and only then subscribes the handlers. Each handler
 * acts only when its toggle turns on, applying and saving that language; OnDestroy removes all
 * toggle listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLangPanel : MonoBehaviour
{
    [SerializeField]
    private Toggle _rusToggle, _engToggle, _korToggle, _jpnToggle;
    /// <summary>
    /// PlayerPrefs key under which the chosen language is stored as the int value of
    /// SystemLanguage.
    /// </summary>
    private string _key = "SystLang";

    private void Awake()
    {
        // With nothing stored and a French device, the default case applies English; since SetEng
        // writes the key, the key exists after the first Awake.
        var loadedLanguage = (SystemLanguage)PlayerPrefs.GetInt(_key, (int)Application.systemLanguage);
        switch (loadedLanguage)
        {
            case SystemLanguage.Japanese:
                SetJpn(true);
                _rusToggle.isOn = false;
                _engToggle.isOn = false;
                _korToggle.isOn = false;
                _jpnToggle.isOn = true;
                break;
            case SystemLanguage.Korean:
                SetKor(true);
                _rusToggle.isOn = false;
                _engToggle.isOn = false;
                _korToggle.isOn = true;
                _jpnToggle.isOn = false;
                break;
            case SystemLanguage.Russian:
                SetRus(true);
                _rusToggle.isOn = true;
                _engToggle.isOn = false;
                _korToggle.isOn = false;
                _jpnToggle.isOn = false;
                break;
            case SystemLanguage.English:
            default:
                SetEng(true);
                _rusToggle.isOn = false;
                _engToggle.isOn = true;
                _korToggle.isOn = false;
                _jpnToggle.isOn = false;
                break;
        }

        // Subscribed after the isOn assignments, so setting the initial toggle states above does
        // not call SetLocale a second time.
        _rusToggle.onValueChanged.AddListener(SetRus);
        _engToggle.onValueChanged.AddListener(SetEng);
        _korToggle.onValueChanged.AddListener(SetKor);
        _jpnToggle.onValueChanged.AddListener(SetJpn);
    }

    /// <summary>
    /// A toggle turning off reports false and does nothing; only the toggle turning on applies its
    /// language.
    /// </summary>
    private void SetEng(bool val)
    {
        if (val)
        {
            SetLocale(SystemLanguage.English);
        }
    }

    /// <summary>
    /// Applies the language first, then saves it so the next Awake restores the same choice.
    /// </summary>
    private void SetLocale(SystemLanguage lang)
    {
        LocalizatorExtantion.SetLocale(lang);
        PlayerPrefs.SetInt(_key, (int)lang);
    }

    private void SetRus(bool val)
    {
        if (val)
        {
            SetLocale(SystemLanguage.Russian);
        }
    }

    private void SetKor(bool val)
    {
        if (val)
        {
            SetLocale(SystemLanguage.Korean);
        }
    }

    private void SetJpn(bool val)
    {
        if (val)
        {
            SetLocale(SystemLanguage.Japanese);
        }
    }

    /// <summary>
    /// RemoveAllListeners also clears any listeners other code added to these toggles.
    /// </summary>
    private void OnDestroy()
    {
        _rusToggle.onValueChanged.RemoveAllListeners();
        _engToggle.onValueChanged.RemoveAllListeners();
        _korToggle.onValueChanged.RemoveAllListeners();
        _jpnToggle.onValueChanged.RemoveAllListeners();
    }
}
