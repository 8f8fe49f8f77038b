/// <summary>
/// Told by DifficultyManager whenever a difficulty setting changes.
/// </summary>
public interface IDifficultyListener
{
	void DifficultyChanged();
}
