/*
 * An integer state variable saved as decimal text; every set, load or reset notifies subscribers.
 */
using UnityEngine;

public class StateInt : StateVariable
{
	protected int m_value;

	public int Value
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
		// Non-numeric or out-of-range text throws.
		Value = int.Parse(s);
	}

	public override void Reset()
	{
		Value = 0;
	}
}
