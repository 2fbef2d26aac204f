// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Slider, Button, Toggle, ToggleGroup) and its events
// (UnityEngine.Events): plain.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEventBase<TAction> where TAction : Delegate
    {
        protected readonly List<TAction> _calls = new List<TAction>();

        public void AddListener(TAction call) => _calls.Add(call);
        public void RemoveListener(TAction call) => _calls.Remove(call);
        public void RemoveAllListeners() => _calls.Clear();
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => Array.ForEach(_calls.ToArray(), call => call());
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => Array.ForEach(_calls.ToArray(), call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>
    /// The range cannot be changed and no onValueChanged event exists here, unlike Unity's Slider,
    /// whose minValue and maxValue set the range.
    /// </summary>
    public class Slider : Behaviour
    {
        private float _value;

        /// <summary>From 0 to 1.</summary>
        public float value { get => _value; set => _value = Math.Clamp(value, 0, 1); }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool _isOn;
        private ToggleGroup _group;

        public ToggleGroup group
        {
            get => _group;
            set
            {
                _group?.toggles.Remove(this);
                _group = value;
                _group?.toggles.Add(this);
            }
        }

        /// <summary>A change fires onValueChanged; turning on first turns off the others of its group.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    if (value && _group != null)
                    {
                        _group.toggles.FindAll(t => t != this).ForEach(t => t.isOn = false);
                    }
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>Of its toggles, at most one is on.</summary>
    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }
}
