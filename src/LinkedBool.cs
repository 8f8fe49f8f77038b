/// <summary>
/// A flag per meta state.
/// </summary>
[System.Serializable]
public class LinkedBool : IMetaStateLinked
{
	public int msiID;
	public bool val;

	public int StateID
	{
		get { return msiID; }
		set { msiID = value; }
	}
}
