using System;
using System.Collections.Generic;
using UnityEngine;

public class SystemGUIMenu : SystemGUIModule
{
	public delegate void MenuButtonDrawFunction();
	
	/// <summary>
	/// One registered button: its draw callback and the key it is sorted by.
	/// </summary>
	protected struct MenuButtonInfo
	{
		public MenuButtonDrawFunction drawFunction;
		public float drawOrder;
		
		public MenuButtonInfo(MenuButtonDrawFunction drawFunction, float drawOrder)
		{
			this.drawFunction = drawFunction;
			this.drawOrder = drawOrder;
		}
	}

	[SerializeField]
	protected string m_menuName;
	
	[SerializeField]
	protected ScriptableRect m_area;

	[SerializeField]
	protected bool m_fillFromBottom;


	protected List<MenuButtonInfo> m_buttons = new List<MenuButtonInfo>();
	
	
	/// <summary>
	/// The menu draws in the state whose name matches m_menuName.
	/// </summary>
	public override string[] ActiveModes
	{
		get{ return new string[] {m_menuName}; }
	}


	public override void DrawGUI()
	{
		// set up an area under which everything else will be hung
		GUILayout.BeginArea(m_area);

		if(m_fillFromBottom)
		{
			// Flexible space before the buttons pushes them to the bottom of the area.
			GUILayout.FlexibleSpace();
		}

		// draw our buttons
		foreach(MenuButtonInfo i in m_buttons)
		{
			i.drawFunction();
		}

		GUILayout.EndArea();
	}


	// the general "add a button" signup function
	public virtual void AddButton(MenuButtonDrawFunction func, float drawOrder)
	{
		int insertIndex = 0;
		
		for(int ind = 0; ind < m_buttons.Count; ind++)
		{
			if(drawOrder < m_buttons[ind].drawOrder)
			{
				break;
			}
			else
			{
				insertIndex = ind + 1;
			}
		}
		
		m_buttons.Insert(insertIndex, new MenuButtonInfo(func, drawOrder));
	}
}


// a helper class for putting SystemGUIMenus in the inspector
[Serializable]
public class SystemGUIMenuSignup
{
	public SystemGUIMenu menu;
	public float drawOrder;
}
