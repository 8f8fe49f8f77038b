using UnityEngine;
using System.Collections;

/// <summary>
/// Open puppet box action.
/// Plays the puppet box open animation, then opens the puppet box.
/// </summary>
public class OpenPuppetBoxAction : Action 
{
	public override string    ActionName   { get { return "Open Puppet Box"; } }
	
	protected override IEnumerator _StartAction()
	{
		// Waits for the length returned by the open animation before marking the box open.
		yield return new WaitForSeconds( PuppetBoxButton.PlayOpenAnimation () );
		PuppetBox.Open = true;
	}
	
	/// <summary>
	/// Skipping opens the box at once without the animation.
	/// </summary>
	public override Coroutine Skip()     { 
		PuppetBox.Open = true;
		return null; 
	}
}
