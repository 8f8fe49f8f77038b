using UnityEngine;

public class StateChangeButtonWithFlags : StateChangeButton
{
	[SerializeField]
	protected bool m_showOnDesktop;

	[SerializeField]
	protected bool m_showOnIOS;

	[SerializeField]
	protected bool m_showOnAndroid;

    [SerializeField]
    protected bool m_BFGOnly; //only show this button if the BFG library is enabled

	/// <summary>
	/// Replaces the base registration. The button is added only when m_showOnDesktop is set and, if
	/// m_BFGOnly is set, the library is enabled. The iOS and Android flags are not read here.
	/// </summary>
	protected override void Awake()
	{
        if (m_showOnDesktop) {
            if(m_BFGOnly==false || BFGLibSettings.EnableBFGLib){		
		        m_menu.menu.AddButton(Button, m_menu.drawOrder);
		    }
		}
	}
}
