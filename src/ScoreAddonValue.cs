/*
 * Shows a floating "+N" label after points are scored: ScoreUpShow sets the text and a deadline,
 * and each frame Update slides the object from the start marker to the end marker while the curve
 * sets the alpha, hiding the text once the deadline passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreAddonValue : SingletonMonobeh<ScoreAddonValue>
{
    [SerializeField]
    private AnimationCurve _alphaFade;
    [SerializeField]
    private Text _text;
    [SerializeField]
    private RectTransform _startPos;
    [SerializeField]
    private RectTransform _endPos;
    [SerializeField]
    private float _timeToAnimate = 1.5f;
    /// <summary>
    /// Starts at zero, so before the first ScoreUpShow the first Update hides the text at once.
    /// </summary>
    private float _timeToEnd;

    public void ScoreUpShow(int points)
    {
        _text.enabled = true;
        _text.text = "+" + points.ToString();
        _timeToEnd = Time.time + _timeToAnimate;
    }

    private void Update()
    {
        if (Time.time >= _timeToEnd)
        {
            _text.enabled = false;
            return;
        }
        // Runs from 0 to 1 over the animation; with 1.5 s total and 0.75 s left it is 1 - 0.5 =
        // 0.5.
        float mult = 1 - ((_timeToEnd - Time.time) / _timeToAnimate);
        transform.position = Vector3.LerpUnclamped(_startPos.position, _endPos.position, mult);
        var color = _text.color;
        color.a = _alphaFade.Evaluate(mult);
        _text.color = color;
    }
}
