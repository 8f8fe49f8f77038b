using UnityEngine;

/// <summary>
/// Marks a part of the GUI that shows only when its option is on.
/// </summary>
public class OptionControlled : MonoBehaviour
{
	[SerializeField]
	protected OptionBool m_option;

	public bool Enabled
	{
		get { return m_option.Value; }
	}
}
