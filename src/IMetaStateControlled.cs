/// <summary>
/// A component whose look or sound follows the MetaState up its transform chain: it keeps an info
/// entry per state and is told when the state changes.
/// </summary>
public interface IMetaStateControlled
{
	void OnMetaStateChange();

	/// <summary>
	/// Brings the info entries in step with the controller's states (MetaState.StandardSync).
	/// </summary>
	void SyncToMetaState();
}
