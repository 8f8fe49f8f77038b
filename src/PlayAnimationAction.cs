using UnityEngine;
using System.Collections;

/// <summary>
/// Plays an animation clip as a queue step. A skip shows the clip's last frame; when the queue
/// ends, the clip is kept or put back to its first frame as the persist flags say.
/// </summary>
[AddComponentMenu("")]
public class PlayAnimationAction : Action
{
	public Animation m_animation;
	public AnimationClip m_clip;
	public bool m_persistIfSkipped = true;
	public bool m_persistIfNotSkipped = true;

	public override string ActionName { get { return "Play Animation"; } }

	protected override IEnumerator _StartAction()
	{
		m_animation.clip = m_clip;
		m_animation.Play();
		while (m_animation.IsPlaying(m_clip.name) && !m_skipping)
		{
			yield return null;
		}
	}

	public override void SkipWhilePlaying()
	{
		base.SkipWhilePlaying();
		ShowLastFrame();
	}

	public override Coroutine Skip()
	{
		ShowLastFrame();
		return null;
	}

	private void ShowLastFrame()
	{
		m_animation.clip = m_clip;
		m_animation.Play();
		m_animation[m_clip.name].time = m_clip.length;
		m_animation.Sample();
		m_animation.Stop();
	}
}
