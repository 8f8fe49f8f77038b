/*
 * Describes one slot on the door board by a fixed id, a fixed position and the slots it connects
 * to, and tracks whether a token currently occupies it.
 */
using UnityEngine;

public class HouseDoorSlot : MonoBehaviour 
{
	[SerializeField]
	private int							m_id;
	[SerializeField]
	private HouseDoorSlot[]				m_connectorSlots;
	private bool						m_isOccupied = false;
	[SerializeField]
	private float						m_xPos;
	[SerializeField]
	private float						m_yPos;
	
	public int		Id
	{
		get {return m_id;}
		// The setter ignores its value, so the id comes only from the serialized field.
		set {}
	}
	
	public bool		IsOccupied
	{
		get {return m_isOccupied;}
		set {m_isOccupied = value;}
	}
	
	public bool		HasFreeConnector()
	{
		foreach (HouseDoorSlot slot in m_connectorSlots)
		{
			if (!slot.IsOccupied)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the first unoccupied connected slot in array order, or -1 when all are taken or none
	/// are listed.
	/// </summary>
	public int		GetFreeConnectorId()
	{
		foreach (HouseDoorSlot slot in m_connectorSlots)
		{
			if (!slot.IsOccupied)
			{
				return slot.Id;
			}
		}
		return -1;
	}
	
	public Vector3	GetPos()
	{
		// Z is fixed at -50 for every slot.
		return new Vector3(m_xPos, m_yPos, -50.0f);
	}
	
	private void Start() 
	{
	}
	
	private void Update() 
	{
	}
}
