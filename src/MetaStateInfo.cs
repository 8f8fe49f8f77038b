/// <summary>
/// One state of a MetaState: its id, which the controlled components' info entries keep, and the
/// state variables that must all check true for it to be enabled (none: always enabled).
/// </summary>
[System.Serializable]
public class MetaStateInfo
{
	public int id;
	public StateVariableChecker[] m_statevars = new StateVariableChecker[0];

	public bool Enabled
	{
		get
		{
			foreach (StateVariableChecker checker in m_statevars)
			{
				if (checker.Check() == false)
				{
					return false;
				}
			}

			return true;
		}
	}
}
