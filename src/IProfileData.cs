/// <summary>
/// Data saved with each profile, as a file of lines named FileName in the profile's folder.
/// </summary>
public interface IProfileData
{
	string FileName
	{
		get;
	}

	string[] SaveToStrings();

	void LoadFromStrings(string[] strings);
}
