/// <summary>
/// Told by StateManager when a state variable it subscribed to is set.
/// </summary>
public interface IStateListener
{
	void OnStateChange();
}
