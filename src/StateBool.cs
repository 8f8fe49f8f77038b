/*
 * A true/false state variable; each set, loads and resets included, notifies subscribers.
 */
using UnityEngine;

public class StateBool : StateVariable
{
	protected bool m_value;

	public bool Value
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
		return m_value.ToString();
	}

	public override void Deserialize(string s)
	{
		// Throws on text other than true or false, in any case.
		Value = bool.Parse(s);
	}

	public override void Reset()
	{
		Value = false;
	}
}
