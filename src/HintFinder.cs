/*
 * Picks the current hint target. This is the challenge registered for the player's current
 * location or, when there is none, a generated challenge whose object name points at the next node
 * on an A* path from the current location to the EndGame node. Results live in static fields that
 * are read through CurrentChallenge and CurrentIsFree. The world map that the path search reads is
 * loaded once, by the first instance's Awake.
 */
using UnityEngine;


public class HintFinder : MonoBehaviour
{
	#region Static

	private static AStar			m_astar = new AStar();
	private static WorldNode		m_goalNode;
	private static WorldNode		m_startNode;
	
	protected static ChallengeNode	m_currentChallengeNode;
	protected static bool			m_currentChallengeNodeFree;
	
	#endregion Static

	public static ChallengeNode CurrentChallenge
	{
		get { return m_currentChallengeNode; }
	}
	
	public static bool CurrentIsFree
	{
		get { return m_currentChallengeNodeFree; }
	}
	
	public static void InitNextChallengeNode()
	{
		m_currentChallengeNode = ChallengeGraph.GetChallengeForLocation( StateManager.CurrentLocationVar().Value );
		if ( m_currentChallengeNode == null )
		{
	    	Debug.Log( "Looking For Path\nCurrent Location: " + StateManager.CurrentLocationVar().Value );		
	    	m_startNode = WorldMap.GetNode( StateManager.CurrentLocationVar().Value );
			m_goalNode = WorldMap.GetNode( "EndGame" );
			m_startNode.GoalNode = m_goalNode;
			m_astar.FindPath( m_startNode, m_goalNode );

			ChallengeNode cn = new ChallengeNode( "PathCN" );
			cn.Location = StateManager.CurrentLocationVar().Value;
			cn.HintKey = " ";
			cn.TaskKey = " ";
			
			// The object name comes from the second solution entry, so a solution of [Hall,
			// Library, EndGame] gives hint-Library. With fewer than two entries, ObjectName stays
			// unset.
			if( m_astar.Solution.Count >= 2 )
			{
				cn.ObjectName = "hint-" + ((WorldNode)m_astar.Solution[1]).name;
			}
			else
		    {
				Debug.Log( "Couldn't Find Next Location" );
		    }
			m_currentChallengeNode = cn;
			m_currentChallengeNodeFree = true;
		}
		else
		{
			m_currentChallengeNodeFree = false;
		}
		
		Debug.Log( "Next Hint: " + CurrentChallenge.Name + " Loc: " + CurrentChallenge.Location + " Obj: " + CurrentChallenge.ObjectName );
	}
	
	#region Unity

    protected static HintFinder s_instance = null;    

    protected void Awake()
    {
        if( s_instance == null )
        {
            s_instance = this;  
			WorldMap.Load( "TextAssets/map.xml" );
        }
        else
        {
            Debug.LogError( "HintFinder instance already exists", this.gameObject ); 
        }
    }
	
	#endregion Unity
}
