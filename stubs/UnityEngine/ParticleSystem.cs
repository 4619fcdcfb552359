// Stand-in for the engine's particle systems: nothing is simulated or drawn; it keeps module values and a count of emitted particles (not the engine; lets the scripts run here)

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        internal struct Settings
        {
            public MinMaxCurve startSpeed = 5f, startLifetime = 5f, rateOverTime = 10f, limit = 1f;
            public Settings() { }
        }
        // A struct, so a copied object gets its own values.
        internal Settings settings = new Settings();

        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startSpeed { get => ps.settings.startSpeed; set => ps.settings.startSpeed = value; }
            public MinMaxCurve startLifetime { get => ps.settings.startLifetime; set => ps.settings.startLifetime = value; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve rateOverTime { get => ps.settings.rateOverTime; set => ps.settings.rateOverTime = value; }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve limit { get => ps.settings.limit; set => ps.settings.limit = value; }
        }

        public MainModule main => new MainModule { ps = this };
        public EmissionModule emission => new EmissionModule { ps = this };
        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime => new LimitVelocityOverLifetimeModule { ps = this };

        // Stand-in only: particles emitted through Emit.
        public int EmittedCount;

        public void Play(bool withChildren = true) { }

        public void Stop(bool withChildren = true) { }

        public void Emit(int count) { if (count > 0) EmittedCount += count; }
    }
}
