/// <summary>
/// Told to go back to its defaults before a profile's data is loaded.
/// </summary>
public interface IProfileDependent
{
	void ProfileReset();
}
