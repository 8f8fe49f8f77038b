using System.Collections;
using UnityEngine;

[AddComponentMenu("Activity/Jigsaw/Puzzle Piece")]
/// <summary>
/// One piece of a JigsawPuzzle.
/// </summary>
/// <remarks>
/// <para>Designer advice: A Jigsaw Puzzle operates differently from Jigsas. The basic puzzle drags each piece to its Goal Position, where as a Floating Puzzle focuses on snapping a given piece at the Goal Position to its neighbours (and thus its neighbours onto it).</para>
/// </remarks>
public class JigsawPiece : MonoBehaviour
{
    public InventoryItem m_item;
    public StateInt m_itemConsumedCountVar;
    
    /// <summary>
    /// Where the piece should go to
    /// </summary>
	[SerializeField]
	protected Vector2 m_goalPoint;
	
	/// <summary>
	/// Whether this piece is in play in the puzzle or not
	/// </summary>
    protected bool m_placed = false;
	protected bool m_locked = false;
	
	/// <summary>
	/// If this piece can join another, these are the pieces it may do so with.
	/// </summary>
	public JigsawPiece[] m_joinsWith = new JigsawPiece[0];

	/// <summary>
	/// The number of units away a piece will pick itself up
	/// </summary>
	protected float m_threshold = 24;

	/// <summary>
	/// The number of pieces that comprise this assembly, including the root
	/// </summary>
	protected int m_clusterSize = 1;

    #region Properties
    
    /// <summary>
    /// The (two dimensional, with z-offset) goal point
    /// </summary>
    /// <value>Relative to parent, otherwise absolute</value>
    public Vector2 GoalPoint 
    {
        // With a final piece parent, the goal is rotated and scaled by it but given relative to
        // its position, not absolute.
        get
        {
            if (ParentPuzzle.m_finalPieceParent != null)
            {
                Transform puzzleTransform = ParentPuzzle.m_finalPieceParent.transform;
                return puzzleTransform.TransformPoint(m_goalPoint) - puzzleTransform.position;
            }
            else
            {
                return m_goalPoint;
            }
        }
        protected set
        {
            m_goalPoint = value;
        }
    }

	/// <summary>
	/// Gets a value indicating whether this piece is in the right place absolutely
	/// </summary>
	/// <value><c>true</c> if this <see cref="JigsawPiece"/> is in the right place; otherwise, <c>false</c>.</value>
    public bool AbsoluteInPlace 
    { 
        get
        {
            // A cluster is placed absolutely only when its root is locked to itself.
            return ClusterRoot.LockedTo == ClusterRoot;
        }
    }
	
    /// <summary>
    /// Retreive for monitoring, set to enable/disable functionality
    /// </summary>
    /// <value><c>true</c> if this <see cref="JigsawPiece"/> is placed; otherwise, <c>false</c>.</value>
    /// <remarks>
    /// <para>Setting has the side effect of altering colliders and Z-value</para>
	/// <para>Setting to false is useful for placing a peice initially used for indicating when a subpuzzles has been completed</para>
    /// </remarks>
    public bool Placed
    {
        get
        {
            return m_placed;
        }
        set
        {
            m_placed = value;
            if (m_placed)
            {
                // Placing a piece moves it to the loose depth and resorts the pieces, with this
                // piece the newest by timestamp.
                transform.position = new Vector3(
                    transform.position.x, transform.position.y, ParentPuzzle.m_loosePieceZ);
                Layer.SetLayerRecursive(gameObject, Layer.GetDefault(gameObject));
				foreach( Renderer thing in gameObject.GetComponentsInChildren<Renderer>() )
					thing.enabled = true;
                Timestamp = Time.time;
                ParentPuzzle.SortPieces();
            }
            else
            {
                Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));
				foreach( Renderer thing in gameObject.GetComponentsInChildren<Renderer>() )
					thing.enabled = false;
            }
        }
    }

    /// <summary>
    /// The nearest cluster lock
    /// </summary>
    public JigsawPiece LockedTo {get;protected set;}

    /// <summary>
    /// The Jigsaw Puzzle of which this is a piece
    /// </summary>
    public JigsawPuzzle ParentPuzzle {get;set;}
	
	/// <summary>
	/// A timestamp used for sorting which pieces appear under or over other ones
	/// </summary>
	public float Timestamp{get;set;}
	
	/// <summary>
	/// If this piece joins other pieces
	/// </summary>
	public bool FloatingAssembly {get;set;}
	
	/// <summary>
	/// If this piece joins the puzzle
	/// </summary>
	public bool AbsoluteAssembly {get;set;}

	/// <summary>
	/// The order in which this piece appear (useful for reassembling a puzzle on startup)
	/// </summary>
	public int Index {get;set;}
	
	/// <summary>
	/// The unit which is the definitive parent of an assembly of pieces
	/// </summary>
	public JigsawPiece ClusterRoot
	{
		get
		{
			JigsawPiece root = this;
			// Following the lock chain to the root also reparents this piece under the root, so
			// reading the property can change the hierarchy.
			if( root.LockedTo != this && root.LockedTo != null )
				root = root.LockedTo.ClusterRoot;
			// Ensure the tree structure is correct as we move up the chain
			if( root != this && transform.parent != root.transform )
				transform.parent = root.transform;
			return root;
		}
	}
	
	/// <summary>
	/// The number of pieces in an assembly - only valid for an assembly root
	/// </summary>
	public int ClusterSize
	{
		get
		{
			return m_clusterSize;
		}
		set
		{
			m_clusterSize = value;
		}
	}
    
    #endregion
        
    /// <summary>
    /// Interface for considering if dragging on this piece is acceptable
    /// </summary>
    /// <param name="position">Mouse position.</param>
    /// <remarks>Pieces have associated Draggable components to perform the dragging.</remarks>
    public void OnInputDown(Vector2 position)
    {
        // Clusters already in their final place cannot be dragged.
        if( !AbsoluteInPlace )
			ParentPuzzle.Drag(this, position);
    }
    
	/// <summary>
	/// Part of the callstack for dragging
	/// </summary>
	/// <remarks>Pieces have associated Draggable components to perform the dragging.</remarks>
	public void OnDragEnded()
	{
		CheckProximity();
		ParentPuzzle.SortPieces();
	}
    
    /// <summary>
    /// Sets the goal position of this piece to coincide with where it currently is
    /// </summary>
    /// <remarks>
    /// <para>By default, pieces in a Jigsaw Puzzle are in their goal positions, this function allows to more intuitively set a piece's goal position.</para>
    /// </remarks>
    [ContextMenu("Anchor Goal Here")]
    public void SetGoalAtCurrent()
    {
		if( transform.parent == null )
		{
	        // The stored goal is in world units here and relative to the parent below, matching
	        // how GoalPoint is read.
	        GoalPoint = new Vector2(transform.position.x, transform.position.y);
		}
		else
		{
			// set the goal position relative to the parent puzzle
	        GoalPoint = transform.parent.InverseTransformPoint(transform.position)+transform.parent.position;
		}
    }
    
	public void CheckProximity()
    {
		if (FloatingAssembly)
		{
			// The proximity test requires an absolute positioning comparison, so it can ascertain distances between sub-puzzle goals
			bool change = false;
			for (int i = 0; i < m_joinsWith.Length; i++)
			{
				// Only placed neighbours are considered; hidden ones cannot join.
				if( m_joinsWith[ i ].Placed )
				{
						// Quirk of different transform methods and API here -- comparing the difference in the rest positions absolutely against the difference in the group local positions
						Vector2 dg = GoalPoint - m_joinsWith[i].GoalPoint;
						Vector2 dt = transform.position-m_joinsWith[i].transform.position;
						// Pieces join when their offset is within 24 units of the offset between
						// their goals.
						if ((dg - dt).magnitude < m_threshold)
						{
							// Lock this membership group to the neighbour's group
							JigsawPiece them = m_joinsWith[i].ClusterRoot;
							JigsawPiece us = ClusterRoot;
							// Pieces already in one cluster are skipped, so a size is not counted
							// twice.
							if (them != us)
							{ 
								us.LockTo(them); 
								change = true;
							}
						}
				}
			}

			if( change )
			{
				ParentPuzzle.CorrectPlacementSFX();
				ParentPuzzle.CheckCompleted();
			}
		}
		
		// Only the root of a cluster snaps to the goal, so the whole cluster moves together.
		if ( AbsoluteAssembly && ClusterRoot == this )
		{
			// When not assembled, simples - if this piece is near to its place, pop it in there
			if ((GoalPoint - new Vector2(transform.position.x, transform.position.y)).magnitude < m_threshold)
			{
				ParentPuzzle.CorrectPlacementSFX();
				LockTo(this);
				ParentPuzzle.CheckCompleted();
			}
		}
    }

	/// <summary>
	/// Makes this unit's position equal its goal position.
	/// </summary>
	public void MoveToGoalPoint()
	{
		transform.position = new Vector3(GoalPoint.x, GoalPoint.y, transform.position.z);
	}
	
	/// <summary>
	/// Treat this unit as locked to another by matching positions and adjusting membership-based attributes, then ascribing it to the same lock group
	/// </summary>
	/// <param name="jp">The unit to which this one will be locked</param>
	public void LockTo(JigsawPiece jp)
	{
		if ( jp == this )
		{
			MoveToGoalPoint();
		}
		else if ( jp != null )
		{					
			// Locking always joins the target's root, so clusters stay one level deep.
			jp = jp.ClusterRoot;
			
			// count up on new root parent
			jp.ClusterSize += ClusterSize;
			
			// using the later timestamp for migrating pieces so that they are consistent when clicked since they are inseparable, but take the back-most placement when assembled into a floating piece.
			// (to remove some flicker)
			
			jp.Timestamp = Mathf.Max( Timestamp, jp.Timestamp );
			transform.parent = jp.transform;
			// The piece keeps the same offset from the root as their goals have.
			transform.position = jp.transform.position+(Vector3)(GoalPoint-jp.GoalPoint);
		}
		LockedTo = jp;
	}

	/// <summary>
	/// Launch the coroutine that moves a piece to its goal point visibly
	/// </summary>
	/// <returns>The coroutine</returns>
	public Coroutine FlyToGoalPoint()
	{
	    return StartCoroutine( FlyToGoalPointCoroutine() );
	}
	
	protected IEnumerator FlyToGoalPointCoroutine()
	{
		Vector3 start = transform.position;
		Vector3 end = new Vector3(GoalPoint.x, GoalPoint.y, transform.position.z);
		float t = 0;
		// The flight takes about one second at any frame rate; the last step lands exactly through
		// LockTo.
		while( t < 1.0f )
		{
			transform.position = Vector3.Lerp(start,end,t);
			yield return 0;
			t += Time.deltaTime;
		}
		LockTo(this);
		ParentPuzzle.SaveState();
	}
}
