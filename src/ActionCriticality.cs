/// <summary>
/// What an action does to its queue's criticality, in rising order: a removing action outranks
/// a requiring one.
/// </summary>
public enum ActionCriticality
{
	NONE,
	REQUIRES,
	REMOVES
}
