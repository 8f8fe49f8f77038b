/*
 * Base for GUI screens: names their active modes and draws them.
 */
using UnityEngine;

public abstract class SystemGUIModule : MonoBehaviour
{
	public abstract string[] ActiveModes
	{
		get;
	}


	public abstract void DrawGUI();
}
