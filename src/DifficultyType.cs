/// <summary>
/// The three difficulty choices, in declared order: Casual, Advanced, Custom.
/// </summary>
public enum DifficultyType
{
	Casual,
	Advanced,
	Custom
}
