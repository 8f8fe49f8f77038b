/*
 * Calls the registered button draw functions, in draw order, inside a flexible centered box.
 */
using UnityEngine;

public class SystemGUIFlexBoxMenu : SystemGUIMenu
{
	public override void DrawGUI()
	{
		SystemGUI.StartFlexibleCenteredBox(m_area.width);

		// draw our buttons
		foreach(MenuButtonInfo i in m_buttons)
		{
			i.drawFunction();
		}

		SystemGUI.EndFlexibleCenteredBox();
	}
	
}
