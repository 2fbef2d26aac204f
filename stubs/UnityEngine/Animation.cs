// Stand-in for the Unity engine's animation (Animator, its controller, StateMachineBehaviour,
// AnimationCurve): plain. A controller has named states, each with its animation events, its
// StateMachineBehaviours, a length and the state that follows it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();

        /// <summary>A state with a length and a next state moves on to it after length seconds.</summary>
        public AnimatorState AddState(string stateName, float length = 0, string next = null, params StateMachineBehaviour[] behaviours)
        {
            return states[stateName] = new AnimatorState { name = stateName, length = length, next = next, behaviours = behaviours };
        }
    }

    public class AnimatorState
    {
        internal string name, next;
        internal float length;
        internal StateMachineBehaviour[] behaviours;
        internal readonly List<(float time, string functionName)> events = new List<(float, string)>();

        /// <summary>At that time in the state, the method is called on the components of the Animator's object.</summary>
        public AnimatorState AddEvent(float time, string functionName)
        {
            events.Add((time, functionName));
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private AnimatorState _state;
        private float _stateTime;

        public void Play(string stateName) => Enter(stateName);
        public void SetTrigger(string stateName) => Enter(stateName);
        public bool GetBool(string boolName) => _bools.TryGetValue(boolName, out var value) && value;

        /// <summary>A bool enters the state of its name when it turns true and leaves it when it turns false.</summary>
        public void SetBool(string boolName, bool value)
        {
            if (GetBool(boolName) == value)
            {
                return;
            }
            _bools[boolName] = value;
            if (value)
            {
                Enter(boolName);
            }
            else if (_state?.name == boolName)
            {
                Enter(_state.next);
            }
        }

        public void Rebind()
        {
            _bools.Clear();
            _state = null;
        }

        private void Enter(string stateName)
        {
            _state = stateName == null ? null : runtimeAnimatorController.states[stateName];
            _stateTime = 0;
            foreach (var behaviour in _state?.behaviours ?? new StateMachineBehaviour[0])
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }

        internal void Tick(float deltaTime)
        {
            var state = _state;
            if (state == null)
            {
                return;
            }
            float before = _stateTime;
            _stateTime += deltaTime;
            foreach (var (time, functionName) in state.events)
            {
                if (before < time && time <= _stateTime && _state == state)
                {
                    gameObject.components.ForEach(c => PlayerLoop.Call(c, functionName));
                }
            }
            if (_state == state && state.next != null && state.length > 0 && _stateTime >= state.length)
            {
                Enter(state.next);
            }
        }
    }

    public class AnimationCurve
    {
        private float _time0, _value0, _time1, _value1;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { _time0 = timeStart, _value0 = valueStart, _time1 = timeEnd, _value1 = valueEnd };

        public float Evaluate(float time) =>
            _value0 + (_value1 - _value0) * Math.Clamp((time - _time0) / (_time1 - _time0), 0, 1);
    }
}
