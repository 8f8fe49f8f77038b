using UnityEngine;

[RequireComponent(typeof(Draggable))]
[AddComponentMenu("Activity/Jigsaw/Dragging Manager")]

/// <summary>
/// An intermediary mechanism for dragging Jigsaw and Floating pieces in the parent puzzle.
/// </summary>
/// <remarks>
/// <para>Level designers should put this behaviour onto the piece to be dragged, and set the pieces beneath it as children to move with it together</para>
/// </remarks>
public class JigsawPieceDragger : MonoBehaviour
{
	/// <summary>
	/// The puzzle containing this set of moveable pieces
	/// </summary>
	public JigsawPuzzle ParentPuzzle
	{
		get;
		set;
	}
	
	/// <summary>
	/// Finish dragging, and manage the ongoing relationship in Unity and in the puzzle
	/// </summary>
	public void OnDragEnded()
	{
		// Check the positions of the affected subparts
		foreach( JigsawPiece part in GetComponentsInChildren<JigsawPiece>() )
			part.OnDragEnded();
		
		// Reset childhood to externalise these subparts in the scene hierarchy
		transform.DetachChildren();
		ParentPuzzle.SortPieces();
		ParentPuzzle.SaveState();
	}
}
