using UnityEngine;

/// <summary>
/// The settings that belong to no profile (the volumes and the window mode), kept in PlayerPrefs.
/// </summary>
public static class GameSettings
{
	private const string kSFXVolumeKey = "SFXVolume";
	private const string kAmbVolumeKey = "AmbVolume";
	private const string kBGMVolumeKey = "BGMVolume";
	private const string kVoiceVolumeKey = "VoiceVolume";
	private const string kFullScreenKey = "FullScreen";

	public static void SaveSettings()
	{
		PlayerPrefs.SetFloat(kSFXVolumeKey, AudioManager.SFXVolume);
		PlayerPrefs.SetFloat(kAmbVolumeKey, AudioManager.AmbVolume);
		PlayerPrefs.SetFloat(kBGMVolumeKey, AudioManager.BGMVolume);
		PlayerPrefs.SetFloat(kVoiceVolumeKey, AudioManager.VoiceVolume);
		PlayerPrefs.SetInt(kFullScreenKey, Screen.fullScreen ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Puts the saved settings in force; those never saved keep their defaults.
	/// </summary>
	public static void LoadSettings()
	{
		AudioManager.SFXVolume = PlayerPrefs.GetFloat(kSFXVolumeKey, AudioManager.SFXVolume);
		AudioManager.AmbVolume = PlayerPrefs.GetFloat(kAmbVolumeKey, AudioManager.AmbVolume);
		AudioManager.BGMVolume = PlayerPrefs.GetFloat(kBGMVolumeKey, AudioManager.BGMVolume);
		AudioManager.VoiceVolume = PlayerPrefs.GetFloat(kVoiceVolumeKey, AudioManager.VoiceVolume);
		Screen.fullScreen = PlayerPrefs.GetInt(kFullScreenKey, Screen.fullScreen ? 1 : 0) == 1;
	}
}
