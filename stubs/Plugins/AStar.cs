// Stand-in for the A* path-search library's search (see AStarNode.cs), which cannot be had here;
// written from its caller (HintFinder.cs): FindPath leaves in Solution the nodes from the start
// to the goal, or nothing when the goal cannot be reached.
using System.Collections.Generic;

public class AStar
{
	private List<AStarNode> m_solution = new List<AStarNode>();

	public List<AStarNode> Solution
	{
		get { return m_solution; }
	}

	public void FindPath(AStarNode AStartNode, AStarNode AGoalNode)
	{
		m_solution = new List<AStarNode>();
		List<AStarNode> open = new List<AStarNode>();
		List<AStarNode> closed = new List<AStarNode>();
		List<AStarNode> successors = new List<AStarNode>();

		AStartNode.Calculate();
		open.Add(AStartNode);
		while (open.Count > 0)
		{
			// The greatest node is the cheapest (see AStarNode.CompareTo).
			AStarNode node = open[0];
			foreach (AStarNode candidate in open)
			{
				if (candidate.CompareTo(node) > 0)
				{
					node = candidate;
				}
			}

			open.Remove(node);
			if (node.IsSameState(AGoalNode))
			{
				for (AStarNode step = node; step != null; step = step.Parent)
				{
					m_solution.Insert(0, step);
				}

				return;
			}

			closed.Add(node);
			node.GetSuccessors(successors);
			foreach (AStarNode successor in successors)
			{
				successor.Calculate();
				if (!Cheaper(successor, open) || !Cheaper(successor, closed))
				{
					continue;
				}

				open.Add(successor);
			}
		}
	}

	/// <summary>
	/// True when no node of the list stands for the same state at a cost as low; a dearer one is
	/// dropped from it.
	/// </summary>
	private static bool Cheaper(AStarNode node, List<AStarNode> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].IsSameState(node))
			{
				if (list[i].Cost <= node.Cost)
				{
					return false;
				}

				list.RemoveAt(i);
				return true;
			}
		}

		return true;
	}
}
