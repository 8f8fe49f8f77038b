/// <summary>
/// How an SFXController plays its clips: as effects, music or ambience.
/// </summary>
public enum AudioType
{
	SFX,
	BGM,
	AMB
}
