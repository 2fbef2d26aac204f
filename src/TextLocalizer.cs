/*
 * Drives a UI Text from a localization key. Awake localizes once and subscribes to
 * LocalizatorExtantion.OnUpdate so a language change reapplies the text, and OnDestroy
 * unsubscribes. In the editor, OnValidate shows the raw key, either replacing the text or
 * appending it in parentheses.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextLocalizer : MonoBehaviour
{
    [SerializeField]
    private bool _toUpper;

    [SerializeField]
    private string _textKey;

    [SerializeField, HideInInspector]
    private Text _text;

    [SerializeField]
    private bool _fullReplace = true;

    /// <summary>
    /// Calls OnValidate first so _text is fetched if still null, then Localize overwrites the raw
    /// key with the translated text.
    /// </summary>
    public void SetNewTextKey(string textKey)
    {
        _textKey = textKey;
        OnValidate();
        Localize();
    }

    private void OnValidate()
    {
        if (_text == null)
        {
            _text = GetComponent<Text>();
        }
        if (_fullReplace)
        {
            _text.text = _textKey;
        }
        else
        {
            //Исключительно для дебага
            if (!_text.text.Contains("(" + _textKey + ")"))
            {
                _text.text += " (" + _textKey + ")";
            }
        }
    }

    private void Awake()
    {
        Localize();
        LocalizatorExtantion.OnUpdate += Localize;
    }

    public void Localize()
    {
        _text.text = _toUpper ? LocalizatorExtantion.Localize(_textKey).ToUpper() : LocalizatorExtantion.Localize(_textKey);
    }

    private void OnDestroy()
    {
        LocalizatorExtantion.OnUpdate -= Localize;
    }
}
