using UnityEngine;

/// <summary>
/// Plays a subtitled clip: the voice at the voice volume, and each line shown from its start to
/// its end time (game time since the start), at the top or the bottom of the screen. Playing lasts
/// until the clip and the last line are over. The scene's Subtitles object draws the lines.
/// </summary>
[AddComponentMenu("GUI/Subtitles")]
public class Subtitles : MonoBehaviour
{
	private const float kLineHeight = 60f;

	private static SubtitledAudio s_audio;
	private static AudioSource s_voice;
	private static float s_startTime;
	// How long the playing clip and its lines last, counted when it starts.
	private static float s_length;

	public static bool IsPlaying
	{
		get { return s_audio != null && Time.time - s_startTime < s_length; }
	}

	/// <summary>
	/// Plays the clip and its lines, in place of any playing.
	/// </summary>
	public static void PlaySubtitle(SubtitledAudio audio)
	{
		HaltSubtitle();
		s_audio = audio;
		s_startTime = Time.time;
		s_length = audio != null ? Length(audio) : 0f;
		if (audio != null && audio.clip != null)
		{
			s_voice = AudioManager.PlayVoice(audio.clip);
		}
	}

	public static void HaltSubtitle()
	{
		if (s_voice)
		{
			s_voice.Stop();
			Destroy(s_voice.gameObject);
		}

		s_voice = null;
		s_audio = null;
	}

	private static float Length(SubtitledAudio audio)
	{
		float length = audio.clip != null ? audio.clip.length : 0f;
		if (audio.lines != null)
		{
			foreach (SubtitleLine line in audio.lines)
			{
				length = Mathf.Max(length, line.endTime);
			}
		}

		return length;
	}

	protected void OnGUI()
	{
		if (!IsPlaying || s_audio.lines == null)
		{
			return;
		}

		float time = Time.time - s_startTime;
		foreach (SubtitleLine line in s_audio.lines)
		{
			if (time >= line.startTime && time < line.endTime)
			{
				float y = line.position == SubtitlePosition.Top ? 0f : Screen.height - kLineHeight;
				GUI.Label(new Rect(0f, y, Screen.width, kLineHeight), LocalText.Get(line.text));
			}
		}
	}
}
