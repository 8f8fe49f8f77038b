using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a SpriteSequence on its Sprite, one frame every m_secondsPerFrame, each frame fading in
/// over m_fadingFactor of a frame's time; m_useOffsets moves the object to each frame's offset.
/// It rests on the last frame, or starts over when looping, unless it is synced to an animation
/// clip: then whoever watches the clip starts it again.
/// </summary>
[RequireComponent(typeof(Sprite))]
[AddComponentMenu("Sprites/Sprite Animation")]
public class SpriteAnimation : MonoBehaviour
{
	public SpriteSequence m_sequence;
	public float m_secondsPerFrame = 0.1f;
	public float m_fadingFactor;
	public Animation m_syncAnim;
	public AnimationClip m_syncClip;
	public bool m_loop;
	public bool m_useOffsets;

	protected int m_playID;

	/// <summary>
	/// Seconds from the first frame to the end of the last.
	/// </summary>
	public float Duration
	{
		get { return m_sequence != null ? m_sequence.sprites.Length * m_secondsPerFrame : 0f; }
	}

	/// <summary>
	/// Starts the sequence from its first frame.
	/// </summary>
	public void Play()
	{
		Stop();
		if (m_sequence != null && m_sequence.sprites.Length > 0)
		{
			StartCoroutine(_Play(m_playID));
		}
	}

	/// <summary>
	/// Stops on the frame shown.
	/// </summary>
	public void Stop()
	{
		m_playID++;
	}

	private IEnumerator _Play(int id)
	{
		Sprite sprite = GetComponent<Sprite>();
		for (int frame = 0; id == m_playID; frame++)
		{
			if (frame == m_sequence.sprites.Length)
			{
				if (!m_loop || m_syncClip != null)
				{
					yield break;
				}

				frame = 0;
			}

			if (m_fadingFactor > 0f)
			{
				sprite.FadeToSpriteUV(m_sequence.sprites[frame], m_fadingFactor * m_secondsPerFrame);
			}
			else
			{
				sprite.SetSpriteUV(m_sequence.sprites[frame]);
			}

			if (m_useOffsets && frame < m_sequence.offsets.Length)
			{
				transform.localPosition = new Vector3(m_sequence.offsets[frame].x, m_sequence.offsets[frame].y, transform.localPosition.z);
			}

			yield return new WaitForSeconds(m_secondsPerFrame);
		}
	}
}
