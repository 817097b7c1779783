// Stands in for the Unity engine: ParticleSystem (settings are kept, nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		int _maxParticles = 1000;
		bool _emissionEnabled = true;
		MinMaxCurve _rate = new MinMaxCurve { constantMax = 10f };
		ParticleSystemEmissionType _emissionType;
		Burst[] _bursts = new Burst[0];
		bool _playing;

		public bool isPlaying { get { return _playing; } }

		/// <summary>
		/// Play only sets the flag, and nothing here clears it, so isPlaying stays true; Unity
		/// stops a non-looping system once its duration has run out.
		/// </summary>
		public void Play() { _playing = true; }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		// The modules write through to their system, as in the engine.
		public struct MainModule
		{
			readonly ParticleSystem _ps;
			internal MainModule(ParticleSystem ps) { _ps = ps; }

			public int maxParticles { get { return _ps._maxParticles; } set { _ps._maxParticles = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem _ps;
			internal EmissionModule(ParticleSystem ps) { _ps = ps; }

			public bool enabled { get { return _ps._emissionEnabled; } set { _ps._emissionEnabled = value; } }
			public MinMaxCurve rate { get { return _ps._rate; } set { _ps._rate = value; } }
			public ParticleSystemEmissionType type { get { return _ps._emissionType; } set { _ps._emissionType = value; } }

			public void SetBursts(Burst[] bursts) { _ps._bursts = (Burst[])bursts.Clone(); }
		}

		public struct MinMaxCurve
		{
			public float constantMax;
		}

		public struct Burst
		{
			public float time;
			public short minCount, maxCount;

			public Burst(float time, short count) { this.time = time; minCount = maxCount = count; }
		}
	}
}
