// Stand-in for the A* path-search library the game's world map builds on (a node base class and
// the search, AStar.cs), which cannot be had here; written from its callers (MapReader.cs,
// HintFinder.cs). A node knows its parent on the path, the goal, the cost so far and an estimate
// of the cost left; subclasses give the successors and what counts as the same state.
using System;
using System.Collections.Generic;

public abstract class AStarNode : IComparable
{
	private AStarNode m_parent;
	private AStarNode m_goalNode;
	private double m_cost;
	private double m_goalEstimate;

	public AStarNode()
	{
	}

	public AStarNode(AStarNode AParent, AStarNode AGoalNode, double ACost)
	{
		m_parent = AParent;
		m_goalNode = AGoalNode;
		m_cost = ACost;
	}

	public AStarNode Parent
	{
		get { return m_parent; }
		set { m_parent = value; }
	}

	public AStarNode GoalNode
	{
		get { return m_goalNode; }
		set { m_goalNode = value; }
	}

	public double Cost
	{
		get { return m_cost; }
		set { m_cost = value; }
	}

	public double GoalEstimate
	{
		get { return m_goalEstimate; }
		set { m_goalEstimate = value; }
	}

	public double TotalCost
	{
		get { return m_cost + m_goalEstimate; }
	}

	public virtual bool IsSameState(AStarNode ANode)
	{
		return ReferenceEquals(this, ANode);
	}

	/// <summary>
	/// Sets GoalEstimate.
	/// </summary>
	public virtual void Calculate()
	{
		m_goalEstimate = 0;
	}

	public virtual void GetSuccessors(List<AStarNode> ASuccessors)
	{
		ASuccessors.Clear();
	}

	public virtual void PrintNodeInfo()
	{
	}

	/// <summary>
	/// The cheaper node compares as greater: the search takes the greatest open node next.
	/// </summary>
	public virtual int CompareTo(object obj)
	{
		return ((AStarNode)obj).TotalCost.CompareTo(TotalCost);
	}
}
