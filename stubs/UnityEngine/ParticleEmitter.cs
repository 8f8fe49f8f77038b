// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the legacy particle emitter (nothing is drawn: it keeps its live particles and their remaining lifetimes).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Emits particles at a random rate between minEmission and maxEmission per second while emit
	/// is on, or in bursts; each lives a random time between minEnergy and maxEnergy.
	/// </summary>
	public class ParticleEmitter : Component
	{
		private bool m_enabled = true;
		private bool m_emit = true;
		private float m_minEmission = 50f;
		private float m_maxEmission = 50f;
		private float m_minEnergy = 3f;
		private float m_maxEnergy = 3f;
		// The remaining lifetime of each live particle, in seconds.
		private List<float> m_particles = new List<float>();
		// The part of a particle owed by the emission rate, carried to the next frame.
		private float m_carry;

		/// <summary>
		/// A disabled emitter neither emits nor ages its particles.
		/// </summary>
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>
		/// Whether particles are emitted continuously.
		/// </summary>
		public bool emit
		{
			get { return m_emit; }
			set { m_emit = value; }
		}

		public float minEmission
		{
			get { return m_minEmission; }
			set { m_minEmission = value; }
		}

		public float maxEmission
		{
			get { return m_maxEmission; }
			set { m_maxEmission = value; }
		}

		public float minEnergy
		{
			get { return m_minEnergy; }
			set { m_minEnergy = value; }
		}

		public float maxEnergy
		{
			get { return m_maxEnergy; }
			set { m_maxEnergy = value; }
		}

		/// <summary>
		/// The number of live particles.
		/// </summary>
		public int particleCount
		{
			get { return m_particles.Count; }
		}

		/// <summary>
		/// A burst of a random number of particles between minEmission and maxEmission.
		/// </summary>
		public void Emit()
		{
			Emit(Mathf.RoundToInt(Random.Range(m_minEmission, m_maxEmission)));
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				m_particles.Add(Random.Range(m_minEnergy, m_maxEnergy));
			}
		}

		public void ClearParticles()
		{
			m_particles.Clear();
		}

		#region Engine side

		/// <summary>
		/// Ages the particles by the frame's time, removes the spent ones, then emits at the rate.
		/// </summary>
		private void Update()
		{
			if (!m_enabled)
			{
				return;
			}

			float deltaTime = Time.deltaTime;
			for (int i = m_particles.Count - 1; i >= 0; i--)
			{
				m_particles[i] -= deltaTime;
				if (m_particles[i] <= 0f)
				{
					m_particles.RemoveAt(i);
				}
			}

			if (!m_emit)
			{
				m_carry = 0f;
				return;
			}

			m_carry += Random.Range(m_minEmission, m_maxEmission) * deltaTime;
			int count = Mathf.FloorToInt(m_carry);
			m_carry -= count;
			Emit(count);
		}

		/// <summary>
		/// Live particles are not saved with the object: a copy starts with none of its own.
		/// </summary>
		internal override void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			base.CopyInto(clone, map);
			ParticleEmitter copy = (ParticleEmitter)clone;
			copy.m_particles = new List<float>();
			copy.m_carry = 0f;
		}

		#endregion
	}
}
