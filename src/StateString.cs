/*
 * A text state variable saved as it stands; every set, load or reset notifies subscribers.
 */
using UnityEngine;

public class StateString : StateVariable
{
	/// <summary>
	/// Empty, like Reset, until set or loaded.
	/// </summary>
	protected string m_value = string.Empty;

	public string Value
	{
		get { return m_value; }
		set
		{
			m_value = value;
			StateManager.NotifySubscribers(this);
		}
	}

	public override string Serialize()
	{
		return m_value;
	}

	public override void Deserialize(string s)
	{
		Value = s;
	}

	public override void Reset()
	{
		Value = string.Empty;
	}
}
