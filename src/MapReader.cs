/*
 * Reads the world map from an XML text resource into one shared WorldMap and serves its nodes to
 * an A* search. Each WorldNode holds grid coordinates and named paths. The search expands a node
 * by looking up each open path's target by name in the loaded map and building a child node one
 * step costlier. Whether a path is open depends on its metastates, and each metastate is enabled
 * only while all of its named state variables check true. Load must run before GetNode or any
 * expansion, because both read the shared static instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("world")]
public class WorldMap
{
    #region Generic Map Methods

    //Single Instance of World Description
    public static WorldMap s_instance = null;

    //Map Data
    [XmlArray("map")]
    [XmlArrayItem("node")]
    public List<WorldNode> m_nodes;

    /// <summary>
    /// Reads the resource named map, deserializes it under the world root element, and replaces the
    /// shared instance that GetNode and Map return.
    /// </summary>
    public static void Load(string path)
    {
        //Load the XML Data
        TextAsset textAsset = Resources.Load("map") as TextAsset;
        XmlSerializer serializer = new XmlSerializer(typeof(WorldMap));
        s_instance = serializer.Deserialize(new StringReader(textAsset.text)) as WorldMap;
    }

    /// <summary>
    /// Linear search by exact, case-sensitive name. It returns the first match, or null when
    /// nothing is loaded or no node has that name.
    /// </summary>
    public static WorldNode GetNode(string Name)
    {
        if (s_instance == null)
            return null;

        foreach (WorldNode node in s_instance.m_nodes)
        {
            if (node.name == Name)
            {
                return node;
            }
        }

        return null;
    }

    public static WorldMap Map
    {
        get { return s_instance; }
    }
    #endregion
}

[XmlType("node")]
public class WorldNode : AStarNode
{
    //Map Relative information
    [XmlAttribute("name")]
    public string name = null;

    [XmlAttribute("x")]
    public int x;

    [XmlAttribute("y")]
    public int y;

    [XmlArray("paths")]
    [XmlArrayItem("path")]
    public List<WorldPath> m_paths;

    public WorldNode() : base()
    {
    }

    public WorldNode(AStarNode AParent, AStarNode AGoalNode, double ACost, int AX, int AY)
        : base(AParent, AGoalNode, ACost)
    {
        x = AX;
        y = AY;
    }

    /// <summary>
    /// Each open path becomes a child node. The child copies the coordinates, name and paths of the
    /// map node with that name, has this node as parent, shares the goal, and costs one more per
    /// step whatever the distance. A child equal to this node's parent is skipped so the search
    /// does not step straight back.
    /// </summary>
    private void AddSuccessor(List<AStarNode> ASuccessors)
    {
        Debug.Log("Available Paths: " + m_paths.Count);

        for (int i = 0; i < m_paths.Count; i++)
        {
            //First check if this path is open;
            if (m_paths[i].PathIsOpen == true)
            {
                WorldNode nextNode = WorldMap.GetNode(m_paths[i].name);

                WorldNode newNode = new WorldNode(this, GoalNode, Cost + 1, nextNode.x, nextNode.y);
                newNode.name = nextNode.name;
                newNode.m_paths = nextNode.m_paths;

                if (Parent != null)
                    Parent.PrintNodeInfo();
                this.PrintNodeInfo();
                newNode.PrintNodeInfo();

                if (newNode.IsSameState(Parent) == false)
                    ASuccessors.Add(newNode);
            }
        }
    }

    #region AStar Override Methods
    /// <summary>
    /// Nodes match by name, compared case-insensitively; coordinates are not compared. A null node
    /// never matches, so a node with no parent keeps every neighbour as a successor.
    /// </summary>
    public override bool IsSameState(AStarNode ANode)
    {
        //Check to see if the two are at the same coords
        if (ANode == null)
        {
            Debug.Log("Node is Null");
            return false;
        }

        Debug.Log(((WorldNode)ANode).name + " = " + name + " ? " + (string.Compare(((WorldNode)ANode).name, name, true) == 0));

        return string.Compare(((WorldNode)ANode).name, name, true) == 0;
    }

    public override void Calculate()
    {
        //Calculates the Euclidian distance estimate to the goal state
        if (GoalNode != null)
        {
            // The heuristic is straight-line distance to the goal. For example, a node at (3, 4)
            // with the goal at (0, 0) gets sqrt(9 + 16) = 5.
            double dx = x - ((WorldNode)GoalNode).x;
            double dy = y - ((WorldNode)GoalNode).y;

            GoalEstimate = Mathf.Sqrt((float)(dx * dx + dy * dy));
        }
        else
        {
            GoalEstimate = 0;
        }
    }

    public override void GetSuccessors(List<AStarNode> ASuccessors)
    {
        //This method gets all the successors of a state.
        ASuccessors.Clear();

        AddSuccessor(ASuccessors);
    }

    public override void PrintNodeInfo()
    {
        string pathInfo = string.Empty;
        foreach (WorldPath path in m_paths)
        {
            pathInfo = pathInfo + "Path: " + path.name + "\n";

            //Get states in order of highest priority
            for (int i = path.m_metastates.Count - 1; i >= 0; i--)
            {
                // Reading Enabled here builds the state variable checkers when needed, so the
                // m_statevars read below has one entry per name.
                pathInfo = pathInfo + "  Metastate: " + path.m_metastates[i].index + " (" + path.m_metastates[i].locked + ") Enabled: " + path.m_metastates[i].Enabled + "\n";
                for (int j = 0; j < path.m_metastates[i].m_statevarsnames.Count; j++)
                {
                    pathInfo = pathInfo + "    StateVar: " + path.m_metastates[i].m_statevarsnames[j] + " > " + path.m_metastates[i].m_statevars[j].Check() + "\n";
                }
            }
        }

        string parent = "null";
        if (Parent != null)
            parent = ((WorldNode)Parent).name;

        Debug.Log("Name: " + name + " Parent: " + parent + "\nX: " + x + " Y: " + y + "\nCost: " + Cost + " Est: " + GoalEstimate + " Total: " + TotalCost + "\n" + pathInfo);
    }

    public override int CompareTo(object obj)
    {
        // The other node's total is compared against this one's, so sorting puts higher totals
        // first. A node totalling 5 against one totalling 7 gets 1 and is placed after it.
        return ((WorldNode)obj).TotalCost.CompareTo(TotalCost);
    }

    #endregion

    /// <summary>
    /// A node becomes its own goal only when a challenge exists for its name.
    /// </summary>
    public void EvaluateGoal()
    {
        if (ChallengeGraph.GetChallengeForLocation(name) != null)
            GoalNode = this; //this verifies we can 'goto' this node
    }
}

[XmlType("path")]
public class WorldPath
{
    [XmlAttribute("name")]
    public string name;

    [XmlArray("metastates")]
    [XmlArrayItem("metastate")]
    public List<WorldStates> m_metastates;

    public WorldPath()
    {
    }

    /// <summary>
    /// The enabled metastate with the highest index decides, and the path is open exactly when that
    /// one is unlocked. For example, with entry 0 unlocked and enabled and entry 1 locked and
    /// disabled, entry 1 is skipped and entry 0 opens the path. With no metastates the path is
    /// open; if none is enabled it is closed.
    /// </summary>
    public bool PathIsOpen
    {
        get
        {
            Debug.Log("Path " + name + " has " + m_metastates.Count + " metastates");
            if (m_metastates.Count == 0)
            {
                Debug.Log("Path " + name + " is opened: true");
                return true;
            }

            for (int i = m_metastates.Count - 1; i >= 0; i--)
            {
                Debug.Log("Path " + name + " metastate " + i + " is enabled: " + m_metastates[i].Enabled);
                if (m_metastates[i].Enabled)
                {
                    Debug.Log("Path " + name + " is opened: " + !m_metastates[i].locked);
                    return !m_metastates[i].locked;
                }
            }

            Debug.Log("Path " + name + " is returning false (default behavior)");
            return false;
        }
    }
}

[XmlType("metastate")]
public class WorldStates
{
    [XmlAttribute("index")]
    public int index;

    [XmlAttribute("locked")]
    public bool locked;

    [XmlArray("statevars")]
    [XmlArrayItem("statevar")]
    public List<string> m_statevarsnames;

    public List<StateVariableChecker> m_statevars;

    public WorldStates()
    {
    }

    public bool Enabled
    {
        get
        {
            //Setup StateVars if not valid
            if (m_statevarsnames.Count != m_statevars.Count)
            {
                m_statevars.Clear();
                for (int i = 0; i < m_statevarsnames.Count; i++)
                {
                    StateBool findState = (StateBool)StateManager.FindVariable(m_statevarsnames[i]);
                    m_statevars.Add(new StateVariableChecker(findState));
                }
            }

            //Verify All State are Valid
            for (int i = 0; i < m_statevars.Count; i++)
            {
                if (m_statevars[i].Check() == false)
                    return false;
            }

            return true;
        }
    }
}
