/*
 * Plays one click sound for every button gathered in the editor, with a random pitch on each
 * press.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsSoundManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource;
    [SerializeField]
    private Button[] _buttons;

    private void OnValidate()
    {
        // Buttons are gathered in the editor, so buttons created at runtime get no sound;
        // FindObjectsOfTypeAll also returns inactive ones.
        _buttons = FindObjectsOfTypeAll(typeof(Button)) as Button[];
        _audioSource = GetComponent<AudioSource>();
    }

    void Awake()
    {
        foreach (var button in _buttons)
        {
            button.onClick.AddListener(PlaySound);
        }
    }

    private void PlaySound()
    {
        // Random.value lies between 0 and 1, so the pitch varies between 1 and 2.
        _audioSource.pitch = 1 + UnityEngine.Random.value;
        _audioSource.Play();
    }

    private void OnDestroy()
    {
        foreach (var button in _buttons)
        {
            button.onClick.RemoveListener(PlaySound);
        }
    }
}
