// Stand-in for the engine's animator: nothing is animated; it keeps the current state, its start time and the parameters (not the engine; lets the scripts run here)
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        // Stable across runs (FNV-1a over UTF-16 code units); names are remembered for printing.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in name ?? "") { h ^= ch; h *= 16777619; }
                int hash = (int)h;
                lock (names) names[hash] = name;
                return hash;
            }
        }

        public float speed = 1f;

        // Run-time state lives outside the fields, so a copied object starts fresh as in the engine.
        class Live { public int state; public bool has; public float start, offset; public Dictionary<int, float> floats = new(); }
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Animator, Live> live = new();
        Live L => live.GetValue(this, _ => new Live());

        // Stand-in only: state lengths in seconds by name (default 1 s), the current state.
        public Dictionary<string, float> StateLengths = new Dictionary<string, float>();
        public string CurrentStateName => !L.has ? null : names.TryGetValue(L.state, out var n) ? n : L.state.ToString();

        float Length(int hash) => names.TryGetValue(hash, out var n) && StateLengths.TryGetValue(n, out var l) && l > 0 ? l : 1f;

        void Enter(int hash, float startSeconds, bool keepIfPlaying)
        {
            var l = L;
            if (keepIfPlaying && l.has && l.state == hash) return;
            l.state = hash; l.has = true; l.start = Time.time; l.offset = startSeconds;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            bool keep = float.IsNegativeInfinity(normalizedTime);
            Enter(stateNameHash, keep ? 0f : normalizedTime * Length(stateNameHash), keep);
        }

        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            bool keep = float.IsNegativeInfinity(fixedTime);
            Enter(stateNameHash, keep ? 0f : fixedTime, keep);
        }

        // The fade is not blended: the new state starts at once.
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => Enter(stateHashName, fixedTimeOffset, false);

        public void SetFloat(int id, float value) => L.floats[id] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var l = L;
            float len = Length(l.state);
            float t = l.has ? (l.offset + (Time.time - l.start) * speed) / len : 0f;
            return new AnimatorStateInfo { normalizedTime = t };
        }
    }
}
