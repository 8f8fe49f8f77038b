/// <summary>
/// An info entry tied to one of a MetaState's states by the state's id.
/// </summary>
public interface IMetaStateLinked
{
	int StateID { get; set; }
}
