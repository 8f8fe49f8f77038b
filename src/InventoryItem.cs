using UnityEngine;

/// <summary>
/// An item the player can own and use (an asset). It is owned while one of its enablers is set
/// (an item of several pieces has one enabler a piece) and used once one of its disablers is set,
/// or once its used-pieces ints reach the pieces it seeks.
/// </summary>
public class InventoryItem : ScriptableObject
{
	/// <summary>
	/// The name's text key.
	/// </summary>
	public string m_name;
	public SpriteUV m_icon;
	public SpriteUV m_largeIcon;

	public StateBool[] m_enablers = new StateBool[0];
	public StateBool[] m_disablers = new StateBool[0];
	/// <summary>
	/// How many pieces the item seeks, and how many of them have been used, side by side.
	/// </summary>
	public StateInt[] m_intSeekers = new StateInt[0];
	public StateInt[] m_intDisablers = new StateInt[0];

	/// <summary>
	/// The pieces held: the enablers set.
	/// </summary>
	public int Quantity
	{
		get
		{
			int quantity = 0;
			foreach (StateBool enabler in m_enablers)
			{
				if (enabler.Value)
				{
					quantity++;
				}
			}

			return quantity;
		}
	}

	/// <summary>
	/// The pieces sought.
	/// </summary>
	public int Seeking
	{
		get
		{
			int seeking = 0;
			foreach (StateInt seeker in m_intSeekers)
			{
				seeking += seeker.Value;
			}

			return seeking;
		}
	}

	public bool Used
	{
		get
		{
			foreach (StateBool disabler in m_disablers)
			{
				if (disabler.Value)
				{
					return true;
				}
			}

			for (int i = 0; i < m_intDisablers.Length; i++)
			{
				if (m_intSeekers[i].Value > 0 && m_intDisablers[i].Value >= m_intSeekers[i].Value)
				{
					return true;
				}
			}

			return false;
		}
	}
}
