using UnityEngine;

/// <summary>
/// This plays a snippet of audio.
/// </summary>
[AddComponentMenu("")]
public class JournalAudio : MonoBehaviour
{
	public SubtitledAudio m_audio;

	private void Start()
	{
        // Subtitles play once on Start but halt on every disable, so re-enabling does not replay
        // them.
        Subtitles.PlaySubtitle( m_audio );
	}

    private void OnDisable()
    {
        Subtitles.HaltSubtitle();
    }
}
