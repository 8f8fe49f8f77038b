using System;
using UnityEngine;

/// <summary>
/// Checks a state variable against the value wanted of it, as the variable saves it; a checker
/// made for a StateBool wants it true.
/// </summary>
[Serializable]
public class StateVariableChecker
{
	public StateVariable m_variable;
	public string m_value = "True";

	/// <summary>
	/// For the XML reader (the world map's metastates).
	/// </summary>
	public StateVariableChecker()
	{
	}

	public StateVariableChecker(StateVariable v)
	{
		m_variable = v;
	}

	public bool Check()
	{
		return string.Equals(m_variable.Serialize(), m_value, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// The variable whose changes can change the check.
	/// </summary>
	public StateVariable Relevant()
	{
		return m_variable;
	}
}
