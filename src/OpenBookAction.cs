using UnityEngine;
using System.Collections;

/// <summary>
/// Open book action.
/// Opens the book at the most recent journal entry.
/// </summary>
[AddComponentMenu("")]
public class OpenBookAction : Action 
{
	public override string    ActionName   { get { return "Open Book"; } }
	
	
	protected override IEnumerator _StartAction()
	{
		// The book is opened before jumping to the entry.
		Book.Open = true;
		Book.ShowMostRecentJournalEntry();
		yield break;
	}
	
	public override Coroutine Skip()     { 
		Book.Open = true;
		Book.ShowMostRecentJournalEntry(); 
		return null; 
	}
}
