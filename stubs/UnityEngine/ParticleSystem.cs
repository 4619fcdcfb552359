// Stand-in for the engine's particle systems: nothing is simulated or drawn; it keeps play state, module values and a count of emitted particles (not the engine; lets the scripts run here)
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant, constantMin, constantMax, curveMultiplier;
            public AnimationCurve curve, curveMin, curveMax;
            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; this.constant = constant; constantMax = constant; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; curveMax = curve; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
            public float Evaluate(float time) => mode switch
            {
                ParticleSystemCurveMode.Curve => curve != null ? curve.Evaluate(time) * curveMultiplier : 0f,
                ParticleSystemCurveMode.TwoConstants => constantMax,
                ParticleSystemCurveMode.TwoCurves => curveMax != null ? curveMax.Evaluate(time) * curveMultiplier : 0f,
                _ => constant,
            };
        }

        internal struct Settings
        {
            public MinMaxCurve startSpeed = 5f, startLifetime = 5f, startSize = 1f, rateOverTime = 10f, limit = 1f;
            public float duration = 5f;
            public bool loop = true, playOnAwake = true, emissionEnabled = true, limitEnabled;
            public ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;
            public Settings() { }
        }
        // A struct, so a copied object gets its own values.
        internal Settings settings = new Settings();

        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startSpeed { get => ps.settings.startSpeed; set => ps.settings.startSpeed = value; }
            public MinMaxCurve startLifetime { get => ps.settings.startLifetime; set => ps.settings.startLifetime = value; }
            public MinMaxCurve startSize { get => ps.settings.startSize; set => ps.settings.startSize = value; }
            public float duration { get => ps.settings.duration; set => ps.settings.duration = value; }
            public bool loop { get => ps.settings.loop; set => ps.settings.loop = value; }
            public bool playOnAwake { get => ps.settings.playOnAwake; set => ps.settings.playOnAwake = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.settings.simulationSpace; set => ps.settings.simulationSpace = value; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.settings.emissionEnabled; set => ps.settings.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.settings.rateOverTime; set => ps.settings.rateOverTime = value; }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.settings.limitEnabled; set => ps.settings.limitEnabled = value; }
            public MinMaxCurve limit { get => ps.settings.limit; set => ps.settings.limit = value; }
        }

        public MainModule main => new MainModule { ps = this };
        public EmissionModule emission => new EmissionModule { ps = this };
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime => new LimitVelocityOverLifetimeModule { ps = this };

        // null until Play or Stop: then the system plays if playOnAwake.
        bool? playing;
        // Stand-in only: particles emitted through Emit, and how often Play and Stop were called.
        public int EmittedCount;
        public int PlayCount, StopCount;

        public bool isPlaying => gameObject.activeInHierarchy && (playing ?? settings.playOnAwake);
        public bool isEmitting => isPlaying && settings.emissionEnabled;
        public bool isStopped => !isPlaying;

        public void Play(bool withChildren = true)
        {
            playing = true; PlayCount++;
            if (withChildren) foreach (var c in Children()) c.Play(false);
        }

        public void Stop(bool withChildren = true)
        {
            playing = false; StopCount++;
            if (withChildren) foreach (var c in Children()) c.Stop(false);
        }

        public void Emit(int count) { if (count > 0) EmittedCount += count; }
        public void Clear(bool withChildren = true) { }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (var c in GetComponentsInChildren<ParticleSystem>(true))
                if (!ReferenceEquals(c, this)) yield return c;
        }
    }

    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
}
