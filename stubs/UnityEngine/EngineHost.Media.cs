// Stand-in for the Unity engine (UnityEngine), which cannot be had here. NOT Unity API: the host's
// side of the media part: it makes the clips and movies whose art (curves, footage) is missing.

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>
		/// An animation clip of that name and length in seconds, with the Default wrap mode.
		/// </summary>
		public static AnimationClip CreateAnimationClip(string name, float length)
		{
			return CreateAnimationClip(name, length, WrapMode.Default);
		}

		/// <summary>
		/// An animation clip of that name, length in seconds and wrap mode.
		/// </summary>
		public static AnimationClip CreateAnimationClip(string name, float length, WrapMode wrapMode)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.m_length = length;
			clip.wrapMode = wrapMode;
			return clip;
		}

		/// <summary>
		/// A movie texture of that name that plays for duration seconds of game time.
		/// </summary>
		public static MovieTexture CreateMovieTexture(string name, float duration)
		{
			MovieTexture movie = new MovieTexture();
			movie.name = name;
			movie.m_duration = duration;
			return movie;
		}
	}
}
